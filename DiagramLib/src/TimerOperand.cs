/*
 * A decision operand naming one of four timers. XML keeps only the symbol name; reading matches it
 * against four fixed names to recover the enum value, falling back to TIMER_1. Code generation
 * maps the enum through a separate set of four register names and emits one LD.L line loading that
 * timer into the given register, or a placeholder line when no name fits. Clone copies the timer
 * and the symbol name.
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
    public class TimerOperand : DecisionOperandBase
    {
        private enTimers _timer;

        public TimerOperand()
        {            
            _typeImage = Properties.Resources.ButtonTimer;
            SymbolName = "";
        }

        
        public enTimers Timer
        {
            get { return _timer; }
            set { _timer = value; }
        }

        public override void  WriteToXml(XmlWriter writer)
        {
 	 	    // The enum value is not written; ReadFromXmlNode recovers it from the name.
 	 	    writer.WriteElementString("optype", "timer");
            writer.WriteElementString("name", SymbolName);
        }

        public override void ReadFromXmlNode(XmlNode node)
        {   
            if (node != null)
            {
                XmlElement nameElement = node["name"];
                if (nameElement != null)
                {
                    SymbolName = nameElement.InnerText;
                    // The timer changes only when a name element exists; otherwise it keeps its
                    // current value.
                    Timer = GetTimerEnumFromSymbolName(SymbolName);
                }
            }
 	    }

        public string GetTimerName()
        {            
            string[] timerNames = { "MSTIMER1", "MSTIMER2", "MSTIMER3", "MSTIMER4" };
            // Enum values below four index the table, so a value of 2 yields "MSTIMER3"; larger
            // values give null.
            if ((int)Timer < timerNames.Length) 
                return timerNames[(int)Timer];
            else
                return null;
        }

        public enTimers GetTimerEnumFromSymbolName(string symbolName)
        {
            string[] timerNames = { "TIMER_1", "TIMER_2", "TIMER_3", "TIMER_4" };
            int i = 0;
            foreach (string s in timerNames)
            {
                // Exact, case-sensitive match: "TIMER_3" stops the loop with i at 2, while an
                // unknown name runs i up to 4, fails the bound check and yields TIMER_1.
                if (s == symbolName)
                    break;
                ++i;                    
            }

            if (i < timerNames.Length)
                return (enTimers)i;
            else
                return enTimers.TIMER_1;
        }

        public override void AddCodeLines(List<string> cl, string register, string comment, DiagramPanel Panel, SmartStepDeviceInfo SelectedDevice, CodeGenerator codeGen)
        {
            string timerName = GetTimerName();

            // Columns are a blank 12-wide label, the mnemonic padded to 8, "register, timer", and
            // the comment prefixed with "// " when not empty.
            if (timerName != null)            
                cl.Add(String.Format("{0,-12} {1,-8} {2}, {3}  {4}", "", "LD.L", register, timerName, comment != "" ? "// " + comment : ""));            
            else
                cl.Add("\t\tUnknown Timer!");
        }

        public override object Clone()
        {
            TimerOperand res = new TimerOperand();
            res.Timer = Timer;
            res.SymbolName = SymbolName;

            return res;
        }       
    }
}
