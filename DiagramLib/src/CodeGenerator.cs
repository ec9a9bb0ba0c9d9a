/*
 * Turns a list of designer tab pages into one assembly-style text stream written through a
 * StreamWriter. CompileDesign writes a header, a JUMP to Main, the global variable #defines and
 * the db constant lines, then passes each page to CompileDiagram, CompileSourceFile or
 * CompileStateDiagram. It stops at the first page that returns an error, and otherwise appends the
 * delay subroutine when Util_Delay_Used is set. Elements produce their own lines through
 * WriteCode(this) and may call back here for labels, loop names and extra constants. Those
 * callbacks use CurrentTabPage and CurrentPath, which are set before each page and path, and a
 * static label counter that each compile resets.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DiagramLib;
using DiagramLib.StateDiagram;
using System.Drawing;
using DiagramLib.StateDiagram.Elements;

namespace DiagramLib
{
    /// <summary>
    /// Holds per-run state, so one instance should compile one design at a time; only the label
    /// counter is static and shared between instances.
    /// </summary>
    public class CodeGenerator
    {
        /// <summary>
        /// Rebuilt by every CompileStateDiagram call with start states first, so their code comes
        /// before the other states in the output.
        /// </summary>
        public List<DiagramLib.StateDiagram.Elements.StateElement> StateElementList = new List<DiagramLib.StateDiagram.Elements.StateElement>();


        private GraphDesignerTabPage _currentTabPage;
        private DiagramPath _currentPath;
        /// <summary>
        /// GetNextLoopname increments this before using it; CompileDesign does not reset it, so
        /// loop suffixes keep counting across paths and pages.
        /// </summary>
        private int _currentLoopPostfix=0;

        /// <summary>
        /// Static and shared by GetTempLabelName and GetNextFreeLabel, so both hand out from one
        /// sequence; CompileDesign sets it back to 1 at the start of every run.
        /// </summary>
        static private int tempLabelNumber=1;

        /// <summary>
        /// Filled through AddConstant and emptied at the start of each CompileDiagram;
        /// writeConstantDefines merges whatever it holds at that moment into the constant block.
        /// </summary>
        private Dictionary<string, string> additionalConstantlist = new Dictionary<string, string>();


        /// <summary>
        /// The first column is padded to 12 characters and the mnemonic to 8, so that operands line
        /// up; for example FMT_STRING_2ARGS with "", "LD.L", "R0", "X" gives 13 spaces, "LD.L"
        /// padded to 8, a space, then "R0, X".
        /// </summary>
        public const string FMT_STRING_0ARGS = "{0,-12} {1}";
        public const string FMT_STRING_1ARG = "{0,-12} {1,-8} {2}";
        public const string FMT_STRING_2ARGS = "{0,-12} {1,-8} {2}, {3}";
        public const string FMT_STRING_3ARGS = "{0,-12} {1,-8} {2}, {3}, {4}";
        /// <summary>
        /// Same layout as FMT_STRING_2ARGS plus a fifth slot, two spaces after the operands, for a
        /// trailing comment.
        /// </summary>
        public const string FMT_STRING_2ARGS_COM = "{0,-12} {1,-8} {2}, {3}  {4}";
        /// <summary>
        /// Starts as null; writeGlobalVariableDefines enumerates it whenever a writer is given, so
        /// it has to be assigned before CompileDesign runs.
        /// </summary>
        public List<VariableOperand> GlobalVariableList = null;

        /// <summary>
        /// Read only at the end of CompileDesign, so anything that sets it while code is being
        /// generated still gets the subroutine emitted.
        /// </summary>
        private bool _util_delay_used = false;

        public enum enLoopIncDec
        {
            INCREMENT,
            DECREMENT
        }

        public event Print OnMessageOut;
        public delegate void Print(string message, Color textColor, DiagramLib.enMessageIcon messageIcon);

        /// <summary>
        /// The Print delegate takes DiagramLib.enMessageIcon, not this nested enum.
        /// </summary>
        public enum enMessageIcon
        {
            None		= 0,
            Warning		= 1,
            Error		= 2,
            Success		= 3
        }

        public GraphDesignerTabPage CurrentTabPage
        {
            get { return _currentTabPage; }
            set { _currentTabPage = value; }
        }

        public DiagramPath CurrentPath
        {
            get { return _currentPath; }
            set { _currentPath = value; }
        }

        public int CurrentLoopPostfix
        {
            get { return _currentLoopPostfix;}
            set { _currentLoopPostfix = value; }
        }

        public bool Util_Delay_Used
        {
            get { return _util_delay_used; }
            set { _util_delay_used = value; }
        }

        /// <summary>
        /// Gibt einen bislang unbenutzten Label Namen zurück
        /// </summary>
        public string GetTempLabelName()
        {
            // Post-increment: the first call after CompileDesign resets the counter returns
            // "lbl_1", the next returns "lbl_2".
            return "lbl_" + tempLabelNumber++;
        }

        // Gibt einen bislang unbenutzten Label Namen zurück
        public static string GetNextFreeLabel()
        {
            return "lbl_" + tempLabelNumber++;
        }


        public string GetNextLoopname()
        {            
            // The counter goes up before formatting, so on page "Sheet 1", path "P2", starting
            // from 0 the result is "Sheet_1_P2_LP1"; CurrentTabPage and CurrentPath must already
            // be set.
            CurrentLoopPostfix++;
            return string.Format("{0}_LP{1}", GetFullPathName(CurrentPath), CurrentLoopPostfix);
        }

        public string CorrectLabelName(string labelName)
        {
            // Only spaces become underscores; any other character passes through unchanged.
            return labelName.Replace(' ', '_');
        }

        private void writeConstantDefines(System.IO.StreamWriter sw, List<GraphDesignerTabPage> tabPageList, enCompileMode compMode)
        {
            enCGErrorCodes err = enCGErrorCodes.CG_NO_ERROR;

            if (sw != null)
            {
                sw.WriteLine(string.Format("{0,-8}{1}", "", "//------------------------------------------------"));
                sw.WriteLine(string.Format("{0,-8}{1}", "", "// Konstanten"));
                sw.WriteLine(string.Format("{0,-8}{1}", "", "//------------------------------------------------"));
                sw.WriteLine();
            }
            // Constants taken from the elements come first, so on a duplicate key the element
            // value wins over the one added through AddConstant.
            Dictionary<string, string> dict = this.getAllConstants( tabPageList, compMode);
            foreach (KeyValuePair<string, string> entry in additionalConstantlist)
            {
                if (!dict.ContainsKey(entry.Key))
                    dict.Add(entry.Key, entry.Value);
            }

            // and now all the constants
            foreach (KeyValuePair<String, String> entry in dict)
            {
                sw.WriteLine(makeStringConstantLine(entry));
            }
        }

        /// <summary>
        /// Keeps ASCII digits, letters and underscores and drops every other character: "Max
        /// Speed-1" becomes "MaxSpeed1", and an empty string or one with no allowed characters
        /// returns "".
        /// </summary>
        public static string makeLabelFromString(string s)
        {
            string out_s = "";
            for(int ii=0; ii<s.Length; ii++)
            {
                // Each bracket is true when the character lies outside one range (':' follows '9',
                // '@' precedes 'A', '[' follows 'Z', '`' precedes 'a', '{' follows 'z'), so the
                // negated AND is true for any digit or letter.
                if(    !(((s[ii] < '0') || (s[ii] >= ':'))    // 0 ... 9
                    && ((s[ii] <= '@') || (s[ii] >= '['))     // A ... Z
                    && ((s[ii] <= '`') || (s[ii] >= '{')))    // a ... z
                    || (s[ii]== '_')                          // _
                    )
                {
                    out_s += s[ii];
                }
            }
            return out_s;
        }

        private string makeStringConstantLine(KeyValuePair<String, String> entry)
        {

            string label = makeLabelFromString(entry.Key);
            // The label is left-aligned in 16 columns and " db " is right-aligned in 8. Keys that
            // differ only in stripped characters, such as "A B" and "AB", give the same label.
            return string.Format("{0,-16}{1,8}{2}",      // left aligned
                label,
                " db ",
                entry.Value );
        }

        public void AddConstant(KeyValuePair<string, string> constant)
        {
            // The first value for a key stays and later additions with the same key are ignored.
            if (!additionalConstantlist.ContainsKey(constant.Key))
                additionalConstantlist.Add(constant.Key, constant.Value);
        }


        /// <summary>
        /// Gibt ein dict von constanten zurück
        /// </summary>
        private Dictionary<String, String> getAllConstants(List<GraphDesignerTabPage> tabPageList, enCompileMode compMode)
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();

            foreach (GraphDesignerTabPage tabPage in tabPageList)
            {
                if (tabPage is DiagramTabPage)
                {
                    foreach (DiagramPath path in (tabPage as DiagramTabPage).GetDiagramPanel().DiagramPaths)
                    {
                        foreach (DiagramElement element in path.Items)
                        {
                            // This is the same FPGA skip that CompileDiagramPath applies, so debug
                            // output elements contribute no constants when they generate no code.
                            if (compMode == enCompileMode.FPGA && (element is DeDebugOut))
                            {
                                continue;
                            }

                            // Elements with incomplete parameters are left out here;
                            // CompileDiagramPath rejects them later with CG_PARAMETERINCOMPLETE.
                            if (element.IsDefinitionOk())
                            {

                                List<KeyValuePair<string, string>> constants = element.GetConstants();
                                if (constants != null)
                                {
                                    foreach (KeyValuePair<string, string> entry in constants)
                                    {
                                        // The first element (in page, path and item order) that
                                        // defines a key decides its value.
                                        if (!dict.ContainsKey(entry.Key))
                                            dict.Add(entry.Key, entry.Value);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return dict;

        }


        private void writeGlobalVariableDefines(System.IO.StreamWriter sw)
        {
            // Variables are numbered from 0 in list order, so the third variable in the list gets
            // "#define <name> 2".
            int count = 0;

            if (sw != null)
            {
                sw.WriteLine(string.Format("{0,-8}{1}", "", "//------------------------------------------------"));
                sw.WriteLine(string.Format("{0,-8}{1}", "", "// Global Variables"));
                sw.WriteLine(string.Format("{0,-8}{1}", "", "//------------------------------------------------"));
                sw.WriteLine();

                foreach (VariableOperand variable in GlobalVariableList)
                {
                    sw.WriteLine(string.Format("{0,-8}{1,-24} {2,-18}", "#define", variable.SymbolName, count));
                    count++;
                }
                sw.WriteLine();
            }
        }


        private void writeUtils(System.IO.StreamWriter sw)
        {
            if (sw != null)
            {
                // The heading and the subroutine check the same flag separately, so either both
                // are written or neither is.
                if (Util_Delay_Used == true)
                {
                    sw.WriteLine(string.Format("{0,-8}{1}", "", "//------------------------------------------------"));
                    sw.WriteLine(string.Format("{0,-8}{1}", "", "// Utilities"));
                    sw.WriteLine(string.Format("{0,-8}{1}", "", "//------------------------------------------------"));
                    sw.WriteLine();
                }

                if (Util_Delay_Used == true)
                {
                    // Stores R0 into MSTIMER1, then reloads MSTIMER1 into R0 and loops back while
                    // the comparison with 0 is not equal, and then returns.
                    sw.WriteLine("\t\t// Subroutine: _utils_delay");
                    sw.WriteLine("_utils_delay");
                    sw.WriteLine("\t\tST.L\tMSTIMER1, R0");
                    sw.WriteLine("_utils_delay_loop");
                    sw.WriteLine("\t\tLD.L\tR0, MSTIMER1");
                    sw.WriteLine("\t\tCMPI.L\tR0, 0");
                    sw.WriteLine("\t\tJMPNEQ\t_utils_delay_loop");
                    sw.WriteLine("\t\tRETURN");
                    sw.WriteLine();
                }
            }
        }

        /// <summary>
        /// Startet die Codegenerierung
        /// </summary>
        internal enCGErrorCodes CompileDesign(List<GraphDesignerTabPage> tabPageList, System.IO.StreamWriter sw, enCompileMode compMode)
        {
            sw.WriteLine(string.Format("{0,-8}{1}", "", "// Code automatisch erzeugt von SmartStep PSC2"));
            sw.WriteLine(string.Format("{0,-8}{1}", "", "// (c)Example Corp 2013-2018"));
            sw.WriteLine(string.Format("{0,-8}{1}", "", "// Max Mustermann"));
            sw.WriteLine();

            // Written before the #define and constant blocks, so execution starts at the Main
            // label and does not run into the data lines.
            sw.WriteLine(string.Format("{0,-8}{1}", "", "JUMP Main"));

            // Reset before any element writes code, so each run numbers its labels from lbl_1
            // again.
            tempLabelNumber = 1;

            enCGErrorCodes err = enCGErrorCodes.CG_NO_ERROR;

            // Global variables and constants are written ahead of all page code.
            writeGlobalVariableDefines(sw);
            writeConstantDefines(sw, tabPageList, compMode);


            // Haupschleife: Blätter
            foreach (GraphDesignerTabPage tabPage in tabPageList)
            {
                // Pages of any other type are skipped and leave err unchanged.
                if (tabPage is DiagramTabPage)
                {
                    err = CompileDiagram(sw, tabPage as DiagramTabPage, compMode);
                }
                else if (tabPage is SourceEditorTabPage)
                {
                    err = CompileSourceFile(sw, tabPage as SourceEditorTabPage, compMode);
                }
                else if (tabPage is StateDiagramTabPage)
                {
                    err = CompileStateDiagram(sw, tabPage as StateDiagramTabPage, compMode);
                }
                
                // The first failing page ends the run; the utility subroutine is then not written
                // either, and the error code is returned.
                if (err != enCGErrorCodes.CG_NO_ERROR)
                    break;
            }

            /* Utilities on demand */
            if (err == enCGErrorCodes.CG_NO_ERROR)
            {
                writeUtils(sw);
            }

            return err;
        }

        /// <summary>
        /// Generiert den Code für den UserSourceText
        /// </summary>
        private enCGErrorCodes CompileSourceFile(System.IO.StreamWriter sw, SourceEditorTabPage sourceEditorTabPage, enCompileMode compMode)
        {
            // Always returns CG_NO_ERROR; the page text is copied line by line under a label made
            // from the page title.
            enCGErrorCodes ret = enCGErrorCodes.CG_NO_ERROR;

            string[] lineArray = sourceEditorTabPage.GetLines();

            sw.WriteLine();
            sw.WriteLine(string.Format("{0,-8}{1}", "", "// Sourcefile: " + sourceEditorTabPage.Text));
            // Spaces in the title become underscores, so a page titled "My Code" starts at label
            // "My_Code".
            sw.WriteLine(this.CorrectLabelName(sourceEditorTabPage.Text));

            foreach (string s in lineArray)
            {
                // This is a substring test, so in FPGA mode any line that contains "DBGREG",
                // including a comment, is dropped.
                if (compMode == enCompileMode.FPGA && s.Contains("DBGREG"))
                    continue;
                sw.WriteLine(s);
            }
            return ret;
        }

        /// <summary>
        /// Geht dei Diagrame durch
        /// </summary>
        public enCGErrorCodes CompileDiagram(System.IO.StreamWriter sw, DiagramTabPage tabPage, enCompileMode compMode)
        {
            // Auswerteliste der Konstanten im zu übersetzenden DS leeren
            additionalConstantlist.Clear();

            // Set before any path is compiled so that GetFullPathName and loop names use this
            // page's title.
            CurrentTabPage = tabPage;

            try
            {
                foreach (DiagramPath path in tabPage.GetDiagramPanel().DiagramPaths)
                {
                    // The first path that fails ends the page; lines already written for earlier
                    // paths stay in the stream.
                    enCGErrorCodes err = CompileDiagramPath(sw, path, compMode);

                    // Fehler aufgetreten
                    if (err != enCGErrorCodes.CG_NO_ERROR)
                    {
                        if (OnMessageOut != null)
                        {
                            string message = string.Format("Fehler: {0} in {1}", err.ToString(), path.Name);
                            OnMessageOut.Invoke(message, Color.Red, DiagramLib.enMessageIcon.Error);
                        }
                        return err;
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception text is sent as an error message, and the caller sees CG_ERROR.
                if (OnMessageOut != null)
                    OnMessageOut.Invoke("Fehler: " + ex.Message, Color.Red, DiagramLib.enMessageIcon.Error);
                // Any exception raised while compiling the paths ends up here, including
                // exceptions from element code.
                return enCGErrorCodes.CG_ERROR;
            }

            return enCGErrorCodes.CG_NO_ERROR;
        }

        /// <summary>
        /// Geht dei Diagrame durch
        /// </summary>
        public enCGErrorCodes CompileStateDiagram(System.IO.StreamWriter sw, DiagramLib.StateDiagram.StateDiagramTabPage tabPage, enCompileMode compMode)
        {
            // Set first because elements' WriteCode calls may use CurrentTabPage.
            CurrentTabPage = tabPage;

            StateElementList.Clear();
            // Two passes keep start states ahead of the other states, each group in the order the
            // panel lists them; several start states are all placed first.
            foreach (DiagramLib.StateDiagram.Elements.DiagramElement element in tabPage.GetDiagramPanel().DiagramElements)
            {
                if (element is StateElement)
                {
                    if ((element as StateElement).IsStartState == true)
                        StateElementList.Add(element as StateElement);
                }
            }
            foreach (DiagramLib.StateDiagram.Elements.DiagramElement element in tabPage.GetDiagramPanel().DiagramElements)
            {
                if (element is StateElement)
                {
                    if ((element as StateElement).IsStartState == false)
                        StateElementList.Add(element as StateElement);
                }
            }

            try
            {
                sw.WriteLine(string.Format(FMT_STRING_0ARGS, "", 
                    "//------------------------------------------------"));
                sw.WriteLine(string.Format(FMT_STRING_0ARGS, "", "//" + tabPage.Text));
                sw.WriteLine(string.Format(FMT_STRING_0ARGS, "",
                    "//------------------------------------------------"));


                // Page "Axis 1" yields label "Axis_1" followed by "LD.L R0, Axis_1State".
                sw.WriteLine(tabPage.Text.Replace(" ", "_"));
                sw.WriteLine(string.Format(FMT_STRING_2ARGS, "", "LD.L", "R0", tabPage.Text.Replace(" ", "_") + "State"));

                

                foreach (DiagramLib.StateDiagram.Elements.DiagramElement element in StateElementList)
                {
                    // Each state element supplies its own lines; an exception from any of them is
                    // caught below and returned as CG_ERROR.
                    string[] lineArray = element.WriteCode(this);
                    foreach (string s in lineArray)
                    {
                        sw.WriteLine(s);
                    }
                }
                sw.WriteLine();
                sw.WriteLine();
            }
            catch (Exception ex)
            {
                if (OnMessageOut != null)
                    OnMessageOut.Invoke("Fehler: " + ex.Message, Color.Red, DiagramLib.enMessageIcon.Error);
                return enCGErrorCodes.CG_ERROR;
            }
            return enCGErrorCodes.CG_NO_ERROR;
        }

        public string GetFullPathName(DiagramPath path)
        {
            // Only the page title is passed through CorrectLabelName, and the path name is
            // appended as it stands: page "Sheet 1" with path "P2" gives "Sheet_1_P2".
            return this.CorrectLabelName(CurrentTabPage.Text) + "_" + path.Name;
        }

        public enum enCGErrorCodes
        {
            CG_NO_ERROR = 0,
            CG_ERROR = 1,
            CG_PARAMETERINCOMPLETE = 2 /* errornumber 2: incomplete parameter */
        }

        public enCGErrorCodes CompileDiagramPath(System.IO.StreamWriter sw, DiagramPath path, enCompileMode compMode)
        {
            // Set before any element is processed so that callbacks such as GetNextLoopname name
            // their loops after this path.
            CurrentPath = path;
            DiagramElement lastElement = null;

            sw.WriteLine(string.Format("{0,-8}{1}", "", "//------------------------------------------------"));
            sw.WriteLine(string.Format("{0,-8}// {1}", "", GetFullPathName(path)));
            sw.WriteLine(string.Format("{0,-8}{1}", "", "//------------------------------------------------"));


            // A path named "MainPath" gets its comment heading but no label line; every other path
            // starts at its full path name.
            if (path.Name != "MainPath")
                sw.WriteLine(GetFullPathName(path));

            // durch alle Elemente eines pfades Gehen
            foreach (DiagramElement element in path.Items)
            {
                // Skipped debug elements also don't count as the last element for the closing jump
                // check.
                if (compMode == enCompileMode.FPGA && (element is DeDebugOut))
                {
                    continue;
                }

                // The first incomplete element aborts the path with an error message that names
                // the element type and sheet; code written earlier in this path remains in the
                // stream.
                if (element.IsDefinitionOk() == false)
                {
                    this.OnMessageOut.Invoke(string.Format("Parameter unvollständig (Objekt:{0} in Diagramm:{1})",
                        element.GetType().ToString(), path.GetSheetName())
                        , Color.Red, DiagramLib.enMessageIcon.Error);
                    return enCGErrorCodes.CG_PARAMETERINCOMPLETE;
                }

                string[] lineArray = element.WriteCode(this);
                foreach (string s in lineArray)
                {
                    sw.WriteLine(s);
                }
                lastElement = element;
            }

            // Unless the last element written is a DeEnd, a jump to "ret" plus the full path name
            // is added, for example "JUMP    retSheet_1_P2"; an empty path leaves lastElement
            // null, so it also gets the jump.
            if ((lastElement is DeEnd) == false)
                sw.WriteLine(string.Format("{0,-8}{1,-8}{2}{3}", "", "JUMP", "ret", this.GetFullPathName(path)));

            sw.WriteLine("\t\t// End: " + path.Name);
            sw.WriteLine("");
            sw.WriteLine("");
            sw.WriteLine("");

            return enCGErrorCodes.CG_NO_ERROR;
        }
    }
}
