/*
 * Maps symbol names to numbers: the sixteen registers R0 to R15 map to 0 to 15, and MSTIMER1 to
 * MSTIMER4, which the delay subroutine that CodeGenerator writes uses, map to 96 to 99.
 */
using System;
using System.Windows.Forms;

namespace DiagramLib
{
    class clSymbolItem
    {
        public string name;
        public UInt32 value;

        public clSymbolItem(string mName, UInt32 mValue)
        {
            name  = mName;
            value = mValue;
        }
    }

    class clInternalSymbols
    {

        /// <summary>
        /// Twenty entries with distinct names and values; the register entries take their number
        /// from their name, for example "R7" maps to 7.
        /// </summary>
        public clSymbolItem[] symbols = new clSymbolItem[]
        {
              new clSymbolItem("R0",0),
              new clSymbolItem("R1",1),
              new clSymbolItem("R2",2),
              new clSymbolItem("R3",3),
              new clSymbolItem("R4",4),
              new clSymbolItem("R5",5),
              new clSymbolItem("R6",6),
              new clSymbolItem("R7",7),
              new clSymbolItem("R8",8),
              new clSymbolItem("R9",9),
              new clSymbolItem("R10",10),
              new clSymbolItem("R11",11),
              new clSymbolItem("R12",12),
              new clSymbolItem("R13",13),
              new clSymbolItem("R14",14),
              new clSymbolItem("R15",15),
              new clSymbolItem("MSTIMER1",96),
              new clSymbolItem("MSTIMER2",97),
              new clSymbolItem("MSTIMER3",98),
              new clSymbolItem("MSTIMER4",99)
        
        };
    }
}
