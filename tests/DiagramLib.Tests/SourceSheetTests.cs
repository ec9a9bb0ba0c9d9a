/*
 * Checks that a source sheet, built as project XML holding fixed assembler lines, survives a
 * save-and-load round trip, is written verbatim under its label when compiled, loses its debug
 * lines in FPGA builds, and is shown with syntax colouring and a working autocomplete list.
 * ProjectNode builds the XML and Load turns it into a GraphicDesigner by calling LoadProject and
 * then ProjectLoadComplete. Save comes from DesignerHelpers through the static using and turns a
 * designer back into XML. The compile tests share one temporary .asm path per test instance, which
 * Dispose removes, and the UI tests host the designer on a shown Form and find its controls by a
 * recursive walk.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Xunit;
using static DiagramLib.Tests.DesignerHelpers;

namespace DiagramLib.Tests
{
    /// <summary>
    /// Tests in the same xUnit collection never run in parallel, so these tests do not overlap with
    /// the others that share the static UndoRedoManager.
    /// </summary>
    [Collection("UndoRedoManager")]
    public class SourceSheetTests : IDisposable
    {
        /// <summary>
        /// The tests compare output against this exact array, so its whitespace and order matter: a
        /// label line, an instruction with a trailing comment and a non-ASCII character, an empty
        /// line, a tab-indented debug line and two more instructions.
        /// </summary>
        private static readonly string[] SheetLines =
        {
            "start",
            "        ADDI.L  R0, 0x10    // Zähler",
            "",
            "\t\tDBGREG  txt, R0",
            "        DIV     R0, R1",
            "        JUMP    start",
        };

        /// <summary>
        /// xUnit creates one instance per test, so each test gets its own file name and compile
        /// outputs never collide; the N format gives 32 hex digits without hyphens.
        /// </summary>
        private readonly string file = Path.Combine(Path.GetTempPath(), "srcsheet_" + Guid.NewGuid().ToString("N") + ".asm");

        public void Dispose()
        {
            // File.Delete does not throw when the file does not exist, so tests that never compile
            // still clean up without error.
            File.Delete(file);
        }

        /// <summary>
        /// The designer's project node holding one source sheet named "Mein Code" with SheetLines.
        /// </summary>
        private static XmlElement ProjectNode()
        {
            StringBuilder sb = new StringBuilder();
            // sheettype selects a source sheet, and ismacro is the flag the round-trip test
            // expects back as IsMacroTabPage.
            sb.Append("<graphicdesigner><sheets><sheet><name>Mein Code</name><sheettype>source</sheettype><ismacro>True</ismacro><lines>");
            // SecurityElement.Escape turns characters such as < and & into entities so they cannot
            // break the XML; after parsing, InnerText gives back the unescaped line.
            foreach (string line in SheetLines)
                sb.Append("<line>").Append(System.Security.SecurityElement.Escape(line)).Append("</line>");
            sb.Append("</lines></sheet></sheets><globalvars /></graphicdesigner>");

            XmlDocument doc = new XmlDocument();
            // LoadXml throws if the built string is not well-formed, which fails the test before
            // any designer code runs.
            doc.LoadXml(sb.ToString());
            return doc.DocumentElement;
        }

        private static GraphicDesigner Load(XmlElement project)
        {
            GraphicDesigner gd = new GraphicDesigner();
            gd.LoadProject(project);
            // Every designer built from a project node goes through LoadProject followed by
            // ProjectLoadComplete, in this order, before a test uses it.
            gd.ProjectLoadComplete();
            return gd;
        }

        [Fact]
        public void SourceSheet_SavedAndLoaded_KeepsNameFlagAndLines()
        {
            // Load, Save, Load: the hand-built XML is read, the designer writes its own XML, and
            // that is read again. The checks below therefore test the designer's own save format,
            // not the hand-built one.
            GraphicDesigner loaded = Load(Save(Load(ProjectNode())));

            // Assert.Single fails unless exactly one tab page exists, and IsType fails unless it
            // is a source editor page, so no extra default sheet may appear.
            SourceEditorTabPage page = Assert.IsType<SourceEditorTabPage>(Assert.Single(loaded.GetTabPages()));
            Assert.Equal("Mein Code", page.Text);
            Assert.True(page.IsMacroTabPage);
            Assert.Equal(SheetLines, page.GetLines());

            // A second save of the reloaded designer must still name the sheet type and list every
            // line, the empty one included, as a separate child element.
            XmlElement sheet = (XmlElement)Save(loaded)["sheets"]["sheet"];
            Assert.Equal("source", sheet["sheettype"].InnerText);
            Assert.Equal(SheetLines, sheet["lines"].ChildNodes.Cast<XmlNode>().Select(n => n.InnerText).ToArray());
        }

        [Fact]
        public void SourceSheet_Compiled_WritesItsLinesVerbatimUnderItsLabel()
        {
            GraphicDesigner gd = Load(ProjectNode());

            // Debug mode keeps the DBGREG line, unlike the FPGA build in the next test.
            Assert.Equal(CodeGenerator.enCGErrorCodes.CG_NO_ERROR, gd.Compile(file, enCompileMode.Debug));

            string[] output = File.ReadAllLines(file);
            // The space in the sheet name becomes an underscore in the label ("Mein Code" gives
            // "Mein_Code"). IndexOf matches whole lines only.
            int label = Array.IndexOf(output, "Mein_Code");
            // Requiring label > 0 rather than >= 0 also demands that some generated output comes
            // before the sheet's label.
            Assert.True(label > 0, "label missing");
            // The six lines right after the label must equal SheetLines exactly, including the
            // tabs, the trailing comment and the empty line.
            Assert.Equal(SheetLines, output.Skip(label + 1).Take(SheetLines.Length).ToArray());
        }

        [Fact]
        public void SourceSheet_CompiledForFpga_DropsDebugLines()
        {
            GraphicDesigner gd = Load(ProjectNode());

            Assert.Equal(CodeGenerator.enCGErrorCodes.CG_NO_ERROR, gd.Compile(file, enCompileMode.FPGA));

            string[] output = File.ReadAllLines(file);
            int label = Array.IndexOf(output, "Mein_Code");
            // With the single DBGREG line dropped, five lines follow the label. They must match
            // SheetLines without that line, so SheetLines.Length - 1 output lines are taken.
            Assert.Equal(SheetLines.Where(l => !l.Contains("DBGREG")), output.Skip(label + 1).Take(SheetLines.Length - 1));
            // DBGREG may not remain anywhere in the output, not only in the sheet's block.
            Assert.DoesNotContain(output, l => l.Contains("DBGREG"));
        }

        [Fact]
        public void SourceSheet_Loaded_ShowsItsCommandsColouredOnScreen()
        {
            GraphicDesigner gd = Load(ProjectNode());
            using (System.Windows.Forms.Form form = new System.Windows.Forms.Form())
            {
                form.Controls.Add(gd);
                // Showing the form creates the window handles that the rich text box needs to
                // answer selection and colour queries.
                form.Show();

                // Single fails if the designer's control tree holds more or fewer than one
                // RichTextBox.
                System.Windows.Forms.RichTextBox text = Controls(gd).OfType<System.Windows.Forms.RichTextBox>().Single();
                // Blue: the command style of syntax.xml.
                foreach (string command in new[] { "ADDI.L", "DIV" })
                {
                    // Only the first character of each command's first occurrence is selected;
                    // SelectionColor then reports that character's colour.
                    text.Select(text.Text.IndexOf(command), 1);
                    // Colours are compared by ARGB value because the named Color.Blue does not
                    // equal an unnamed Color with the same components.
                    Assert.Equal(System.Drawing.Color.Blue.ToArgb(), text.SelectionColor.ToArgb());
                }
            }
        }

        [Fact]
        public void SourceSheet_AutocompleteMenu_ListsTheCommandsAndInsertsTheChosenOne()
        {
            GraphicDesigner gd = Load(ProjectNode());
            using (System.Windows.Forms.Form form = new System.Windows.Forms.Form())
            {
                form.Controls.Add(gd);
                form.Show();

                System.Windows.Forms.RichTextBox text = Controls(gd).OfType<System.Windows.Forms.RichTextBox>().Single();
                System.Windows.Forms.ListView menu = Controls(gd).OfType<System.Windows.Forms.ListView>().Single();
                // Moving the caret to the end makes the next insertion append a new line to the
                // sheet.
                text.Select(text.TextLength, 0);
                // Typing the prefix JMPN on a new line must fill the menu with the commands that
                // start with it, in the order shown.
                text.SelectedText = "\nJMPN";
                Assert.Equal(new[] { "JMPNC", "JMPNEQ", "JMPNM", "JMPNRDY", "JMPNREF" }, menu.Items.Cast<System.Windows.Forms.ListViewItem>().Select(i => i.Text));
                // Starting from the first entry, JMPNC, two Down presses reach the third entry,
                // JMPNM, and Enter inserts it.
                Key(text, System.Windows.Forms.Keys.Down);
                Key(text, System.Windows.Forms.Keys.Down);
                Key(text, System.Windows.Forms.Keys.Enter);

                text.SelectedText = "\nDIV";
                // An exact command name still lists the longer commands that start with it. Enter
                // takes the first entry, DIV, so the typed DIV stays as it is.
                Assert.Equal(new[] { "DIV", "DIVI.L" }, menu.Items.Cast<System.Windows.Forms.ListViewItem>().Select(i => i.Text));
                Key(text, System.Windows.Forms.Keys.Enter);
                // The text ends with exactly the two inserted lines, so Enter replaced the prefix
                // JMPN with JMPNM instead of leaving the prefix in front of it.
                Assert.EndsWith("\nJMPNM\nDIV", text.Text);
            }
        }

        /// <summary>
        /// A key pressed in the text box, as the keyboard sends it.
        /// </summary>
        private static void Key(System.Windows.Forms.Control control, System.Windows.Forms.Keys key)
        {
            // OnKeyDown is protected, so it is reached through reflection on Control. Invoke
            // dispatches virtually, so the text box's own override runs as it would for a real key
            // press.
            typeof(System.Windows.Forms.Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(control, new object[] { new System.Windows.Forms.KeyEventArgs(key) });
        }

        /// <summary>
        /// Yields every descendant depth first, each parent before its children, so a search finds
        /// controls however deeply the designer nests them.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<System.Windows.Forms.Control> Controls(System.Windows.Forms.Control parent)
        {
            foreach (System.Windows.Forms.Control c in parent.Controls)
            {
                yield return c;
                foreach (System.Windows.Forms.Control d in Controls(c))
                    yield return d;
            }
        }
    }
}
