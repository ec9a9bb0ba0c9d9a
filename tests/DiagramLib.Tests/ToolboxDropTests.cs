using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using IP.Components;
using Xunit;

namespace DiagramLib.Tests
{
    /// <summary>
    /// A GraphicDesigner on a shown form, with its toolbox filled and a new project started, as
    /// the program sets it up; toolbox items are dragged onto the first sheet's DiagramPanel
    /// through the panel's own drag handlers.
    /// </summary>
    internal sealed class DropTestHost : IDisposable
    {
        private readonly Form _form = new Form();
        private readonly GraphicDesigner _designer = new GraphicDesigner();

        public DropTestHost()
        {
            _form.Size = new Size(800, 600);
            _designer.Dock = DockStyle.Fill;
            _form.Controls.Add(_designer);
            _designer.FillDiagramToolBox();
            _designer.CreateNewProject();
            _form.Show();
            Panel.Refresh();
            Application.DoEvents();
        }

        /// <summary>
        /// The selected sheet's panel; a loaded project brings new panels.
        /// </summary>
        public DiagramPanel Panel
        {
            get { return ((DiagramTabPage)_designer.GetSelectedTabPage()).GetDiagramPanel(); }
        }

        /// <summary>
        /// Takes the toolbox item for the element type from the designer's toolbox, drags it over
        /// the target element and drops it on the target's upper or lower half.
        /// </summary>
        public void Drop(Type elementType, DiagramElement target, bool upperHalf)
        {
            // DoDragDrop wraps the dragged HostItem into a DataObject in the same way.
            DataObject data = new DataObject(FindToolboxItem(elementType));

            int y = upperHalf ? target.Location.Y + 1 : target.Location.Y + target.Size.Height - 1;
            Point screen = Panel.PointToScreen(new Point(target.Location.X + target.Size.Width / 2, y));
            DragDropEffects effects = DragDropEffects.Copy | DragDropEffects.Move;
            CallProtected("OnDragOver", new DragEventArgs(data, 0, screen.X, screen.Y, effects, effects));
            CallProtected("OnDragDrop", new DragEventArgs(data, 0, screen.X, screen.Y, effects, effects));
        }

        /// <summary>
        /// The items of every category of the designer's toolbox.
        /// </summary>
        public IEnumerable<HostToolbox.HostItem> ToolboxItems()
        {
            HostToolbox toolbox = (HostToolbox)typeof(GraphicDesigner)
                .GetField("demoToolbox2", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_designer);
            foreach (Toolbox.Tab tab in toolbox.Categories)
            {
                foreach (Toolbox.Item item in tab.Items)
                {
                    if (item is HostToolbox.HostItem)
                        yield return (HostToolbox.HostItem)item;
                }
            }
        }

        private HostToolbox.HostItem FindToolboxItem(Type elementType)
        {
            foreach (HostToolbox.HostItem hostItem in ToolboxItems())
            {
                if (hostItem.ToolboxItem.TypeName == elementType.FullName)
                    return hostItem;
            }
            throw new InvalidOperationException(elementType.FullName + " is not in the toolbox");
        }

        private void CallProtected(string method, DragEventArgs e)
        {
            typeof(DiagramPanel).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Panel, new object[] { e });
        }

        public void Dispose()
        {
            _form.Dispose();
        }
    }

    [Collection("UndoRedoManager")]
    public class ToolboxDropTests
    {
        [Fact]
        public void DroppedToolboxItem_IsInsertedBeforeTheElementHit()
        {
            using (DropTestHost host = new DropTestHost())
            {
                DiagramPath main = host.Panel.DiagramPaths[0];
                DiagramElement end = main.Items[1];

                host.Drop(typeof(DeSetVar), end, true);

                Assert.Equal(3, main.Items.Count);
                Assert.IsType<DeStart>(main.Items[0]);
                Assert.IsType<DeSetVar>(main.Items[1]);
                Assert.Same(end, main.Items[2]);
            }
        }

        /// <summary>
        /// The toolbox icons and the sheet's logo come from the designer's resources; drawing a
        /// missing image throws.
        /// </summary>
        [Fact]
        public void Designer_ShowsItsToolboxIconsAndDrawsTheSheetFromItsResources()
        {
            using (DropTestHost host = new DropTestHost())
            {
                Assert.Equal(17, host.ToolboxItems().Count());
                Assert.All(host.ToolboxItems(), item => Assert.NotNull(item.ToolboxItem.Bitmap));
                using (Bitmap bmp = new Bitmap(host.Panel.Width, host.Panel.Height))
                {
                    host.Panel.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
                }
            }
        }
    }
}
