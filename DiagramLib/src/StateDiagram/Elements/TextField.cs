/*
 * Holds a movable note on the state diagram whose text is undoable, is saved under "text" beside
 * the base element's position, and is edited through a dialog. Its Size is recomputed from the
 * measured text on every Render, so hit tests use the size from the last drawing.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml;
using DejaVu;

namespace DiagramLib.StateDiagram.Elements
{
    /// <summary>
    /// A text note on the state diagram; it has no connection points and gives no code.
    /// </summary>
    public class TextField : DiagramElement
    {
        /// <summary>
        /// Starts non-empty, so a new note is not an empty 20 by 20 box.
        /// </summary>
        private UndoRedo<string> _text = new UndoRedo<string>("Text");

        public TextField(StateDiagramPanel parentPanel)
            : base(parentPanel)
        {
            // Only holds until the first Render replaces it with the measured size.
            Size = new Size(100, 30);
        }

        public string Text
        {
            get { return _text.Value; }
            set { _text.Value = value; }
        }

        protected override string GetIdentifier()
        {
            return "TextField";
        }

        protected override void WriteParametersToXml(XmlWriter writer)
        {
            writer.WriteElementString("text", Text);
        }

        public override void ReadFromXml(XmlNode node)
        {
            // A missing "text" element keeps the current text.
            base.ReadFromXml(node);
            XmlElement el = node["text"];
            if (el != null)
                Text = el.InnerText;
        }

        public override void ShowPropertyDialog(GraphDesignerTabPage tabPage)
        {
            DiagramLib.Dialoge.DialogEditText dlg = new DiagramLib.Dialoge.DialogEditText();
            dlg.SetText(Text);
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // Recording the change inside Start and Commit lets one undo revert it; Cancel
                // records nothing.
                using (UndoRedoManager.Start("SetParameter TextField"))
                {
                    Text = dlg.GetText();
                    UndoRedoManager.Commit();
                }
                ParentPanel.Invalidate();
            }
            dlg.Dispose();
        }

        public override void Render(Graphics g, bool showDetails)
        {
            Font font = new Font("Verdana", 8);
            // The size follows the text plus a 10 px margin on each side.
            SizeF s = g.MeasureString(Text, font);
            // Example: a measured 62.4 by 13.1 gives a size of 82 by 33.
            Size = new Size((int)s.Width + 20, (int)s.Height + 20);

            Pen pen;
            if (State == ElementState.SELECTED)
                pen = new Pen(Color.Red, 2);
            else
                pen = new Pen(Color.Gray);
            pen.DashStyle = DashStyle.Dash;

            g.FillRectangle(Brushes.White, Bounds);
            g.DrawRectangle(pen, Bounds);
            g.DrawString(Text, font, Brushes.Black, Location.X + 10, Location.Y + 10);
            font.Dispose();
            pen.Dispose();
        }
    }
}
