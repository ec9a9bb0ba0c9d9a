/*
 * Starts the real main window and waits, pumping messages, until its status text leaves the
 * not-connected state or the wait runs out. It then checks that the designer shows only the Main
 * sheet and that its host device is the connected board and the only device.
 */
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using SmartStepApp;
using Xunit;

namespace DiagramLib.Tests
{
    [Collection("UndoRedoManager")]
    public class ProgramStartTests
    {
        [Fact]
        public void MainWindowComesUpWithDesignerMainSheetAndConnectedBoard()
        {
            using (MainForm form = new MainForm())
            {
                form.Show();
                ToolStripItem status = form.Controls.OfType<StatusStrip>().Single().Items[0];
                // Waits at most 100 × 20 ms, about 2 seconds. DoEvents lets the form handle its
                // pending messages and update the status text.
                for (int i = 0; i < 100 && status.Text == "Nicht verbunden"; i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(20);
                }
                GraphicDesigner designer = form.Controls.OfType<GraphicDesigner>().Single();

                Assert.Equal(new[] { "Main" }, designer.GetTabPageNames());
                Assert.NotNull(designer.HostDevice);
                Assert.Equal("Verbunden: " + designer.HostDevice.Name, status.Text);
                Assert.Same(designer.HostDevice, designer.GetDevices().Single());
                form.Close();
            }
        }
    }
}
