/*
 * Builds state-diagram projects in code, then runs four kinds of check: a saved project loads back
 * with its states and one shared transition, compiling gives the expected state-switch assembly, a
 * drawn transition is not duplicated by a later click, and the transition dialog edits a copy of
 * the condition. MakeProject changes the diagram inside an UndoRedoManager transaction, and Mouse
 * changes it through the panel's own protected mouse handlers. SaveAndLoad and CompileLines write
 * into a per-instance temporary directory that the constructor creates and Dispose deletes with
 * its contents. CompileLines collapses whitespace so that AssertSequence can compare exact runs of
 * consecutive lines.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using DejaVu;
using DiagramLib;
using DiagramLib.StateDiagram;
using DiagramLib.StateDiagram.Dialoge;
using DiagramLib.StateDiagram.Elements;
using Xunit;

namespace DiagramLib.Tests
{
    using enAlign = DiagramLib.StateDiagram.enAlign;

    [Collection("UndoRedoManager")]
    public class StateDiagramTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own directory, so project.xml and out.asm of different tests
        /// never collide.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "sdtests_" + Guid.NewGuid().ToString("N"));

        public StateDiagramTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            // The recursive delete removes project.xml and out.asm together with the directory.
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// A project with a state sheet: the start state and a state "Lauf", joined by a
        /// transition "x > 5" when withCondition, else by one without a condition.
        /// </summary>
        private static GraphicDesigner MakeProject(bool withCondition)
        {
            GraphicDesigner gd = new GraphicDesigner();
            gd.CreateNewProject();
            // The new state sheet comes with a start state as the first element of its panel and
            // with the default name the load test checks.
            gd.NewStateDiagramTabPage();
            StateDiagramPanel panel = StateSheet(gd).GetDiagramPanel();
            StateElement start = (StateElement)panel.DiagramElements[0];

            // Adding the state and wiring the transition happen between Start and Commit, as one
            // transaction of the static manager.
            using (UndoRedoManager.Start("test"))
            {
                StateElement run = new StateElement(panel) { Text = "Lauf", Location = new System.Drawing.Point(200, 200) };
                panel.DiagramElements.Add(run);

                Connection con = new Connection();
                con.SignalName = "Sig_1";
                con.Label = "los";
                con.Align = enAlign.Top;
                // The condition is x > 5: a variable operand x, the HIGHER operator and a constant
                // 5. Without it, the source operand stays unset.
                if (withCondition)
                {
                    con.Expression.Source = new VariableOperand() { SymbolName = "x" };
                    con.Expression.Operator = enDecisionOperator.HIGHER;
                    con.Expression.Operand2 = new ConstantOperand() { Value = 5 };
                }
                // The same Connection object points at both ends and is added to both points'
                // lists; the load test expects exactly this shape back.
                con.OutputConnectionPoint = start.OutputConnectionPoints[0];
                con.InputConnectionPoint = run.InputConnectionPoints[0];
                start.OutputConnectionPoints[0].AddConnection(con);
                run.InputConnectionPoints[0].AddConnection(con);
                UndoRedoManager.Commit();
            }
            return gd;
        }

        private static StateDiagramTabPage StateSheet(GraphicDesigner gd)
        {
            return gd.GetTabPages().OfType<StateDiagramTabPage>().Single();
        }

        private GraphicDesigner SaveAndLoad(GraphicDesigner gd)
        {
            // Saving to a file and loading into a fresh designer ensures that no in-memory object
            // of the first designer is reused.
            string file = Path.Combine(dir, "project.xml");
            gd.SaveProject(file);
            GraphicDesigner loaded = new GraphicDesigner();
            loaded.LoadProject(file);
            return loaded;
        }

        /// <summary>
        /// Compiled lines with the column padding collapsed to single spaces.
        /// </summary>
        private List<string> CompileLines(GraphicDesigner gd)
        {
            string file = Path.Combine(dir, "out.asm");
            // Any result other than CG_NO_ERROR fails the test before the file is read.
            Assert.Equal(CodeGenerator.enCGErrorCodes.CG_NO_ERROR, gd.Compile(file, enCompileMode.Release));
            // Each line is trimmed and every run of spaces or tabs becomes one space, so "  CMPI.L
            // R0,  0" compares as "CMPI.L R0, 0".
            return File.ReadAllLines(file).Select(l => Regex.Replace(l.Trim(), @"\s+", " ")).ToList();
        }

        private static void AssertSequence(List<string> lines, params string[] expected)
        {
            // The block is anchored at the first occurrence of its first line only, and the
            // following lines must then match one for one.
            int first = lines.IndexOf(expected[0]);
            // On failure the message prints the whole output, so the generated code can be
            // compared with the expected lines.
            Assert.True(first >= 0, "missing: " + expected[0] + "\n" + string.Join("\n", lines));
            Assert.Equal(expected, lines.Skip(first).Take(expected.Length).ToArray());
        }

        [Fact]
        public void SavedStateDiagramWithTransitionLoadsBack()
        {
            GraphicDesigner loaded = SaveAndLoad(MakeProject(true));

            StateDiagramTabPage sheet = StateSheet(loaded);
            // The sheet keeps its default name and its macro flag through the save and reload.
            Assert.Equal("Neues Zustandsdiagramm", sheet.Text);
            Assert.True(sheet.IsMacroTabPage);
            List<StateElement> states = sheet.GetDiagramPanel().DiagramElements.OfType<StateElement>().ToList();
            Assert.Equal(2, states.Count);
            StateElement start = states.Single(s => s.IsStartState);
            StateElement run = states.Single(s => !s.IsStartState);
            Assert.Equal("Start", start.Text);
            Assert.Equal("Lauf", run.Text);
            Assert.Equal(new System.Drawing.Point(200, 200), run.Location);

            // One connection object, held by both ends and pointing at both.
            Connection con = start.OutputConnectionPoints[0].ConnectionList.Single();
            Assert.Same(con, run.InputConnectionPoints[0].ConnectionList.Single());
            Assert.Same(start.OutputConnectionPoints[0], con.OutputConnectionPoint);
            Assert.Same(run.InputConnectionPoints[0], con.InputConnectionPoint);
            Assert.Equal("Sig_1", con.SignalName);
            Assert.Equal("los", con.Label);
            Assert.Equal(enAlign.Top, con.Align);
            Assert.Equal("x", con.Expression.Source.SymbolName);
            Assert.Equal(enDecisionOperator.HIGHER, con.Expression.Operator);
            // The constant comes back as the unsigned value 5, hence 5u.
            Assert.Equal(5u, ((ConstantOperand)con.Expression.Operand2).Value);
        }

        [Fact]
        public void CompiledStateDiagramSwitchesStateWhenTheConditionHolds()
        {
            List<string> lines = CompileLines(MakeProject(true));

            // The sheet's code starts at its label by loading the current state number into R0
            // from the variable named after the sheet.
            AssertSequence(lines,
                "Neues_Zustandsdiagramm",
                "LD.L R0, Neues_ZustandsdiagrammState");
            // Start state 0: to state 1 when x > 5, else stay.
            AssertSequence(lines,
                "Neues_Zustandsdiagramm_State0 // Zustand: Start",
                "CMPI.L R0, 0",
                "JMPNEQ Neues_Zustandsdiagramm_State1",
                "LD.L R0, x // Sig_1",
                "MOVI.L R1, 5",
                "CMP R0, R1");
            // The jump after the comparison goes to a generated label whose name is not fixed, so
            // the jump line is read from the output and reused below.
            string skip = lines[lines.IndexOf("CMP R0, R1") + 1];
            // JMPLE skips the state switch when x <= 5, which is when the HIGHER condition fails.
            Assert.StartsWith("JMPLE lbl_", skip);
            // The switch stores state 1 and returns. The skip label follows as its own line, taken
            // from the jump by removing "JMPLE " (a jump to lbl_N gives the line lbl_N), and its
            // RETURN leaves the state unchanged.
            AssertSequence(lines,
                skip,
                "MOVI.L R0, 1",
                "ST.L Neues_ZustandsdiagrammState, R0",
                "RETURN",
                skip.Substring("JMPLE ".Length),
                "RETURN");
            // State 1 has no transition; the last state writes the label past all states.
            AssertSequence(lines,
                "Neues_Zustandsdiagramm_State1 // Zustand: Lauf",
                "CMPI.L R0, 1",
                "JMPNEQ Neues_Zustandsdiagramm_State2",
                "RETURN",
                "Neues_Zustandsdiagramm_State2",
                "RETURN");
        }

        [Fact]
        public void LoadedTransitionWithoutConditionAlwaysFires()
        {
            // An unset source operand is saved empty and comes back as null.
            List<string> lines = CompileLines(SaveAndLoad(MakeProject(false)));

            // Without a condition, JMPNEQ is followed directly by storing state 1 and RETURN, with
            // no compare and no skip label in between.
            AssertSequence(lines,
                "Neues_Zustandsdiagramm_State0 // Zustand: Start",
                "CMPI.L R0, 0",
                "JMPNEQ Neues_Zustandsdiagramm_State1",
                "MOVI.L R0, 1",
                "ST.L Neues_ZustandsdiagrammState, R0",
                "RETURN");
        }

        /// <summary>
        /// Sends a left mouse event (panel coordinates, zoom 1) to the panel as the user's mouse would.
        /// </summary>
        private static void Mouse(StateDiagramPanel panel, string what, int x, int y)
        {
            // The method name is built from what, so what must be Down, Move or Up to name a
            // protected handler. Coordinates are passed unchanged, which equals panel coordinates
            // only at zoom 1.
            typeof(StateDiagramPanel).GetMethod("OnMouse" + what, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(panel, new object[] { new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, x, y, 0) });
        }

        [Fact]
        public void TransitionDrawnFromOutputToInput_ALaterClickOnTheOutputAddsNoSecond()
        {
            GraphicDesigner gd = new GraphicDesigner();
            gd.CreateNewProject();
            gd.NewStateDiagramTabPage();
            StateDiagramPanel panel = StateSheet(gd).GetDiagramPanel();
            StateElement start = (StateElement)panel.DiagramElements[0];
            StateElement run;
            using (UndoRedoManager.Start("test"))
            {
                // The second state sits at (200, 200); the drag below is released at (240, 240).
                run = new StateElement(panel) { Location = new System.Drawing.Point(200, 200) };
                panel.DiagramElements.Add(run);
                UndoRedoManager.Commit();
            }

            // From the start state's output handle (below its text) to the centre of the new state.
            System.Drawing.Point output = new System.Drawing.Point(start.Location.X + 40, start.Location.Y + 64);
            // Press on the output handle, move twice and release over the new state: this is the
            // full sequence of a drawn transition.
            Mouse(panel, "Down", output.X, output.Y);
            Mouse(panel, "Move", 240, 150);
            Mouse(panel, "Move", 240, 240);
            Mouse(panel, "Up", 240, 240);
            // Each end must hold exactly one connection, and it must be the same object.
            Connection con = Assert.Single(start.OutputConnectionPoints[0].ConnectionList);
            Assert.Same(con, Assert.Single(run.InputConnectionPoints[0].ConnectionList));

            // A press and release on the output handle without moving must add nothing, so both
            // lists still hold one entry.
            Mouse(panel, "Down", output.X, output.Y);
            Mouse(panel, "Up", output.X, output.Y);
            Assert.Single(start.OutputConnectionPoints[0].ConnectionList);
            Assert.Single(run.InputConnectionPoints[0].ConnectionList);
        }

        [Fact]
        public void TransitionDialog_EditsACopy_SoCancelLeavesTheCondition()
        {
            GraphicDesigner gd = MakeProject(true);
            StateDiagramPanel panel = StateSheet(gd).GetDiagramPanel();
            Connection con = panel.DiagramElements[0].OutputConnectionPoints[0].ConnectionList.Single();

            DialogConnection dlg = new DialogConnection(StateSheet(gd));
            // The dialog gets the connection's own expression object, and the assertions below
            // check where the dialog's edits end up.
            dlg.Expression = con.Expression;
            // The user turns the constant up to 9 in the dialog.
            System.Windows.Forms.NumericUpDown nud = AllControls(dlg).OfType<System.Windows.Forms.NumericUpDown>().Single();
            nud.Value = 9;

            // The dialog's expression now holds 9 while the connection's still holds 5, so
            // assigning Expression gave the dialog its own copy.
            Assert.Equal(9u, ((ConstantOperand)dlg.Expression.Operand2).Value);
            Assert.Equal(5u, ((ConstantOperand)con.Expression.Operand2).Value);
        }

        /// <summary>
        /// Yields every descendant depth first, parents before children, so controls nested inside
        /// the dialog's containers are found too.
        /// </summary>
        private static IEnumerable<System.Windows.Forms.Control> AllControls(System.Windows.Forms.Control parent)
        {
            foreach (System.Windows.Forms.Control c in parent.Controls)
            {
                yield return c;
                foreach (System.Windows.Forms.Control d in AllControls(c))
                    yield return d;
            }
        }
    }
}
