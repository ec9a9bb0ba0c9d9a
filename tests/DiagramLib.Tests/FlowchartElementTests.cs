/*
 * Every test places one element on the main sheet through DesignerWith, changes its settings
 * through Edit, saves and loads it, and matches lines in the normalized assembler text. Loaded
 * fetches the element from the loaded designer's main path by type, and Var and Const build the
 * operands the settings use. Decisions are inserted through the panel's private insertDecision;
 * all other elements use a plain Insert. Several tests also load the project with no boards listed
 * and expect the element's board to come back null. The text-field test alone skips DesignerWith
 * and adds to the sheet's misc list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using DejaVu;
using DiagramLib;
using DiagramLib.AdditionalControls;
using Xunit;
using static DiagramLib.Tests.DesignerHelpers;

namespace DiagramLib.Tests
{
    /// <summary>
    /// One flowchart element per test: placed on the main sheet as a toolbox drop does, given its
    /// settings the way its dialog hands them over on OK, saved and loaded as the host does
    /// (GraphicDesigner.SaveProject / LoadProject / ProjectLoadComplete) and compiled.
    /// </summary>
    [Collection("UndoRedoManager")]
    public class FlowchartElementTests
    {
        /// <summary>
        /// The only board. It is both HostDevice and the whole device list.
        /// </summary>
        private static readonly SmartStepDeviceInfo host = new SmartStepDeviceInfo { Name = "SmartStep", Address = 1 };

        /// <summary>
        /// A new project with the element built by create inserted after Start, in one undo
        /// command as DiagramPanel.OnDragDrop does.
        /// </summary>
        private static GraphicDesigner DesignerWith(Func<DiagramPanel, DiagramElement> create, out DiagramElement element)
        {
            GraphicDesigner designer = NewDesigner(host);
            designer.CreateNewProject();
            DiagramPanel panel = MainPanel(designer);
            element = create(panel);
            using (UndoRedoManager.Start("Insert New element"))
            {
                // A DeDecisionS goes through the panel's private insertDecision, called by
                // reflection with the main path, the element and index 1. Every other element uses
                // a plain Insert after Start.
                if (element is DeDecisionS)
                    typeof(DiagramPanel).GetMethod("insertDecision", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(panel, new object[] { panel.DiagramPaths[0], element, 1 });
                else
                    panel.DiagramPaths[0].Insert(1, element);
                UndoRedoManager.Commit();
            }
            return designer;
        }

        /// <summary>
        /// Settings change inside one undo command, as each element's ShowDialog does on OK.
        /// </summary>
        private static void Edit(Action change)
        {
            // Edit wraps one change as a single SetParameter command, so property writes run
            // inside an open command.
            using (UndoRedoManager.Start("SetParameter"))
            {
                change();
                UndoRedoManager.Commit();
            }
        }

        /// <summary>
        /// OfType also accepts subclasses of T. Single throws if the main path holds none or
        /// several.
        /// </summary>
        private static T Loaded<T>(GraphicDesigner designer)
        {
            return MainPanel(designer).DiagramPaths[0].Items.OfType<T>().Single();
        }

        /// <summary>
        /// Every variable here is an unsigned 32-bit one, so the code loads and stores it with .L
        /// instructions.
        /// </summary>
        private static VariableOperand Var(string name)
        {
            return new VariableOperand { SymbolName = name, VarType = enVariableType.UNSIGNED_32 };
        }

        private static ConstantOperand Const(uint value)
        {
            return new ConstantOperand { Value = value };
        }

        [Fact]
        public void Macro_CallsTheChosenSheet()
        {
            DiagramElement el;
            GraphicDesigner designer = DesignerWith(p => new DeMacro(p), out el);
            // Adds a second sheet, whose name is then read at index 1 of the tab names.
            designer.NewMacroTabPage();
            string sheet = designer.GetTabPageNames()[1];
            DeMacro macro = (DeMacro)el;
            Edit(() => { macro.MacroName = sheet; macro.Description = "Unterprogramm"; });

            GraphicDesigner loaded = SaveAndLoad(designer);
            DeMacro m = Loaded<DeMacro>(loaded);
            Assert.Equal(sheet, m.MacroName);
            Assert.Equal("Unterprogramm", m.Description);
            string code = Compile(loaded);
            // The label is the sheet name with spaces turned into underscores, so a sheet named "A
            // B" would be called as A_B.
            string label = sheet.Replace(' ', '_');
            Assert.Contains("//DeMacro\n CALL " + label + "\n", code);
            // The called sheet is compiled too, under the label the call jumps to, and returns.
            Assert.Matches("\n" + label + " // Start\n(.*\n)* RETURN // End", code);
        }

        [Fact]
        public void Delay_LoadsTheTimeAndCallsTheDelayRoutine()
        {
            // DeDelay is internal to DiagramLib; the test builds it as the toolbox drop does and
            // sets its operand through its public property.
            Type delayType = typeof(DiagramElement).Assembly.GetType("DiagramLib.DeDelay");
            DiagramElement el;
            GraphicDesigner designer = DesignerWith(p => (DiagramElement)Activator.CreateInstance(delayType, p), out el);
            // Kept so the same PropertyInfo can read the operand back from the loaded element.
            PropertyInfo source = delayType.GetProperty("SourceObject");
            Edit(() => source.SetValue(el, Const(250)));

            GraphicDesigner loaded = SaveAndLoad(designer);
            // Matches the exact internal type, since the test cannot name it as T.
            DiagramElement d = MainPanel(loaded).DiagramPaths[0].Items.Single(e => e.GetType() == delayType);
            Assert.Equal(250u, ((ConstantOperand)source.GetValue(d)).Value);
            string code = Compile(loaded);
            Assert.Contains(" MOVI.L R0, 250 // Delay\n CALL _utils_delay\n", code);
            Assert.Contains("\n_utils_delay\n", code);
        }

        [Fact]
        public void SetVar_StoresTheSourceInTheVariable()
        {
            DiagramElement el;
            GraphicDesigner designer = DesignerWith(p => new DeSetVar(p), out el);
            // Registered in the global list, so the compiled file defines the symbol it stores to.
            designer.GlobalVariableList.Add(Var("count"));
            DeSetVar setVar = (DeSetVar)el;
            Edit(() => { setVar.Variable = Var("count"); setVar.SourceObject = Const(7); });

            GraphicDesigner loaded = SaveAndLoad(designer);
            DeSetVar v = Loaded<DeSetVar>(loaded);
            Assert.Equal("count", v.Variable.SymbolName);
            Assert.Equal(7u, ((ConstantOperand)v.SourceObject).Value);
            string code = Compile(loaded);
            Assert.Contains("#define count 1\n", code);
            // Constant 7 goes into R0 and is stored with ST.L into count.
            Assert.Contains(" MOVI.L R0, 7 // Setvar\n ST.L count, R0\n", code);
        }

        [Fact]
        public void Decision_ComparesAndJumpsToItsBranch()
        {
            DiagramElement el;
            GraphicDesigner designer = DesignerWith(p => new DeDecisionS(p), out el);
            DeDecisionS decision = (DeDecisionS)el;
            // Input 3 inverted, compared HIGHER than 0.
            DecisionExpression expr = new DecisionExpression
            {
                Source = new DigitalInputOperand { Input = enDigitalInput.INPUT_3, Invert = true, SymbolName = "In3" },
                Operator = enDecisionOperator.HIGHER,
                Operand2 = Const(0)
            };
            Edit(() => { decision.Expression = expr; decision.Description = "Tür offen?"; });

            GraphicDesigner loaded = SaveAndLoad(designer);
            DeDecisionS d = Loaded<DeDecisionS>(loaded);
            Assert.Equal(enDecisionOperator.HIGHER, d.Expression.Operator);
            Assert.True(((DigitalInputOperand)d.Expression.Source).Invert);
            Assert.Same(host, d.SelectedDevice);
            // The branch label is "Main_" followed by the name of the path that insertDecision
            // gave the decision.
            string branch = "Main_" + d.DestinationPathName;
            string code = Compile(loaded);
            // Invert shows up as EORI.L R0, 1, which flips bit 0 of the read input before the
            // compare. HIGHER becomes JMPH to the branch.
            Assert.Contains(" IN R0, 3 // DecisionS\n EORI.L R0, 1\n MOVI.L R1, 0\n CMP R0, R1\n JMPH " + branch + "\n", code);
            // The branch is compiled under the label the jump names, and returns to the decision's end.
            Assert.Contains("\n" + branch + "\n", code);
            // The branch ends by returning to a label formed from "ret" plus the branch label.
            Assert.Contains("\nret" + branch + " // DecisionEnd\n", code);
            Assert.Null(Loaded<DeDecisionS>(LoadUnplugged(designer)).SelectedDevice);
        }

        [Fact]
        public void Decision_LoadedUnset_OpensItsDialogAndTakesTheChosenCondition()
        {
            DiagramElement el;
            // Saved with nothing set, so after load the expression exists but its Source is null.
            GraphicDesigner loaded = SaveAndLoad(DesignerWith(p => new DeDecisionS(p), out el));
            DeDecisionS d = Loaded<DeDecisionS>(loaded);
            Assert.Null(d.Expression.Source);

            DigitalInputOperand in2 = new DigitalInputOperand { Input = enDigitalInput.INPUT_2, SymbolName = "In2" };
            bool[] shown = null;
            // The nested AnswerDialog is registered before the "..." click, so it is waiting when
            // the choose dialog opens. It sets a default DigitalInputOperand, which compiles as IN
            // R1, 1.
            AnswerDialog<Dialoge.DialogDecisionProperties>(dialog =>
            {
                dialog.Expression.Source = in2;
                dialog.Expression.Operand2 = Const(1);
                // The second operand's "..." button, where the user then picks input 1.
                System.Windows.Forms.Control control = dialog.Controls.Find("decisionControl1", true)[0];
                AnswerDialog<Dialoge.DialogChooseAndEditVar>(choose => choose.Source = new DigitalInputOperand(), System.Windows.Forms.DialogResult.OK);
                ((System.Windows.Forms.Button)control.Controls["button1"]).PerformClick();
                // Read once the click has returned, while the decision dialog is still open.
                shown = new[] { control.Controls["textBoxOperand2"].Visible, control.Controls["nudConstant"].Visible };
            }, System.Windows.Forms.DialogResult.OK);
            Assert.Equal(System.Windows.Forms.DialogResult.OK, d.ShowDialog((GraphDesignerTabPage)MainPanel(loaded).Parent));
            // The very operand instance set in the dialog becomes the element's Source.
            Assert.Same(in2, d.Expression.Source);
            // The chosen input shows in the text box, the number box is hidden.
            Assert.Equal(new[] { true, false }, shown);
            Assert.Contains(" IN R0, 2 // DecisionS\n IN R1, 1\n", Compile(loaded));
        }

        [Fact]
        public void WaitFor_LoopsUntilTheOperandsAreEqual()
        {
            DiagramElement el;
            GraphicDesigner designer = DesignerWith(p => new DeWaitFor(p), out el);
            DeWaitFor waitFor = (DeWaitFor)el;
            DecisionExpression expr = new DecisionExpression
            {
                Source = new TimerOperand { Timer = enTimers.TIMER_2, SymbolName = "TIMER_2" },
                Operand2 = Const(0)
            };
            Edit(() => { waitFor.SelectedDevice = host; waitFor.Expression = expr; });

            GraphicDesigner loaded = SaveAndLoad(designer);
            DeWaitFor w = Loaded<DeWaitFor>(loaded);
            Assert.Equal(enTimers.TIMER_2, ((TimerOperand)w.Expression.Source).Timer);
            string code = Compile(loaded);
            // The label on the WaitFor line and the JMPNEQ target are captured separately. The "
            // ?" allows the label line to carry no blank before the comment.
            Match m = Regex.Match(code,
                @"\n(\w+) ?// WaitFor\n LD.L R0, MSTIMER2\n MOVI.L R1, 0\n CMP R0, R1\n JMPNEQ (\w+)\n");
            Assert.True(m.Success, code);
            // Equal groups mean the jump goes back to the WaitFor's own line, looping until R0
            // equals R1.
            Assert.Equal(m.Groups[1].Value, m.Groups[2].Value);
        }

        [Fact]
        public void MathLogic_ComputesIntoTheDestination()
        {
            DiagramElement el;
            GraphicDesigner designer = DesignerWith(p => new DeMathLogic(p), out el);
            DeMathLogic math = (DeMathLogic)el;
            Edit(() =>
            {
                math.DestVariable = Var("result");
                math.Operand_1 = Var("a");
                math.Operand_2 = Const(3);
                math.Operator = enMathLogicOperators.Shift_Left;
            });

            GraphicDesigner loaded = SaveAndLoad(designer);
            DeMathLogic ml = Loaded<DeMathLogic>(loaded);
            Assert.Equal(enMathLogicOperators.Shift_Left, ml.Operator);
            string code = Compile(loaded);
            // A constant shift count becomes the immediate form SHLI.L R1, 3 on the operand in R1.
            Assert.Contains(" LD.L R1, a\n SHLI.L R1, 3\n ST.L result, R1\n", code);

            // An input and a timer, as a project may hold them, are loaded into R1 and R2.
            Edit(() =>
            {
                ml.Operand_1 = new DigitalInputOperand { Input = enDigitalInput.INPUT_3, SymbolName = "In3" };
                ml.Operand_2 = new TimerOperand { Timer = enTimers.TIMER_2, SymbolName = "TIMER_2" };
                ml.Operator = enMathLogicOperators.Addition;
            });
            Assert.Contains(" IN R1, 3\n LD.L R2, MSTIMER2\n ADD R1, R2\n ST.L result, R1\n", Compile(SaveAndLoad(loaded)));
        }

        [Fact]
        public void DebugOut_ReportsTheValueWithItsText()
        {
            DiagramElement el;
            GraphicDesigner designer = DesignerWith(p => new DeDebugOut(p), out el);
            DeDebugOut debug = (DeDebugOut)el;
            Edit(() => { debug.SourceObject = Var("count"); debug.Description = "Zaehler"; });

            GraphicDesigner loaded = SaveAndLoad(designer);
            Assert.Equal("Zaehler", Loaded<DeDebugOut>(loaded).Description);
            string code = Compile(loaded);
            // The label of the text constant is captured so the DBGREG line can be checked against
            // that same label.
            Match m = Regex.Match(code, @"\n(\w+) db 'Zaehler',0");
            Assert.True(m.Success, code);
            Assert.Contains(" LD.L R13, count // DebugOut\n DBGREG " + m.Groups[1].Value + ", R13\n", code);

            // The text cleared and compiled again: DBGREG names an empty text that is there.
            Edit(() => Loaded<DeDebugOut>(loaded).Description = "");
            code = Compile(loaded);
            // An empty description still emits a zero-terminated constant under its own label.
            m = Regex.Match(code, @"\n(\w+) db 0\n");
            Assert.True(m.Success, code);
            Assert.Contains(" DBGREG " + m.Groups[1].Value + ", R13\n", code);
            Assert.Null(Loaded<DeDebugOut>(LoadUnplugged(designer)).SelectedDevice);
        }

        [Fact]
        public void TextField_KeepsTextAndPlaceAndAddsNoCode()
        {
            // The text box is added straight to the sheet's misc list, with no undo command.
            GraphicDesigner designer = NewDesigner(host);
            designer.CreateNewProject();
            MainPanel(designer).MiscElementsList.Add(new PanelTextBox { Text = "Hinweis: Achse 1", Location = new System.Drawing.Point(40, 300) });

            GraphicDesigner loaded = SaveAndLoad(designer);
            PanelTextBox t = MainPanel(loaded).MiscElementsList.OfType<PanelTextBox>().Single();
            Assert.Equal("Hinweis: Achse 1", t.Text);
            Assert.Equal(new System.Drawing.Point(40, 300), t.Location);
            // The note's text must not reach the compiled output.
            Assert.DoesNotContain("Hinweis", Compile(loaded));
        }

        [Fact]
        public void SetOutput_WritesTheInputToTheOutput()
        {
            DiagramElement el;
            GraphicDesigner designer = DesignerWith(p => new DeSetOutput(p), out el);
            DeSetOutput output = (DeSetOutput)el;
            Edit(() =>
            {
                // Output 2 is emitted as OUT 3 in the expected code.
                output.Output = 2;
                // Debounce switches the read from IN to INDBC.
                output.SourceObject = new DigitalInputOperand { Input = enDigitalInput.INPUT_1, Debounce = true, SymbolName = "In1" };
            });

            GraphicDesigner loaded = SaveAndLoad(designer);
            DeSetOutput o = Loaded<DeSetOutput>(loaded);
            Assert.Equal(2, o.Output);
            Assert.True(((DigitalInputOperand)o.SourceObject).Debounce);
            string code = Compile(loaded);
            Assert.Contains(" INDBC R0, 1 // SetOutput\n OUT 3, R0\n", code);
        }
    }
}
