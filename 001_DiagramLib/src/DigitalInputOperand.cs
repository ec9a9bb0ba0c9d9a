using System;
using System.Collections.Generic;
using System.Xml;

namespace DiagramLib
{
    public class DigitalInputOperand : DecisionOperandBase
    {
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


        /// <summary>
        /// These element names must match the ones ReadFromXmlNode looks up.
        /// </summary>
        public override void WriteToXml(XmlWriter writer)
        {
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
                XmlElement v = node["name"];
                if (v != null)
                {
                    SymbolName = v.InnerText;
                }

                // Values that are missing or cannot be parsed leave the current setting unchanged
                // instead of throwing.
                v = node["input"];
                if (v != null)
                {
                    enDigitalInput ddi;
                    if (Enum.TryParse<enDigitalInput>(v.InnerText, out ddi))
                        Input = ddi;
                }

                v = node["invert"];
                if (v != null)
                {
                    bool b;
                    if (bool.TryParse(v.InnerText, out b))
                    {
                        Invert = b;
                    }
                }

                v = node["debounce"];
                if (v != null)
                {
                    bool b;
                    if (bool.TryParse(v.InnerText, out b))
                    {
                        Debounce = b;
                    }
                }
            }
        }

        public override void AddCodeLines(List<string> cl, string register, string comment, DiagramPanel Panel, SmartStepDeviceInfo SelectedDevice, CodeGenerator codeGen)
        {
            // Die Eingaenge beginnen bei 1 (Ausgaenge bei 1 !!!!)
            int d0 = ((int)Input + 1);
            // INDBC is the debounced form of IN. The columns are padded as label (12), mnemonic
            // (8) and operands, and the trailing comment is added only when one is given.
            if (!Debounce)
              cl.Add(String.Format("{0,-12} {1,-8} {2}, {3}  {4}", ""
                  , "IN", register,
                  d0.ToString(), comment != "" ? "// " + comment : ""));
            else
              cl.Add(String.Format("{0,-12} {1,-8} {2}, {3}  {4}", ""
                  , "INDBC", register,
                  d0.ToString(), comment != "" ? "// " + comment : ""));
            // Inversion XORs the loaded value with 1, which flips bit 0 of the register.
            if (Invert)
                cl.Add(String.Format("{0,-12} {1,-8} {2}, {3}", "", "EORI.L", register, "1"));
        }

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
