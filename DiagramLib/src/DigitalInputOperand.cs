/*
 * Represents a decision operand that reads one digital input, with optional inversion and
 * debouncing. Its settings round-trip through XML: WriteToXml writes the enum and bool values as
 * text, and ReadFromXmlNode parses them back, keeping the current value when an element is missing
 * or cannot be parsed. AddCodeLines turns the settings into one or two code lines that target the
 * given register.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace DiagramLib
{
    public class DigitalInputOperand : DecisionOperandBase
    {
        /// <summary>
        /// The enum value plus one becomes the input number in the generated code, so the first
        /// enum member maps to input 1.
        /// </summary>
        enDigitalInput _input;      // gewaehlter Eingang
        bool _invert;               // ggf. Eingang negieren
        bool _debounce;               // Eingang entprellen

        public DigitalInputOperand()
        {
            _typeImage = Properties.Resources.ButtonInput;
        }


        public enDigitalInput Input
        {
            get { return _input; }
            set { _input = value; }
        }


        public bool Invert
        {
            get { return _invert; }
            set { _invert = value; }
        }

        public bool Debounce
        {
            get { return _debounce; }
            set { _debounce = value; }
        }


        public override void WriteToXml(XmlWriter writer)
        {
            // ReadFromXmlNode below does not read optype; only name, input, invert and debounce
            // are restored.
            writer.WriteElementString("optype", "input");
            writer.WriteElementString("name", SymbolName);
            writer.WriteElementString("input", Input.ToString());
            writer.WriteElementString("invert", Invert.ToString());
            writer.WriteElementString("debounce", Debounce.ToString());
        }

        public override void ReadFromXmlNode(XmlNode node)
        {
            if (node != null)
            {
                XmlElement element = node["name"];
                if (element != null)
                {
                    SymbolName = element.InnerText;
                }

                element = node["input"];
                if (element != null)
                {
                    enDigitalInput parsedInput;
                    // Enum.TryParse accepts the member name written by WriteToXml and also numeric
                    // text; if parsing fails, Input keeps its previous value.
                    if (Enum.TryParse<enDigitalInput>(element.InnerText, out parsedInput))
                        Input = parsedInput;
                }

                element = node["invert"];
                if (element != null)
                {
                    bool b;
                    // Text that is missing or not a valid bool leaves Invert unchanged, and the
                    // same holds for Debounce below.
                    if (bool.TryParse(element.InnerText, out b))
                    {
                        Invert = b;
                    }
                }

                element = node["debounce"];
                if (element != null)
                {
                    bool b;
                    if (bool.TryParse(element.InnerText, out b))
                    {
                        Debounce = b;
                    }
                }
            }
        }

        public override void AddCodeLines(List<string> cl, string register, string comment, DiagramPanel Panel, SmartStepDeviceInfo SelectedDevice, CodeGenerator codeGen)
        {
            // Die Eingaenge beginnen bei 1 (Ausgaenge bei 1 !!!!)
            int inputNumber = (int)Input + 1;
            // Example: with the first input, register "R1" and comment "x", the line is twelve
            // spaces, "IN" padded to eight characters, then "R1, 1  // x". When Debounce is set,
            // INDBC replaces IN. An empty comment leaves two trailing spaces and no "//".
            if (!Debounce)
              cl.Add(String.Format("{0,-12} {1,-8} {2}, {3}  {4}", ""
                  , "IN", register,
                  inputNumber.ToString(), comment != "" ? "// " + comment : ""));
            else
              cl.Add(String.Format("{0,-12} {1,-8} {2}, {3}  {4}", ""
                  , "INDBC", register,
                  inputNumber.ToString(), comment != "" ? "// " + comment : ""));
            // EORI.L with 1 follows the read, which inverts the register's lowest bit.
            if (Invert)
                cl.Add(String.Format("{0,-12} {1,-8} {2}, {3}", "", "EORI.L", register, "1"));
        }

        /// <summary>
        /// The new instance goes through the constructor, so it gets its own type image, and the
        /// four settings are then copied.
        /// </summary>
        public override object Clone()
        {
            var o = new DigitalInputOperand();
            o.Debounce = this.Debounce;
            o.Input = this.Input;
            o.Invert = this.Invert;
            o.SymbolName = this.SymbolName;
            return o;
        }
    }
}
