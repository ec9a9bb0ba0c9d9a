/*
 * Each test builds a drive, drive-parameter, wait or LCD element in a fresh project that knows
 * both static boards, commits its insertion and its settings as two undo commands, and round-trips
 * the project through SaveAndLoad. It then matches lines in the normalized assembler text that
 * Compile returns. Most tests go through DesignerWith. One test works a shown panel through right
 * presses and menu clicks, and one feeds the drive dialog through AnswerDialog before ShowDialog
 * blocks. Since every line in the output follows a "\n", the expected fragments start with "\n" so
 * they only match whole lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DejaVu;
using DiagramLib;
using Xunit;
using static DiagramLib.Tests.DesignerHelpers;

namespace DiagramLib.Tests
{
    /// <summary>
    /// The drive and LCD elements: placed on the main sheet, given their settings the way their
    /// dialogs hand them over on OK, saved and loaded as the host does and compiled. The designer
    /// knows two boards: the host and a second one on bus address 2.
    /// </summary>
    [Collection("UndoRedoManager")]
    public class DriveLcdElementTests
    {
        /// <summary>
        /// Shared by every test. After load, Assert.Same requires the element to hold this very
        /// instance from GetDevices, not an equal copy.
        /// </summary>
        private static readonly SmartStepDeviceInfo host = new SmartStepDeviceInfo { Name = "SmartStep", Address = 1 };
        /// <summary>
        /// The board that the remote tests select. Like host, it must come back after load as the
        /// same instance.
        /// </summary>
        private static readonly SmartStepDeviceInfo remote = new SmartStepDeviceInfo { Name = "Achse2", Address = 2 };

        /// <summary>
        /// New project, element inserted after Start and set up, each in one undo command as the
        /// toolbox drop and the element's ShowDialog do.
        /// </summary>
        private static GraphicDesigner DesignerWith<T>(Func<DiagramPanel, T> create, Action<T> setUp) where T : DiagramElement
        {
            // The host becomes HostDevice and both boards are listed, so a setUp may select
            // remote.
            GraphicDesigner designer = NewDesigner(host, remote);
            // Gives the main sheet whose first path begins with Start, so Insert at index 1 places
            // the element directly after it.
            designer.CreateNewProject();
            DiagramPanel panel = MainPanel(designer);
            T element = create(panel);
            // The insertion and the settings are separate commands, matching a toolbox drop
            // followed by the dialog's OK.
            using (UndoRedoManager.Start("Insert New element"))
            {
                panel.DiagramPaths[0].Insert(1, element);
                UndoRedoManager.Commit();
            }
            using (UndoRedoManager.Start("SetParameter"))
            {
                // All property writes in setUp fall inside the one SetParameter command.
                setUp(element);
                UndoRedoManager.Commit();
            }
            return designer;
        }

        /// <summary>
        /// Matches the exact runtime type, so a subclass does not count. Single throws if the path
        /// holds none or more than one.
        /// </summary>
        private static DiagramElement Loaded(GraphicDesigner designer, Type type)
        {
            return MainPanel(designer).DiagramPaths[0].Items.Single(e => e.GetType() == type);
        }

        [Fact]
        public void Drive_LocalRelativeMove_UsesTheDriveInstructions()
        {
            GraphicDesigner designer = DesignerWith(p => new DeDrive(p), d =>
            {
                d.SelectedDevice = host;
                d.NumberOfSteps = new ConstantOperand { Value = 1000 };
                d.Direction = enDirection.Right;
                d.DriveFrequency = new ConstantOperand { Value = 2000 };
                d.ModeRefDrive = enReferenceMode.Initiator;
                d.WaitUntilDriveReady = true;
                d.Description = "vor";
            });

            // The asserts read the loaded copy, so they prove the values survived SaveProject and
            // LoadProject.
            GraphicDesigner loaded = SaveAndLoad(designer);
            DeDrive drive = (DeDrive)Loaded(loaded, typeof(DeDrive));
            Assert.Equal("vor", drive.Description);
            Assert.Equal(1000u, ((ConstantOperand)drive.NumberOfSteps).Value);
            string code = Compile(loaded);
            // The label captured on the JMPNRDY line is back-referenced as that line's own target,
            // so the code spins on itself until the drive is ready.
            Assert.Matches(@"\n DRVSREF 1,1 // Drive\n DRVSETFI 1,2000 // Drive\n DRVMOVEI 1,1,1000\n(lbl_\d+) JMPNRDY 1,\1\n", code);
            // A local move must send nothing over the bus and must store no communication error.
            Assert.DoesNotContain("TXSBUF", code);
            Assert.DoesNotContain("_comm_error, R0", code);
        }

        [Fact]
        public void Drive_OnAnotherBoard_SendsAbsoluteMoveAndPollsUntilReady()
        {
            GraphicDesigner designer = DesignerWith(p => new DeDrive(p), d =>
            {
                d.SelectedDevice = remote;
                d.SelectedChannel = 0;
                d.IsPosAbsolut = true;
                // A variable operand as target, so the code first loads it into R0 with LD.L.
                d.NumberOfSteps = new VariableOperand { SymbolName = "target", VarType = enVariableType.UNSIGNED_32 };
                d.WaitUntilDriveReady = true;
            });

            GraphicDesigner loaded = SaveAndLoad(designer);
            DeDrive drive = (DeDrive)Loaded(loaded, typeof(DeDrive));
            Assert.Same(remote, drive.SelectedDevice);
            string code = Compile(loaded);
            // The request constant used by TXREQ must be emitted exactly once with these bytes.
            Assert.Contains("\n_c_txd_1_1_29 db 1, 1, 29\n", code);
            // Group 1 is where a failed TXSBUF jumps, group 2 heads the polling loop, and group 3
            // follows the error branch. The loop waits, then requests status (jumping to group 1
            // on failure), and repeats while bit 24 of RESPBUFF is set. On success R0 is 0 and
            // jumps past to group 3; the failure path sets R0 to 1. Either way, R0 ends up in
            // _comm_error.
            Assert.Matches(@"\n LD.L R0, target\n SETBSYI 2, 1, 1\n STSBUFI.B 0, 1\n STSBUFI.W 1, 0x1A05\n STSBUF.L 3, R0\n TXSBUF 2, 7, 0\n JMPNEQ (lbl_\d+)\n"
                + @"(lbl_\d+) MOVI.L R0, 50\n CALL _utils_delay\n TXREQ 2, _c_txd_1_1_29\n JMPNEQ \1\n LD.L R0, RESPBUFF\n SHRI.L R0, 24\n ANDI.L R0, 1\n CMPI.L R0,0\n JMPNEQ \2\n"
                + @" MOVI.L R0, 0\n JUMP (lbl_\d+)\n\1 MOVI.L R0, 1\n\3 ST.L _comm_error, R0\n", code);
            // The polling loop calls _utils_delay, so the routine itself must be in the output.
            Assert.Contains("\n_utils_delay\n", code);
            Assert.DoesNotContain("DRVTOA", code);
        }

        [Fact]
        public void Drive_WithNoDeviceChosen_IsReportedIncomplete()
        {
            // No setUp, so the drive never gets a board.
            GraphicDesigner designer = DesignerWith(p => new DeDrive(p), d => { });
            // Its dialog closed with OK while no board is listed, as after the board is unplugged.
            designer.GetDevices = () => new List<SmartStepDeviceInfo>();
            // Registered before ShowDialog, because ShowDialog blocks. The handler runs on
            // Application.Idle inside the modal loop and presses OK without touching anything.
            AnswerDialog<DiagramLib.Dialoge.DialogSetDriveProperties>(dialog => { }, DialogResult.OK);
            Assert.Equal(DialogResult.OK, Loaded(designer, typeof(DeDrive)).ShowDialog((GraphDesignerTabPage)MainPanel(designer).Parent));
            List<string> messages = new List<string>();
            designer.OnMessageOut += (m, c, i) => messages.Add(m);
            string file = System.IO.Path.GetTempFileName();
            try
            {
                // Compile the helper would assert CG_NO_ERROR, so this calls designer.Compile
                // directly to expect CG_PARAMETERINCOMPLETE.
                Assert.Equal(CodeGenerator.enCGErrorCodes.CG_PARAMETERINCOMPLETE, designer.Compile(file, enCompileMode.Debug));
            }
            finally
            {
                System.IO.File.Delete(file);
            }
            // The incomplete-parameter message must name the DeDrive object.
            Assert.Contains(messages, m => m.StartsWith("Parameter unvollständig (Objekt:DiagramLib.DeDrive"));
        }

        [Fact]
        public void DriveParaAndWaitForOnAnotherBoard_CopiesKeepTheBoard()
        {
            using (DropTestHost shown = new DropTestHost())
            {
                // The designer is reached through the shown panel's parent tab page and then given
                // the same two boards.
                GraphicDesigner designer = ((GraphDesignerTabPage)shown.Panel.Parent).TheDesigner;
                designer.HostDevice = host;
                designer.GetDevices = () => new List<SmartStepDeviceInfo> { host, remote };
                DiagramPanel panel = shown.Panel;
                IList<DiagramElement> main = panel.DiagramPaths[0].Items;
                // DeDrivePara is internal to DiagramLib, so its type and properties are reached
                // through reflection.
                Type paraType = typeof(DiagramElement).Assembly.GetType("DiagramLib.DeDrivePara");
                shown.Drop(paraType, main[1], true);
                panel.Refresh();
                shown.Drop(typeof(DeWaitFor), main[2], true);
                DiagramElement para = main[1];
                DeWaitFor waitFor = (DeWaitFor)main[2];
                using (UndoRedoManager.Start("SetParameter"))
                {
                    paraType.GetProperty("SelectedDevice").SetValue(para, remote);
                    paraType.GetProperty("DirectionEnable").SetValue(para, true);
                    waitFor.SelectedDevice = remote;
                    waitFor.Expression = new DecisionExpression
                    {
                        Source = new StateOperand { State = enSystemAndDriveState.DRIVE_READY, SymbolName = "Antrieb bereit" },
                        Operand2 = new ConstantOperand { Value = 1 }
                    };
                    UndoRedoManager.Commit();
                }
                // kopieren on each, einfügen on Start.
                foreach (DiagramElement el in new[] { para, waitFor })
                {
                    panel.Refresh();
                    Press(panel, el, MouseButtons.Right);
                    Click(panel, "kopieren");
                    Press(panel, main[0], MouseButtons.Right);
                    Click(panel, "einfügen");
                }

                string code = Compile(designer);
                // Each pattern must occur twice, once from an original and once from its copy, so
                // the copies kept remote rather than the host.
                Assert.Equal(2, Regex.Matches(code, "\n TXSBUF 2, 4, 0\n").Count);
                Assert.Equal(2, Regex.Matches(code, "\n GETBSY R0,2, 1\n").Count);
            }
        }

        [Fact]
        public void DrivePara_SetsOnlyTheEnabledParameters()
        {
            // DeDrivePara is internal to DiagramLib; it is built as the toolbox drop does and set
            // through its public properties.
            Type type = typeof(DiagramElement).Assembly.GetType("DiagramLib.DeDrivePara");
            // GetProperty returns null for an unknown name, so a misspelled name fails here with a
            // NullReferenceException.
            Action<DiagramElement, string, object> set = (e, name, value) => type.GetProperty(name).SetValue(e, value);
            // Activator finds the public constructor taking the panel, as the toolbox drop builds
            // it.
            GraphicDesigner designer = DesignerWith(p => (DiagramElement)Activator.CreateInstance(type, p), d =>
            {
                set(d, "SelectedDevice", host);
                set(d, "SetDriveFrequencyEnable", true);
                set(d, "DriveFrequency", new ConstantOperand { Value = 1500 });
                set(d, "SetDriveCurrentEnable", true);
                set(d, "DriveCurrentPercent", 60);
                set(d, "DirectionEnable", true);
                set(d, "Direction", enDirection.Left);
                set(d, "OnOffOutputStageEnable", false);
            });

            GraphicDesigner loaded = SaveAndLoad(designer);
            DiagramElement para = Loaded(loaded, type);
            Assert.Equal(60, type.GetProperty("DriveCurrentPercent").GetValue(para));
            string code = Compile(loaded);
            // Each enabled parameter emits its instruction in turn: frequency 1500, current 60
            // loaded into R0 and stored, then direction Left as DRVDIRI 1,0.
            Assert.Contains("\n DRVSETFI 1,1500 // Drive\n MOVI.L R0, 60\n STIDRV 1,R0\n DRVDIRI 1,0\n", code);
            // The output stage was left disabled, so no ENDRVI instruction may appear.
            Assert.DoesNotContain("ENDRVI", code);
        }

        [Fact]
        public void LcdInitAndXY_WriteTypeAndCursor()
        {
            GraphicDesigner init = DesignerWith(p => new DeLcdInit(p), d => { d.LcdTyp = 2; d.Description = "Display"; });
            // A separate project, so each compiled text holds only its own element.
            GraphicDesigner xy = DesignerWith(p => new DeLcdXY(p), d => { d.PositionX = 3; d.PositionY = 1; });

            GraphicDesigner loadedInit = SaveAndLoad(init);
            Assert.Equal("Display", ((DeLcdInit)Loaded(loadedInit, typeof(DeLcdInit))).Description);
            Assert.Contains("\n LCDINIT 2\n", Compile(loadedInit));
            // X goes into R0 and Y into R1 before LCDXY.
            Assert.Contains("\n MOVI.B R0, 3\n MOVI.B R1, 1\n LCDXY R0, R1\n", Compile(SaveAndLoad(xy)));
        }

        [Fact]
        public void LcdOut_PrintsTheOperandWithItsFormatByte()
        {
            GraphicDesigner designer = DesignerWith(p => new DeLcdOut(p), d =>
            {
                d.SelectedDevice = host;
                d.SourceObject = new VariableOperand { SymbolName = "temp", VarType = enVariableType.UNSIGNED_32 };
                d.NumberType = enNumberType.NtSigned;
                d.Base = enBase.BaseHex;
                d.Align = enAlign.AlignRight;
                d.ShowLeadingZeros = true;
                d.FieldWidth = 5;
                d.EnablePosition = true;
                d.PositionX = 2;
                d.PositionY = 1;
            });

            GraphicDesigner loaded = SaveAndLoad(designer);
            DeLcdOut lcd = (DeLcdOut)Loaded(loaded, typeof(DeLcdOut));
            Assert.Same(host, lcd.SelectedDevice);
            // Format byte: leading zeros 32 | hex 64 | width 5 = 101; right-aligned sets no bit.
            Assert.Contains("\n LD.L R13, temp // LcdOut\n MOVI.B R0, 2\n MOVI.B R1, 1\n LCDXY R0, R1\n MOVI.B R12, 101\n LCDS32 R13, R12\n", Compile(loaded));

            // One never given a board is opened as the program does once its board is unplugged.
            GraphicDesigner unplugged = LoadUnplugged(DesignerWith(p => new DeLcdOut(p), d => { }));
            // No board is listed on load, so the saved selection resolves to null instead of an
            // unplugged board.
            Assert.Null(((DeLcdOut)Loaded(unplugged, typeof(DeLcdOut))).SelectedDevice);
        }

        [Fact]
        public void LcdStrOut_PrintsItsTextConstant()
        {
            GraphicDesigner designer = DesignerWith(p => new DeLcdStrOut(p), d => { d.Text = "Hallo Welt"; });

            string code = Compile(SaveAndLoad(designer));
            // The label of the string constant is captured and must be the one loaded into R0 for
            // LCDPUTS. The "(.*\n)*" part allows any lines between them.
            Assert.Matches(@"\n(lbl_\d+) db 'Hallo Welt',0\n(.*\n)* MOVI.L R0, \1\n LCDPUTS R0\n", code);
            Assert.DoesNotContain("LCDXY", code);

            // No text prints an empty string; a quote goes out as its byte value.
            Assert.Matches(@"\n(lbl_\d+) db 0\n(.*\n)* MOVI.L R0, \1\n LCDPUTS R0\n", Compile(SaveAndLoad(DesignerWith(p => new DeLcdStrOut(p), d => { d.Text = ""; }))));
            // Each apostrophe leaves the quoted run as 39, so "It's 'ok'" becomes 'It',39,'s
            // ',39,'ok',39,0.
            Assert.Contains(" db 'It',39,'s ',39,'ok',39,0\n", Compile(SaveAndLoad(DesignerWith(p => new DeLcdStrOut(p), d => { d.Text = "It's 'ok'"; }))));
        }
    }
}
