using System;
using System.Linq;
using System.Windows.Forms;
using DejaVu;
using DiagramLib.Dialoge;
using Xunit;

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
                DiagramPath main = host.Panel.DiagramPaths[0];

                host.Drop(typeof(DeDecisionS), main.Items[1], true);
                DeDecisionS decision = Assert.IsType<DeDecisionS>(main.Items[1]);

                UndoRedoManager.Undo();
                Assert.Equal(2, main.Items.Count);
                Assert.IsType<DeStart>(main.Items[0]);
                Assert.IsType<DeEnd>(main.Items[1]);
                Assert.Equal(1, host.Panel.DiagramPaths.Count);

                UndoRedoManager.Redo();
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

                // As DeLcdOut.ShowDialog takes the dialog's values on OK.
                using (UndoRedoManager.Start("SetParameter DeLcdOut"))
                {
                    lcd.Description = "Wert";
                    lcd.FieldWidth = 5;
                    lcd.Base = enBase.BaseHex;
                    lcd.PositionX = 3;
                    lcd.EnablePosition = true;
                    UndoRedoManager.Commit();
                }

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
        public void CancelledLoopDialog_LeavesTheConditionAsItWas()
        {
            using (DropTestHost host = new DropTestHost())
            {
                DiagramPath main = host.Panel.DiagramPaths[0];
                host.Drop(typeof(DeLoopStart), main.Items[1], true);
                DeLoopStart loop = Assert.IsType<DeLoopStart>(main.Items[1]);
                loop.Expression.Operand2 = new ConstantOperand { Value = 5 };

                // While the dialog is open: the operand is edited as the decision control does
                // when a number is typed, then the dialog is cancelled.
                EventHandler edit = null;
                edit = (s, e) =>
                {
                    DialogLoopProperties dialog = Application.OpenForms.OfType<DialogLoopProperties>().FirstOrDefault();
                    if (dialog == null)
                        return;
                    Application.Idle -= edit;
                    ((ConstantOperand)dialog.Expression.Operand2).Value = 77;
                    dialog.DialogResult = DialogResult.Cancel;
                };
                Application.Idle += edit;

                Assert.Equal(DialogResult.Cancel, loop.ShowDialog((GraphDesignerTabPage)host.Panel.Parent));
                Assert.Equal(5u, ((ConstantOperand)loop.Expression.Operand2).Value);
            }
        }

        [Fact]
        public void CommandDisposedWithoutCommit_IsRolledBack()
        {
            using (DropTestHost host = new DropTestHost())
            {
                DiagramPath main = host.Panel.DiagramPaths[0];

                using (UndoRedoManager.Start("Insert New element"))
                {
                    main.Insert(1, new DeSetVar(host.Panel));
                    host.Panel.DiagramPaths.Add(new DiagramPath(host.Panel, false));
                }

                Assert.Equal(2, main.Items.Count);
                Assert.IsType<DeEnd>(main.Items[1]);
                Assert.Equal(1, host.Panel.DiagramPaths.Count);
            }
        }
    }
}
