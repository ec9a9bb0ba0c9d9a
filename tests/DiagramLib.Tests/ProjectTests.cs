/*
 * Tests the project jobs of the designer on sheets built in code. ProjectWithSpeed makes a new
 * project with a global variable and a SetVar that writes it. The tests save and reload that
 * project, write it to a temporary file and load it again, compile to a path that cannot be
 * created, and rename a macro sheet through the tab's context menu and a scripted dialog. Compile
 * output is then searched for the defines and stores the variable produces.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using DejaVu;
using DiagramLib.Dialoge;
using Xunit;
using static DiagramLib.Tests.DesignerHelpers;

namespace DiagramLib.Tests
{
    /// <summary>
    /// Project jobs of the designer: new, open and save with the global variables, compile to a
    /// file, and the sheet menu's rename.
    /// </summary>
    [Collection("UndoRedoManager")]
    public class ProjectTests
    {
        private static readonly SmartStepDeviceInfo host = new SmartStepDeviceInfo { Name = "SmartStep", Address = 1 };

        /// <summary>
        /// A new project whose main sheet sets the global variable "speed", as the operand picker
        /// adds it to the designer's list.
        /// </summary>
        private static GraphicDesigner ProjectWithSpeed()
        {
            GraphicDesigner designer = NewDesigner(host);
            designer.CreateNewProject();
            // speed goes into the designer's global list, since the SetVar's operand alone does
            // not add it.
            designer.GlobalVariableList.Add(new VariableOperand { SymbolName = "speed", VarType = enVariableType.UNSIGNED_32 });
            DiagramPanel panel = MainPanel(designer);
            // The insert is committed as one undo step, like a drop from the toolbox.
            using (UndoRedoManager.Start("Insert New element"))
            {
                DeSetVar setVar = new DeSetVar(panel);
                setVar.Variable = new VariableOperand { SymbolName = "speed", VarType = enVariableType.UNSIGNED_32 };
                setVar.SourceObject = new ConstantOperand { Value = 2 };
                panel.DiagramPaths[0].Insert(1, setVar);
                UndoRedoManager.Commit();
            }
            return designer;
        }

        [Fact]
        public void NewAndOpen_StartWithTheFilesVariablesOnly()
        {
            GraphicDesigner designer = ProjectWithSpeed();
            XmlElement saved = Save(designer);

            designer.CreateNewProject();
            // A new project resets the global list, leaving only _comm_error.
            Assert.Equal(new[] { "_comm_error" }, designer.GlobalVariableList.Select(v => v.SymbolName));

            // An element of a type this program does not know, before the one that sets speed.
            XmlElement unknown = saved.OwnerDocument.CreateElement("element");
            unknown.AppendChild(saved.OwnerDocument.CreateElement("type")).InnerText = "stepcounter";
            XmlNode mainPath = saved.SelectSingleNode("//path[@name='MainPath']");
            // The unknown element goes right after the main path's first child, ahead of the
            // SetVar.
            mainPath.InsertAfter(unknown, mainPath.FirstChild);

            // A load that fails shows its error in a message box, which nobody closes here.
            using (new System.Threading.Timer(_ => { Console.Error.WriteLine("LoadProject shows an error"); Environment.Exit(1); }, null, 10000, Timeout.Infinite))
            {
                // Loading twice checks that a repeated load does not add speed a second time.
                for (int i = 0; i < 2; i++)
                {
                    designer.LoadProject(saved);
                    designer.ProjectLoadComplete();
                }
            }
            string code = Compile(designer);
            // Exactly one define for speed, even after two loads.
            Assert.Single(Regex.Matches(code, "#define speed ").Cast<Match>());
            Assert.Contains("#define speed 1\n", code);
            Assert.Contains(" ST.L speed, R0\n", code);
        }

        [Fact]
        public void FileForm_KeepsTheGlobalVariables()
        {
            string file = Path.GetTempFileName();
            try
            {
                GraphicDesigner designer = ProjectWithSpeed();
                // An extra state diagram sheet checks that the file keeps every sheet, not only
                // Main.
                designer.NewStateDiagramTabPage();
                designer.SaveProject(file);
                GraphicDesigner loaded = NewDesigner(host);
                // A fresh designer loads the file, so nothing is carried over in memory.
                loaded.LoadProject(file);
                loaded.ProjectLoadComplete();
                Assert.Equal(designer.GetTabPageNames(), loaded.GetTabPageNames());
                string code = Compile(loaded);
                Assert.Contains("#define speed 1\n", code);
                Assert.Contains(" ST.L speed, R0\n", code);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void Compile_ToAFileThatCannotBeCreated_IsReportedAsAnError()
        {
            GraphicDesigner designer = ProjectWithSpeed();
            List<string> messages = new List<string>();
            designer.OnMessageOut += (m, c, i) => messages.Add(m);
            // The random directory is never created, so out.asm cannot be opened for writing.
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "out.asm");

            Assert.Equal(CodeGenerator.enCGErrorCodes.CG_ERROR, designer.Compile(file, enCompileMode.Debug));
            // The failure is reported through OnMessageOut as well as through the return code.
            Assert.Contains(messages, m => m.StartsWith("Fehler: "));
        }

        [Fact]
        public void RenamedSheet_IsRenamedInTheCallsToIt()
        {
            GraphicDesigner designer = NewDesigner(host);
            designer.CreateNewProject();
            designer.NewMacroTabPage();
            DiagramPanel panel = MainPanel(designer);
            // The call is created before the rename, so the assert shows that the existing object
            // was updated.
            DeMacro call = new DeMacro(panel);
            using (UndoRedoManager.Start("Insert New element"))
            {
                // Refers to the macro sheet by the name that NewMacroTabPage gave it.
                call.MacroName = "Neues Diagramm";
                panel.DiagramPaths[0].Insert(1, call);
                UndoRedoManager.Commit();
            }

            // Right click on the sheet's tab, "umbenennen", a new name and OK.
            TabPage sheet = designer.GetTabPages()[1];
            ((TabControl)sheet.Parent).SelectedTab = sheet;
            AnswerDialog<DialogRename>(dialog => dialog.textBox1.Text = "Achse", DialogResult.OK);
            ((ToolStripMenuItem)sheet.Parent.ContextMenuStrip.Items[0]).PerformClick();

            // The macro sheet keeps its place as the second tab under its new name.
            Assert.Equal(new[] { "Main", "Achse" }, designer.GetTabPageNames());
            Assert.Equal("Achse", call.MacroName);
        }
    }
}
