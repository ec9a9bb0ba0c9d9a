/*
 * A movable text box for a DiagramPanel. It resizes itself to its text on every render and moves
 * by left-button drag through the mouse overrides. It edits its text in a modal dialog opened by
 * double-click or EditProperties, and saves and loads its position and text as a "textbox" XML
 * element. Mouse down stores the drag flag and start point, move shifts Location by the mouse
 * delta, and up clears the flag.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml;

namespace DiagramLib.AdditionalControls
{
    public class PanelTextBox : AddControlBase
    {
        private Point ptStartDrag;
        private DiagramPanel _parent;
        public PanelTextBox()
        {
 
        }

        public DiagramPanel Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        private string _text;
        public String Text
        {
            get { return _text; }
            set { _text = value; }
        }

        private bool mouseDown = false;
        /// <summary>
        /// Size is recomputed here from the measured text plus 20 pixels, so GetElement hit-tests
        /// against the 80×20 default until the first render. Example: text measuring 57.3 by 13.1
        /// gives a Size of 78 by 34. The text is drawn 10 pixels in from the left edge and centred
        /// vertically.
        /// </summary>
        public void Render(Graphics graphics)
        {
            Font font = new Font("Verdana", 8);
            SizeF size = graphics.MeasureString(Text, font);

            Size = new System.Drawing.Size((int)Math.Ceiling(size.Width) + 20, (int)Math.Ceiling(size.Height) + 20);

            Rectangle rect = new Rectangle(Location.X, Location.Y, Size.Width, Size.Height);
            Brush brush = new SolidBrush(Color.White);
            graphics.FillRectangle(brush, rect);
            graphics.DrawRectangle(Pens.CornflowerBlue, rect);

            rect.X += 10;

            StringFormat format = new StringFormat();
            format.LineAlignment = StringAlignment.Center;

            graphics.DrawString(Text, font, Brushes.Black, rect, format);
            format.Dispose();
            brush.Dispose();
            font.Dispose();
         }

        internal void WriteToXml(XmlWriter writer)
        {
            writer.WriteStartElement("textbox");
            writer.WriteElementString("pos_x", Location.X.ToString());
            writer.WriteElementString("pos_y", Location.Y.ToString());
            writer.WriteElementString("text", Text);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Reads the elements that WriteToXml writes. A missing pos_x or pos_y becomes 0 and a
        /// missing text leaves Text unchanged. A non-numeric position makes int.Parse throw.
        /// </summary>
        public void ReadFromXmlNode(XmlNode node) { 
            int x=0, y=0;

            XmlElement item = node["pos_x"];
            if(item!=null)
            {
                x = int.Parse(item.InnerText);
            }

            item = node["pos_y"];
            if(item!=null)
            {
                y = int.Parse(item.InnerText);
            }

            item = node["text"];
            if(item!=null)
            {
                Text = item.InnerText;
            }

            Location = new Point(x, y);
        }

        public override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                mouseDown = true;
                ptStartDrag = e.Location;
            }
            else if (e.Button == MouseButtons.Right)
            {

            }

        }

        public override void OnMouseUp(MouseEventArgs e)
        {
            mouseDown = false;
        }

        /// <summary>
        /// Moves by the delta since the last event and then resets the start point, so the steps
        /// add up: a move from (100,50) to (110,55) shifts Location by (10,5).
        /// </summary>
        public override void OnMouseMove(MouseEventArgs e)
        {
            if (mouseDown)
            {

                int mvDiffX = e.Location.X - ptStartDrag.X;
                int mvDiffY = e.Location.Y - ptStartDrag.Y;
                Location = new System.Drawing.Point(Location.X + mvDiffX, Location.Y + mvDiffY);
                ptStartDrag = e.Location;
            }
        }

        public override void EditProperties(object sender)
        {
            showPropertyDialog(sender);

        }
        /// <summary>
        /// Text changes and the sender repaints only when the dialog returns OK.
        /// </summary>
        private void showPropertyDialog(object sender)
        {
            Dialoge.DialogEditText dlg = new DiagramLib.Dialoge.DialogEditText();
            dlg.SetText(Text);

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                Text = dlg.GetText();
                (sender as DiagramPanel).Invalidate();
            }
            dlg.Dispose();
        }

        /// <summary>
        /// Clears the drag flag before the modal dialog opens, so a drag begun by the
        /// double-click's first press ends here.
        /// </summary>
        public override void OnDoubleClick(object sender, EventArgs e)
        {
            mouseDown = false;
            showPropertyDialog(sender);

        }
    }
}
