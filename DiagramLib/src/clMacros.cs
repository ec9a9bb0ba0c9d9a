/*
 * Holds a fixed table of instruction mnemonics, several of which CodeGenerator also emits, each
 * with a byte code, an instruction length, a parameter count and up to three parameter lengths.
 */
using System.Windows.Forms;

namespace DiagramLib
{
    /// <summary>
    /// One table row, given as plain public fields with no checks.
    /// </summary>
    class clMacroItem
    {
        public string name;
        /// <summary>
        /// In every row of the table this equals 1 plus the sum of the three parameter lengths:
        /// MOVI.L gives 1 + 1 + 4 = 6, and DRVMOVE with code 35 gives 1 + 1 + 1 + 4 = 7.
        /// </summary>
        public byte length;
        public byte code;
        /// <summary>
        /// In every row this equals the number of nonzero entries in lenParameter, and unused
        /// parameter slots are 0.
        /// </summary>
        public byte paraCount;

        /// <summary>
        /// Always three entries; the constructor fills all of them.
        /// </summary>
        public byte[] lenParameter = new byte[3];

        public clMacroItem(string mName, byte mLength, byte mCode, byte mParaCount, byte mLenParameter1, byte mLenParameter2, byte mLenParameter3)
        {
            name = mName;
            length = mLength;
            code = mCode;
            paraCount = mParaCount;
            lenParameter[0] = mLenParameter1;
            lenParameter[1] = mLenParameter2;
            lenParameter[2] = mLenParameter3;
        }
    }


