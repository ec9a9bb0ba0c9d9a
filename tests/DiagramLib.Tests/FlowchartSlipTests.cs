/*
 * Tests flowchart editing on a live designer panel supplied by DropTestHost. Toolbox drops place
 * the blocks, Press and Click drive the context menus, and the panel's protected drag and mouse
 * handlers are called through reflection. Each test holds the main path's live item list, so
 * indices shift after every drop or paste, and the asserts compare whole orderings. Edit groups
 * property changes into one UndoRedoManager transaction. The Collection attribute keeps these
 * tests from running in parallel with other classes that use the static UndoRedoManager.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using DejaVu;
using Xunit;
using static DiagramLib.Tests.DesignerHelpers;

namespace DiagramLib.Tests
{
    /// <summary>
    /// Flowchart jobs on a shown designer, built through toolbox drops (DropTestHost): compiling
    /// state operands, deleting a selection that holds the Start block, dragging a loop with content.
    /// </summary>
    [Collection("UndoRedoManager")]
    public class FlowchartSlipTests
    {
        /// <summary>
        /// Shared board at address 1, used both as the designer's host device and as a loop's
        /// selected device.
        /// </summary>
        private static readonly SmartStepDeviceInfo board = new SmartStepDeviceInfo { Name = "SmartStep", Address = 1 };

        /// <summary>
        /// Runs the change between Start and Commit, so all of its property sets become one step in
        /// the undo history.
        /// </summary>
        private static void Edit(Action change)
        {
            using (UndoRedoManager.Start("SetParameter"))
            {
                change();
                UndoRedoManager.Commit();
            }
        }

        /// <summary>
        /// Builds a new operand on each call, so each block gets its own instance rather than
        /// sharing one.
        /// </summary>
        private static StateOperand DriveReady()
        {
            return new StateOperand { State = enSystemAndDriveState.DRIVE_READY, SymbolName = "Antrieb bereit" };
        }

        /// <summary>
        /// Toolbox drop before the target, then a repaint that lays out the new positions.
        /// </summary>
        private static void DropBefore(DropTestHost host, Type type, DiagramElement target)
        {
            // The true argument places the new block before target, as the summary above says.
            host.Drop(type, target, true);
            host.Panel.Refresh();
        }

        /// <summary>
        /// Drags the list as OnMouseMove's DoDragDrop carries it over the lower half of target,
        /// and drops it there when OnDragOver allows the move. Returns the effect OnDragOver set.
        /// </summary>
        private static DragDropEffects DragBelow(DiagramPanel panel, List<DiagramElement> list, DiagramElement target)
        {
            // DataObject wraps the list itself, which is the payload OnDragOver and OnDragDrop
            // read back.
            DataObject data = new DataObject(list);
            // The point is the target's horizontal middle, one pixel above its bottom edge, inside
            // the lower half. DragEventArgs takes screen coordinates, so the panel point is
            // converted.
            System.Drawing.Point screen = panel.PointToScreen(new System.Drawing.Point(target.Location.X + target.Size.Width / 2, target.Location.Y + target.Size.Height - 1));
            // Key state 0 means no modifier keys. Move is the allowed effect, and Effect starts as
            // None so that only OnDragOver can accept the drag.
            DragEventArgs over = new DragEventArgs(data, 0, screen.X, screen.Y, DragDropEffects.Move, DragDropEffects.None);
            // OnDragOver is protected, so it is reached through reflection on the panel instance.
            typeof(DiagramPanel).GetMethod("OnDragOver", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(panel, new object[] { over });
            // A refused move skips the drop, so the caller can assert that nothing changed.
            if (over.Effect == DragDropEffects.Move)
            {
                DragEventArgs drop = new DragEventArgs(data, 0, screen.X, screen.Y, DragDropEffects.Move, DragDropEffects.Move);
                typeof(DiagramPanel).GetMethod("OnDragDrop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(panel, new object[] { drop });
            }
            return over.Effect;
        }

        [Fact]
        public void StateOperands_CompileInLoopTailSetVarSetOutputAndDelay()
        {
            using (DropTestHost host = new DropTestHost())
            {
                DiagramPanel panel = host.Panel;
                // The panel's parent is the designer's tab page, which leads back to the designer
                // that compiles the sheet.
                GraphicDesigner designer = ((GraphDesignerTabPage)panel.Parent).TheDesigner;
                designer.HostDevice = board;
                // Live list: after the loop drop it reads Start, loop, loop end, End, which is why
                // SetVar goes before index 2 to land inside the loop.
                IList<DiagramElement> main = panel.DiagramPaths[0].Items;
                DropBefore(host, typeof(DeLoopStart), main[1]);
                DropBefore(host, typeof(DeSetVar), main[2]);
                // The delay type is looked up by its full name and used only through reflection,
                // here and when its SourceObject is set below.
                Type delayType = typeof(DiagramElement).Assembly.GetType("DiagramLib.DeDelay");
                DropBefore(host, delayType, main[3]);
                // DeSetOutput has no toolbox item; it comes from loaded files.
                Edit(() => panel.DiagramPaths[0].Insert(3, new DeSetOutput(panel)));

                DeLoopStart loop = (DeLoopStart)main[1];
                DeSetVar setVar = (DeSetVar)main[2];
                DeSetOutput output = (DeSetOutput)main[3];
                DiagramElement delay = main[4];
                // All the settings go into one undo step so that the compile sees them together.
                Edit(() =>
                {
                    loop.SelectedDevice = board;
                    loop.LoopMode = enLoopMode.CONDITION;
                    // A TAIL test position evaluates the condition at the loop's end, which is why
                    // a LoopEnd line is expected in the code.
                    loop.LoopTestPosition = enLoopTestPosition.TAIL;
                    loop.Expression = new DecisionExpression { Source = DriveReady(), Operator = enDecisionOperator.EQUAL, Operand2 = new ConstantOperand { Value = 1 } };
                    setVar.Variable = new VariableOperand { SymbolName = "ready", VarType = enVariableType.UNSIGNED_32 };
                    setVar.SourceObject = DriveReady();
                    output.Output = 0;
                    output.SourceObject = DriveReady();
                    delayType.GetProperty("SourceObject").SetValue(delay, DriveReady());
                });
                // ready is also registered in the designer's global list, the way the operand
                // picker adds it.
                designer.GlobalVariableList.Add(new VariableOperand { SymbolName = "ready", VarType = enVariableType.UNSIGNED_32 });

                string code = Compile(designer);
                // Each of the four state operands compiles to the same LDSTAT into R0, followed by
                // that block's own use of R0.
                Assert.Contains(" LDSTAT 1, R0, 1 // Setvar\n ST.L ready, R0\n", code);
                Assert.Contains(" LDSTAT 1, R0, 1 // SetOutput\n OUT 1, R0\n", code);
                Assert.Contains(" LDSTAT 1, R0, 1 // Delay\n CALL _utils_delay\n", code);
                Assert.Contains(" LDSTAT 1, R0, 1 // LoopEnd\n", code);

                // On another board, saved and opened again, the loop still asks that board.
                SmartStepDeviceInfo remote = new SmartStepDeviceInfo { Name = "Achse2", Address = 2 };
                // The device list now holds both boards, so a loaded loop can find the remote one
                // again by name.
                designer.GetDevices = () => new List<SmartStepDeviceInfo> { board, remote };
                Edit(() => loop.SelectedDevice = remote);
                // TXREQ carries address 2, the remote board's, which shows the selection survived
                // SaveAndLoad.
                Assert.Contains(" TXREQ 2, _c_txd_1_1_29\n", Compile(SaveAndLoad(designer)));
            }
        }

        [Fact]
        public void DeletingASelectionWithStart_RemovesTheOtherElementsAndKeepsStart()
        {
            // Host is disposed at the end, so each test starts from a fresh sheet.
            using (DropTestHost host = new DropTestHost())
            {
                DiagramPanel panel = host.Panel;
                IList<DiagramElement> main = panel.DiagramPaths[0].Items;
                host.Drop(typeof(DeSetVar), main[1], true);
                // After one drop the path holds exactly Start, SetVar, End.
                DiagramElement start = main[0], setVar = main[1], end = main[2];

                // Ctrl+click takes the only selection away again; the menu then deletes nothing.
                Press(panel, setVar, MouseButtons.Right);
                // Setting NONE by hand stands in for the Ctrl+click, which leaves the element menu
                // open with nothing selected.
                setVar.State = ElementState.NONE;
                Click(panel, "löschen");
                Click(panel, "ausschneiden");
                // Delete and cut both leave the list as it was.
                Assert.Equal(new[] { start, setVar, end }, main.ToArray());

                // Right click selects the element and opens the element menu; Ctrl+click adds
                // Start to the selection.
                Press(panel, setVar, MouseButtons.Right);
                // Start joins the selection directly, as a Ctrl+click would.
                start.State = ElementState.SELECTED;
                // Single fails if the menu has no delete entry, or more than one.
                MenuItem delete = panel.ContextMenu.MenuItems.Cast<MenuItem>().Single(m => m.Text == "löschen");

                // A delete that never returns ends the test run instead of hanging it.
                using (new System.Threading.Timer(_ => { Console.Error.WriteLine("löschen does not return"); Environment.Exit(1); }, null, 10000, Timeout.Infinite))
                {
                    delete.PerformClick();
                }
                // Only SetVar is gone. Start stays at the head and End stays behind it.
                Assert.Equal(new[] { start, end }, main.ToArray());
            }
        }

        [Fact]
        public void CuttingASelectionWithStart_PastesOnlyTheOtherElements()
        {
            using (DropTestHost host = new DropTestHost())
            {
                DiagramPanel panel = host.Panel;
                IList<DiagramElement> main = panel.DiagramPaths[0].Items;
                host.Drop(typeof(DeSetVar), main[1], true);
                DiagramElement start = main[0], setVar = main[1], end = main[2];

                Press(panel, setVar, MouseButtons.Right);
                start.State = ElementState.SELECTED;
                // Cut with Start selected removes and stores only SetVar.
                Click(panel, "ausschneiden");
                // Right click on Start offers only "einfügen", which pastes behind it.
                Press(panel, start, MouseButtons.Right);
                Click(panel, "einfügen");

                // Count 3 means Start was neither removed nor pasted again. IsType rather than
                // Same allows the pasted SetVar to be a new instance.
                Assert.Equal(3, main.Count);
                Assert.Same(start, main[0]);
                Assert.IsType<DeSetVar>(main[1]);
                Assert.Same(end, main[2]);
            }
        }

        [Fact]
        public void PastedElements_CanBeScrolledTo()
        {
            using (DropTestHost host = new DropTestHost())
            {
                DiagramPanel panel = host.Panel;
                IList<DiagramElement> main = panel.DiagramPaths[0].Items;
                // Starts from three items: Start, SetVar, End.
                DropBefore(host, typeof(DeSetVar), main[1]);
                Press(panel, main[1], MouseButtons.Right);
                Click(panel, "kopieren");
                VScrollBar bar = panel.Controls.OfType<VScrollBar>().Single();
                // Three blocks fit in the window, so the scroll bar is hidden at first.
                Assert.False(bar.Visible);

                // "einfügen" after the last element before End, until the sheet is taller than the window.
                while (main.Count < 14)
                {
                    // The repaint lays out the last paste's position, so Press hits the element
                    // now in front of End.
                    panel.Refresh();
                    Press(panel, main[main.Count - 2], MouseButtons.Right);
                    Click(panel, "einfügen");
                }
                panel.Refresh();
                DiagramElement end = main[main.Count - 1];
                Assert.True(bar.Visible);
                // The bottom edge of End must lie inside the visible height plus the scroll range,
                // or it could never be scrolled into view.
                Assert.True(end.Location.Y + end.Size.Height <= panel.Height + bar.Maximum, "End lies below the scroll range");
            }
        }

        [Fact]
        public void LoadedUnsetDecisionAndUnsetDrive_PasteAsUnsetCopies()
        {
            using (DropTestHost host = new DropTestHost())
            {
                GraphicDesigner designer = ((GraphDesignerTabPage)host.Panel.Parent).TheDesigner;
                designer.HostDevice = board;
                designer.GetDevices = () => new List<SmartStepDeviceInfo> { board };
                IList<DiagramElement> main = host.Panel.DiagramPaths[0].Items;
                // The decision is dropped with no condition set, so it is not yet a valid
                // definition.
                DropBefore(host, typeof(DeDecisionS), main[1]);
                // Speichern and Öffnen, as the program does it, then a new Antrieb on End.
                designer.LoadProject(Save(designer));
                designer.ProjectLoadComplete();
                // The panel and its item list are read again after the load, so later steps work
                // on what the load produced.
                DiagramPanel panel = host.Panel;
                main = panel.DiagramPaths[0].Items;
                // The drive block also goes in without settings, this time just before End.
                DropBefore(host, typeof(DeDrive), main[main.Count - 1]);

                foreach (Type type in new[] { typeof(DeDecisionS), typeof(DeDrive) })
                {
                    Press(panel, main.First(el => el.GetType() == type), MouseButtons.Right);
                    Click(panel, "kopieren");
                    // Pasting on Start puts the copy at index 1, which the asserts then read.
                    Press(panel, main[0], MouseButtons.Right);
                    Click(panel, "einfügen");
                    panel.Refresh();
                    Assert.IsType(type, main[1]);
                    // The pasted copy keeps the unset state of the element it was copied from, so
                    // its definition check fails.
                    Assert.False(main[1].IsDefinitionOk());
                }
            }
        }

        [Fact]
        public void DraggingALoopWithContent_MovesItWholeAndNotIntoItself()
        {
            using (DropTestHost host = new DropTestHost())
            {
                DiagramPanel panel = host.Panel;
                IList<DiagramElement> main = panel.DiagramPaths[0].Items;
                // Drops lead to Start, loop, a, b, loop end, x, y, End. The loop drop adds both
                // the loop start and its end, and the later drops fill in the loop and the space
                // after it.
                DropBefore(host, typeof(DeLoopStart), main[1]);
                DropBefore(host, typeof(DeSetVar), main[2]);
                DropBefore(host, typeof(DeMathLogic), main[3]);
                DropBefore(host, typeof(DeWaitFor), main[5]);
                DropBefore(host, typeof(DeDebugOut), main[6]);
                DiagramElement[] before = main.ToArray();
                DiagramElement start = main[0], loop = main[1], a = main[2], b = main[3], loopEnd = main[4], x = main[5], y = main[6], end = main[7];

                Press(panel, loop, MouseButtons.Left);
                // Left click on the loop start selects it together with its loop end. The dragged
                // list holds only these two blocks, not the content between them.
                List<DiagramElement> dragged = main.Where(el => el.State == ElementState.SELECTED).ToList();
                Assert.Equal(new[] { loop, loopEnd }, dragged.ToArray());
                // The lower half of a lies inside the loop itself, so OnDragOver refuses the move.
                Assert.Equal(DragDropEffects.None, DragBelow(panel, dragged, a));
                Assert.Equal(DragDropEffects.Move, DragBelow(panel, dragged, x));
                // Dropping below x moves the loop's content a and b along with its two ends.
                Assert.Equal(new[] { start, x, loop, a, b, loopEnd, y, end }, main.ToArray());
                // The move is one undo step.
                UndoRedoManager.Undo();
                Assert.Equal(before, main.ToArray());

                // With the next element also selected (Ctrl+click), both land in their order.
                panel.Refresh();
                x.State = ElementState.SELECTED;
                DragBelow(panel, new List<DiagramElement> { loop, loopEnd, x }, y);
                // The three dragged blocks stay in their order below y, with the loop content
                // still between its ends.
                Assert.Equal(new[] { start, y, loop, a, b, loopEnd, x, end }, main.ToArray());

                // The Start block, selected and dragged, stays at the top.
                panel.Refresh();
                Press(panel, start, MouseButtons.Left);
                DragBelow(panel, main.Where(el => el.State == ElementState.SELECTED).ToList(), y);
                // Start stays first whatever else happened to that drag.
                Assert.Same(start, main[0]);

                // A Ctrl+click that takes the only selection away, then a mouse move: no drag.
                Press(panel, x, MouseButtons.Left);
                x.State = ElementState.NONE;
                MouseEventArgs move = new MouseEventArgs(MouseButtons.Left, 0, x.Location.X, x.Location.Y + x.Size.Height + 20, 0);
                // OnMouseMove is called directly with the button held 20 pixels below x. This step
                // only requires that the call returns.
                typeof(DiagramPanel).GetMethod("OnMouseMove", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(panel, new object[] { move });

                // In a decision's branch, which ends without an End block, the first element
                // dragged below the last.
                DropBefore(host, typeof(DeDecisionS), end);
                // The decision drop puts two blocks before End, so the decision sits third from
                // the end.
                DiagramPath branch = ((DeDecisionS)main[main.Count - 3]).DestinationPath;
                DropBefore(host, typeof(DeSetVar), branch.Items[0]);
                // Both drops go before index 0, so the branch reads DebugOut, then SetVar.
                DropBefore(host, typeof(DeDebugOut), branch.Items[0]);
                DiagramElement first = branch.Items[0], last = branch.Items[1];
                Press(panel, first, MouseButtons.Left);
                DragBelow(panel, new List<DiagramElement> { first }, last);
                // The branch ends up holding just these two, in swapped order, even though it has
                // no End block to drop before.
                Assert.Equal(new[] { last, first }, branch.Items.ToArray());
            }
        }
    }
}
