/*
 * Models a literal unsigned 32-bit operand that keeps its display name (SymbolName) in sync with
 * its value, saves itself to XML and loads itself back, and emits one MOVI.L line that loads the
 * value into a register.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using DiagramLib;
using DiagramLib.Properties;

namespace DiagramLib
{
    public class ConstantOperand : DecisionOperandBase
    {
        private enVariableType _constType;
        private UInt32 _value;

        /// <summary>
        /// Constructor
        /// </summary>
        public ConstantOperand()
        {
            _typeImage = Resources.ButtonConstant;

            // Value is still 0 here, so a new operand starts with SymbolName "0".
            SymbolName = Value.ToString();
        }

        public enVariableType ConstType
        {
            get { return _constType; }
            set { _constType = value; }
        }

        public UInt32 Value
        {
            get { return _value; }
            set
            {
                // Every assignment rewrites SymbolName, so the name always shows the current
                // number.
                _value = value;
                SymbolName = value.ToString();
            }
        }


        /// <summary>
        /// XML Schreiben
        /// </summary>
        /// <param name="writer"></param>
        public override void WriteToXml(XmlWriter writer)
        {
            writer.WriteElementString("optype", "constant");
            writer.WriteElementString("name",SymbolName);
            writer.WriteElementString("type", ConstType.ToString());
            writer.WriteElementString("value", Value.ToString());
        }

        /// <summary>
        /// XmlNode
        /// </summary>
        /// <param name="node"></param>
        public override void ReadFromXmlNode(XmlNode node)
        {
            if (node != null)
            {
                XmlElement element;

                // The name is read before the value, so a "value" element that parses successfully
                // replaces it with the number's text; the stored name is kept only when the value
                // is missing or does not parse.
                element = node["name"];
                if (element != null)
                {
                    SymbolName = element.InnerText;
                }

                element = node["type"];
                if (element != null)
                {
                    try
                    {
                        // An unknown type text falls back to UNSIGNED_32, while a missing "type"
                        // element leaves ConstType unchanged.
                        ConstType = (enVariableType)Enum.Parse(typeof(enVariableType), element.InnerText);
                    }
                    catch (Exception)
                    {
                        ConstType = enVariableType.UNSIGNED_32;
                    }
                }

                element = node["value"];
                if (element != null)
                {
                    uint result;
                    // Text that is not a valid UInt32, such as "-1" or "4294967296", leaves Value
                    // and SymbolName as they were.
                    if (UInt32.TryParse(element.InnerText, out result))
                        Value = result;
                }
            }
        }

        public override void AddCodeLines(System.Collections.Generic.List<string> cl, string register, string comment, DiagramPanel Panel, SmartStepDeviceInfo SelectedDevice, CodeGenerator codeGen)
        {
            // Uses the same layout as CodeGenerator.FMT_STRING_2ARGS_COM and writes the numeric
            // value rather than SymbolName; a non-empty comment gets a "// " prefix and an empty
            // one adds nothing.
            cl.Add(string.Format("{0,-12} {1,-8} {2}, {3}  {4}", "", "MOVI.L", register, Value.ToString(), comment != "" ? "// " + comment : ""));
        }
    }
}