    class clMacros
    { 
        /// <summary>
        /// Codes rise strictly through the table but skip 42 to 47, 58 to 63, 90 to 95 and 106 to
        /// 111, so from LDCNT (code 48) onward an entry's array index no longer equals its code.
        /// Names are not unique: CMP appears with codes 30 and 70, and DRVMOVE with codes 35 and
        /// 77, each time with different parameter lengths.
        /// </summary>
        public clMacroItem[] macros =  new clMacroItem[]
        {
            new clMacroItem("NOP", 1, 0,0,0,0,0),
            new clMacroItem("MOVI.L", 6, 1,2,1,4,0),
            new clMacroItem("CMPI.L", 6, 2,2,1,4,0),
            new clMacroItem("JMPEQ", 3, 3,1,2,0,0),
            new clMacroItem("EXIT", 1, 4,0,0,0,0),
            new clMacroItem("JUMP", 3, 5,1,2,0,0),                 
            new clMacroItem("MOV", 3, 6,2,1,1,0),
            new clMacroItem("ADDI.L", 6, 7,2,1,4,0),
            new clMacroItem("ADD", 3, 8,2,1,1,0),                    
            new clMacroItem("JMPM", 3, 9,1,2,0,0),
            new clMacroItem("JMPC", 3, 10,1,2,0,0),
            new clMacroItem("JMPNEQ", 3, 11,1,2,0,0),
            new clMacroItem("JMPNM", 3, 12,1,2,0,0),
            new clMacroItem("JMPNC", 3, 13,1,2,0,0),

            new clMacroItem("DEC", 2, 14,1,1,0,0),
            new clMacroItem("INC", 2, 15,1,1,0,0),


            new clMacroItem("ANDI.L", 6, 16,2,1,4,0),
            new clMacroItem("ORI.L", 6, 17,2,1,4,0),
            new clMacroItem("EORI.L", 6, 18,2,1,4,0),

            new clMacroItem("ST.L", 4, 19,2,2,1,0),         
            new clMacroItem("LD.L", 4, 20,2,1,2,0),                                
                                
            new clMacroItem("STIND.L", 3, 21,2,1,1,0),      
            new clMacroItem("LDIND.L", 3, 22,2,1,1,0),      

            new clMacroItem("CALL", 3, 23,1,2,0,0),                 
            new clMacroItem("RETURN", 1, 24,0,0,0,0),               
            
            new clMacroItem("MULI.L", 6, 25,2,1,4,0),                 
            new clMacroItem("DIVI.L", 6, 26,2,1,4,0),                                 

            new clMacroItem("SUBI.L", 6, 27,2,1,4,0),               
            new clMacroItem("SUB", 3, 28,2,1,1,0),               
                                 
            new clMacroItem("SWAP", 2, 29,1,1,0,0),            
            new clMacroItem("CMP", 3, 30,2,1,1,0),                 

            new clMacroItem("OUTI", 3, 31,2,1,1,0),                 
            new clMacroItem("OUT", 3, 32,2,1,1,0),            
            new clMacroItem("IN", 3, 33,2,1,1,0),                 

            new clMacroItem("DRVSETFI", 4, 34,2,1,2,0),     

            new clMacroItem("DRVMOVE", 7, 35,3,1,1,4),          
            new clMacroItem("DRVBUSY", 2, 36,1,1,0,0),

            new clMacroItem("DRVSREF", 3, 37,2,1,1,0),          
            new clMacroItem("JMPRDY", 4, 38,2,1,2,0),           
            new clMacroItem("JMPNRDY", 4, 39,2,1,2,0),          

            new clMacroItem("JMPREF", 4, 40,2,1,2,0),                               
            new clMacroItem("JMPNREF", 4, 41,2,1,2,0),                               

                                    
            new clMacroItem("LDCNT", 3, 48,2,1,1,0),                                
            new clMacroItem("LDQDEC", 3, 49,2,1,1,0),                               
            new clMacroItem("STIDRV", 3, 50,2,1,1,0),                               
            new clMacroItem("STIHLD", 3, 51,2,1,1,0),                               
            new clMacroItem("STCNT", 3, 52,2,1,1,0),                                
            new clMacroItem("STQDEC", 3, 53,2,1,1,0),                               
            new clMacroItem("EOR", 3, 54,2,1,1,0),                                  
            new clMacroItem("AND", 3, 55,2,1,1,0),                                  
            new clMacroItem("OR", 3, 56,2,1,1,0), 
            new clMacroItem("STDOVDRI", 4, 57,2,1,2,0),                             

            new clMacroItem("ENDRVI", 3, 64,2,1,1,0),                               
            new clMacroItem("DRVTOAI", 6, 65,2,1,4,0),                              
            new clMacroItem("DRVTOA", 3, 66,2,1,1,0),                               
            new clMacroItem("INDBC", 3, 67,2,1,1,0),                                

            new clMacroItem("PUSH", 2, 68,1,1,0,0),                                 
            new clMacroItem("POP", 2, 69,1,1,0,0),                  
            new clMacroItem("CMP", 3, 70,2,1,1,0),                  

            new clMacroItem("JMPL", 3, 71,1,2,0,0),
            new clMacroItem("JMPH", 3, 72,1,2,0,0),
            new clMacroItem("JMPLE", 3, 73,1,2,0,0),
            new clMacroItem("JMPHE", 3, 74,1,2,0,0),

            new clMacroItem("LDSTAT", 4, 75,3,1,1,1),               
            new clMacroItem("DRVSETF", 3, 76,2,1,1,0),              
            new clMacroItem("DRVMOVE", 4, 77,3,1,1,1),              
            new clMacroItem("DRVDIRI", 3, 78,2,1,1,0),                  
            new clMacroItem("DBGREG", 4, 79,2,2,1,0),                  

            new clMacroItem("SETCUR", 3, 80,2,1,1,0),                   
            new clMacroItem("TXREQ", 4, 81,2,1,2,0),                    

            new clMacroItem("SHLI.L", 3, 82,2,1,1,0),                   
            new clMacroItem("SHRI.L", 3, 83,2,1,1,0),                   

            new clMacroItem("MUL", 3, 84,2,1,1,0),                      
            new clMacroItem("DIV", 3, 85,2,1,1,0),                      

            new clMacroItem("SHL", 3, 86,2,1,1,0),                      
            new clMacroItem("SHR", 3, 87,2,1,1,0),                      

            new clMacroItem("CPY2SBUF", 5, 88,3,1,2,1),                 
            new clMacroItem("STSBUFI.B", 3, 89,2,1,1,0),                

            new clMacroItem("TXSBUF", 4, 96,3,1,1,1),                   
            new clMacroItem("MOVI.B", 3, 97,2,1,1,0),                   
            new clMacroItem("STSBUFI.W", 4, 98,2,1,2,0),                    
            new clMacroItem("STSBUFI.L", 6, 99,2,1,4,0),                

            new clMacroItem("MOVI.W", 4, 100,2,1,2,0),                  
            new clMacroItem("SETBSYI", 4, 101,3,1,1,1),                 
            new clMacroItem("GETBSY", 4, 102,3,1,1,1),                  
            new clMacroItem("STSBUF.B", 3, 103,2,1,1,0),                    
            new clMacroItem("STSBUF.W", 3, 104,2,1,1,0),                

            new clMacroItem("STSBUF.L", 3, 105,2,1,1,0),                

            new clMacroItem("LDCIND.L", 3, 112,2,1,1,0),                
            new clMacroItem("LDCIND.W", 3, 113,2,1,1,0),                
            new clMacroItem("LDCIND.B", 3, 114,2,1,1,0),                    

            new clMacroItem("SETSPI", 3, 115,2,1,1,0),                  
            new clMacroItem("SPIVAL", 4, 116,3,1,1,1), 
        
            new clMacroItem("LDPHA", 3, 117,2,1,1,0)            
        
        };
    }
}
