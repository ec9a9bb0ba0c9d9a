/*
 * A decision operand that refers to a named variable of a given type. XML holds the type tag
 * "variable", the name and the type enum's member name; reading restores the name and type and
 * falls back to UNSIGNED_32 when the type text does not parse. Code generation emits LD.L to load
 * the variable into a register, and AddCodeLinesStore emits ST.L to store a register into it, both
 * in the same column layout. Clone copies the type and the name.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

using DejaVu;
using DejaVu.Collections.Generic;


namespace DiagramLib
{
    public class VariableOperand : DecisionOperandBase
    {
        private enVariableType _varType;

        public VariableOperand()
        {
            _typeImage = Properties.Resources.ButtonVar;
            SymbolName = "";
        }

        public enVariableType VarType
        {
            get { return _varType; }
            set { _varType = value; }
        }

        public override void  WriteToXml(XmlWriter writer)
        {
 	 	    writer.WriteElementString("optype", "variable");
            writer.WriteElementString("name", SymbolName);
            // Enum.ToString writes the member name, which Enum.Parse reads back on load.
            writer.WriteElementString("type", VarType.ToString());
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

                element = node["type"];
                if (element != null)
                {
                    try
                    {
                        // Enum.Parse here is case-sensitive and also accepts numeric text, even
                        // for values the enum does not define.
                        VarType = (enVariableType)Enum.Parse(typeof(enVariableType), element.InnerText);
                    }
                    catch (Exception)
                    {
                        // Only text that fails to parse lands here; a missing type element leaves
                        // VarType unchanged.
                        VarType = enVariableType.UNSIGNED_32;
                    }
                }
            }
 	    }

        public override void AddCodeLines(List<string> cl, string register, string comment, DiagramPanel Panel, SmartStepDeviceInfo SelectedDevice, CodeGenerator codeGen)
        {
            cl.Add(String.Format("{0,-12} {1,-8} {2}, {3}  {4}", "", "LD.L", register, SymbolName, comment != "" ? "// " + comment : ""));            
        }

        public override void AddCodeLinesStore(List<string> cl, string register, string comment)
        {
            // The operand order is reversed from the load: with register "R1" and symbol "x" the
            // line reads "ST.L x, R1".
            cl.Add(String.Format("{0,-12} {1,-8} {2}, {3}  {4}", "", "ST.L", SymbolName, register, comment != "" ? "// " + comment : ""));
        }

        public override object Clone()
        {
            VariableOperand res = new VariableOperand();
            res.VarType = VarType;
            res.SymbolName = SymbolName;

            return res;
        }       
    }
}
