using DejaVu;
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
