/*
 * Marks the end of a flow diagram. It emits one return or exit line, draws a fixed grey start/end
 * shape captioned End, and saves only its type because it has no settings.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Xml;

namespace DiagramLib
{
    public class DeEnd : DiagramElement
    {
        private ElementState _state;

        public DeEnd()
        {
            Size = new Size(80, 30);
        }

        public new ElementState State
        {
            get { return _state; }
            set { _state = ElementState.NONE; }
        }

        /// <summary>
        /// Emits one line with an empty 12-character label column. A macro tab page gets RETURN and
        /// any other page gets EXIT, each followed by an End comment.
        /// </summary>
        public override string[] WriteCode(CodeGenerator cg)
        {
            if (cg.CurrentTabPage.IsMacroTabPage)
            {
                return new string[] { string.Format("{0,-12} {1}\t\t// End", "", "RETURN") };
            }
            else
            {
                return new string[] { string.Format("{0,-12} {1}\t\t// End", "", "EXIT") };
            }
        }

        /// <summary>
        /// pos is the top centre of the shape. With pos (200, 50) and the 80x30 size, Location
        /// becomes (160, 50) and the caption centres on (200, 65). A null g only updates Location,
        /// so a layout pass can place the element without drawing it.
        /// </summary>
        public override void Render(Graphics g, Point pos)
        {
            int centerX = pos.X;
            pos.X = pos.X - Size.Width / 2;
            int centerY = pos.Y + Size.Height / 2;
            Location = pos;

            if (g == null)
            {
                return;
            }
            GraphicsPath path = GraphRenderer.CreateStartEndShape(Size, Location);
            Brush brush = new SolidBrush(Color.LightGray);
            g.FillPath(brush, path);
            Pen pen;
            if (State == ElementState.SELECTED)
                pen = new Pen(Brushes.Red, 2);
            else
                pen = new Pen(Color.Gray);
            g.DrawPath(pen, path);
            Font font = new Font("Verdana",8);
            Point textPos = new Point();
            SizeF strSize = g.MeasureString("End", font);
            textPos.X = centerX - (int)strSize.Width/2;
            textPos.Y = centerY - (int)strSize.Height/2;
            g.DrawString("End", font, Brushes.Black,textPos);
            font.Dispose();
            pen.Dispose();
            brush.Dispose();
            path.Dispose();

            base.Render(g, pos);
        }
        public override object GetElement(Point position)
        {
            return base.GetElement(position);
        }


        /// <summary>
        /// Any point counts as the upper area, unlike the half-height test in the base class.
        /// </summary>
        public override bool IsUpperArea(Point position)
        {
            return true;
        }

        public override void SaveToXml(XmlWriter writer)
        {
            writer.WriteStartElement("element");
            writer.WriteElementString("type", "end");
            writer.WriteEndElement();
        }
    }
}
