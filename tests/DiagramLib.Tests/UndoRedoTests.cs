/*
 * Drops elements from the toolbox onto a fresh sheet through DropTestHost and changes them through
 * their property dialogs. It then checks that one Undo of the static UndoRedoManager restores the
 * earlier state and one Redo brings the change back, with the same objects. AnswerDialog from
 * DesignerHelpers is given the edits for a dialog type and a result, and each test expects the
 * following ShowDialog to return that result, so no user is needed. The collection attribute keeps
 * these tests from running alongside the other tests that use the same static manager.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DejaVu;
using DiagramLib.Dialoge;
using Xunit;
using static DiagramLib.Tests.DesignerHelpers;

namespace DiagramLib.Tests
{
    [Collection("UndoRedoManager")]
    public class UndoRedoTests
    {
        [Fact]
        public void DroppedDecision_IsUndoneAndRedoneAsOneStep()
        {
            using (DropTestHost host = new DropTestHost())
            {
                // A new sheet's main path holds DeStart and then DeEnd; dropping on the upper half
                // of item 1 inserts the new element before the end.
                DiagramPath main = host.Panel.DiagramPaths[0];

                host.Drop(typeof(DeDecisionS), main.Items[1], true);
                DeDecisionS decision = Assert.IsType<DeDecisionS>(main.Items[1]);

                // One Undo must remove the decision, its end element and the extra path it
                // created, leaving the two-item main path as the only path.
                UndoRedoManager.Undo();
                Assert.Equal(2, main.Items.Count);
                Assert.IsType<DeStart>(main.Items[0]);
                Assert.IsType<DeEnd>(main.Items[1]);
                Assert.Equal(1, host.Panel.DiagramPaths.Count);

                UndoRedoManager.Redo();
                // Redo brings back the same objects, not new ones: start, decision, its
                // DecisionEnd and end, with the decision's destination path again second.
                Assert.Equal(4, main.Items.Count);
                Assert.Same(decision, main.Items[1]);
                Assert.Same(decision.DecisionEnd, main.Items[2]);
                Assert.Equal(2, host.Panel.DiagramPaths.Count);
                Assert.Same(decision.DestinationPath, host.Panel.DiagramPaths[1]);
            }
        }

        [Fact]
        public void LcdElementSettings_AreUndoneAndRedoneAsOneStep()
        {
            using (DropTestHost host = new DropTestHost())
            {
                DiagramPath main = host.Panel.DiagramPaths[0];
                host.Drop(typeof(DeLcdOut), main.Items[1], true);
                DeLcdOut lcd = Assert.IsType<DeLcdOut>(main.Items[1]);

                // Five settings are given and confirmed with OK; the text given as Comment is read
                // back later as Description.
                AnswerDialog<DialogLcdOut>(dialog =>
                {
                    dialog.Comment = "Wert";
                    dialog.FieldWidth = 5;
                    dialog.Base = enBase.BaseHex;
                    dialog.PositionX = 3;
                    dialog.EnablePosition = true;
                }, DialogResult.OK);
                // The panel's parent tab page is the owner, and ShowDialog must return the OK
                // given above.
                Assert.Equal(DialogResult.OK, lcd.ShowDialog((GraphDesignerTabPage)host.Panel.Parent));

                // A single Undo resets all five settings at once to the dropped element's
                // defaults, and the element itself stays at index 1.
                UndoRedoManager.Undo();
                Assert.Same(lcd, main.Items[1]);
                Assert.Equal("", lcd.Description);
                Assert.Equal(0, lcd.FieldWidth);
                Assert.Equal(enBase.BaseDecimal, lcd.Base);
                Assert.Equal(0, lcd.PositionX);
                Assert.False(lcd.EnablePosition);

                UndoRedoManager.Redo();
                Assert.Equal("Wert", lcd.Description);
                Assert.Equal(5, lcd.FieldWidth);
                Assert.Equal(enBase.BaseHex, lcd.Base);
                Assert.Equal(3, lcd.PositionX);
                Assert.True(lcd.EnablePosition);
            }
        }

        [Fact]
        public void WaitForDeviceChange_IsUndoneAndRedoneWithTheCondition()
        {
            using (DropTestHost host = new DropTestHost())
            {
                // The host board at address 1 and a second device at address 2; GetDevices offers
                // both to the dialog.
                SmartStepDeviceInfo board = new SmartStepDeviceInfo { Name = "SmartStep", Address = 1 };
                SmartStepDeviceInfo remote = new SmartStepDeviceInfo { Name = "Achse2", Address = 2 };
                GraphicDesigner designer = ((GraphDesignerTabPage)host.Panel.Parent).TheDesigner;
                designer.HostDevice = board;
                designer.GetDevices = () => new System.Collections.Generic.List<SmartStepDeviceInfo> { board, remote };
                DiagramPath main = host.Panel.DiagramPaths[0];
                host.Drop(typeof(DeWaitFor), main.Items[1], true);
                DeWaitFor waitFor = Assert.IsType<DeWaitFor>(main.Items[1]);
                GraphDesignerTabPage page = (GraphDesignerTabPage)host.Panel.Parent;

                // The first round sets a drive-ready condition on the host board. The second round
                // only switches to the remote device, so Undo must return to the first round's
                // device.
                AnswerDialog<DialogWaitForProperties>(dialog =>
                {
                    dialog.Expression.Source = new StateOperand { State = enSystemAndDriveState.DRIVE_READY, SymbolName = "Antrieb bereit" };
                    dialog.SelectedDevice = board;
                }, DialogResult.OK);
                Assert.Equal(DialogResult.OK, waitFor.ShowDialog(page));
                AnswerDialog<DialogWaitForProperties>(dialog => dialog.SelectedDevice = remote, DialogResult.OK);
                Assert.Equal(DialogResult.OK, waitFor.ShowDialog(page));

                // Undo reverts only the second round: the device is the host board again, and the
                // compiled program contains no GETBSY.
                UndoRedoManager.Undo();
                Assert.Same(board, waitFor.SelectedDevice);
                Assert.DoesNotContain("GETBSY", Compile(designer));

                UndoRedoManager.Redo();
                Assert.Same(remote, waitFor.SelectedDevice);
                // After Redo the wait targets the remote device again, and the compiled GETBSY
                // line names its address 2.
                Assert.Contains(" GETBSY R0,2, 1\n", Compile(designer));
            }
        }

        [Fact]
        public void CancelledLoopDialog_LeavesTheConditionAsItWas()
        {
            using (DropTestHost host = new DropTestHost())
            {
                DiagramPath main = host.Panel.DiagramPaths[0];
                host.Drop(typeof(DeLoopStart), main.Items[1], true);
                DeLoopStart loop = Assert.IsType<DeLoopStart>(main.Items[1]);
                // The constant 5 is set before the dialog opens; it is the value that Cancel must
                // leave in place.
                loop.Expression.Operand2 = new ConstantOperand { Value = 5 };

                // While the dialog is open: the operand is edited as the decision control does
                // when a number is typed, then the dialog is cancelled.
                AnswerDialog<DialogLoopProperties>(dialog => ((ConstantOperand)dialog.Expression.Operand2).Value = 77, DialogResult.Cancel);

                Assert.Equal(DialogResult.Cancel, loop.ShowDialog((GraphDesignerTabPage)host.Panel.Parent));
                // The dialog changed its expression's operand to 77, yet the loop still reads 5,
                // so the dialog worked on a copy that Cancel did not write back.
                Assert.Equal(5u, ((ConstantOperand)loop.Expression.Operand2).Value);
            }
        }
    }
}
