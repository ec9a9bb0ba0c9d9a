/*
 * Starts a flow diagram. Its Text becomes a label in the generated code and the caption of a grey
 * start/end shape that widens to fit it.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Xml;

namespace DiagramLib
{
    public class DeStart: DiagramElement 
    {
        private ElementState _state;
        private string _text;

        public DeStart()
        {
            Size = new Size(80, 30);
        }

        public new ElementState State
        {
            get { return _state; }
            set { _state = ElementState.NONE; }
        }

        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }
        
        /// <summary>
        /// The label passes through the code generator's CorrectLabelName and fills the
        /// 12-character label column. No instruction follows it, only a Start comment.
        /// </summary>
        public override string[] WriteCode(CodeGenerator cg)
        {
            string label = cg.CorrectLabelName(Text);
            string[] pdmasm = new string[1];
            pdmasm[0] = string.Format("{0,-12} {1}\t\t// Start", label, "");
            return pdmasm;
        }

        /// <summary>
        /// A non-empty Text and a non-null g set the width to the text width plus 20, so 60 pixels
        /// of text give 80. Otherwise the last size stays, which is 80x30 at first. The font is
        /// disposed on the null-g path too, and pos is the top centre as in the other elements.
        /// </summary>
        public override void Render(Graphics g, Point pos)
        {
            Font font = new Font("Verdana",8);
            if ((Text != null) && (Text != "") && (g != null))
            {
                Size size = new Size((int)g.MeasureString(Text,font).Width+20,this.Size.Height);
                this.Size = size;
            }

            int centerX = pos.X;
            pos.X = pos.X - Size.Width / 2;
            int centerY = pos.Y + Size.Height / 2;
            Location = pos;

            if (g == null)
            {
                font.Dispose();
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
            Point textPos = new Point();
            SizeF strSize = g.MeasureString(Text, font);
            textPos.X = centerX - (int)strSize.Width / 2;
            textPos.Y = centerY - (int)strSize.Height / 2;
            g.DrawString(Text, font, Brushes.Black, textPos);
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
        /// No point counts as the upper area, the opposite of DeEnd.
        /// </summary>
        public override bool IsUpperArea(Point position)
        {
            return false;
        }

        /// <summary>
        /// Only the type is written.
        /// </summary>
        public override void SaveToXml(XmlWriter writer)
        {
            writer.WriteStartElement("element");
            writer.WriteElementString("type", "start");
            writer.WriteEndElement();
        }

    }
}
