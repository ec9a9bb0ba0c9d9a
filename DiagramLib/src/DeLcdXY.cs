using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Xml;
using DejaVu;
using DiagramLib.Dialoge;

namespace DiagramLib
{
    /// <summary>
    /// The class contains the physical DiagramElement "LCD XY - set cursor position". It provides all needed methods for full implementation
    /// of the diagram element. It will be added system wide in the user interface by using the diagram element ToolStrip.
    /// </summary>
    public class DeLcdXY : DiagramElement
    {
        /// <summary>
        /// Parent panel, used for repainting after a dialog edit.
        /// </summary>
        private DiagramPanel _panel;
        // Position for the LCD cursor
        private UndoRedo<int> _positionX = new UndoRedo<int>();
        // Position for the LCD cursor
        private UndoRedo<int> _positionY = new UndoRedo<int>();
        private UndoRedo<string> _description = new UndoRedo<string>("");
        private string tempLabel = "";

        /// <summary>
        /// Constructor will set minimum size for the graph element and set link to parent diagram panel control.
        /// </summary>
        /// <param name="dpanel">DiagramPanel to use with this instance of the lcdxy object.</param>
        public DeLcdXY(DiagramPanel dpanel)
        {
            // Fixed box size shared by Render and GetSize.
            Size = new System.Drawing.Size(140, 40);
            Panel = dpanel;
        }

        // Properties of the LCD-XY.
        #region "Properties"
        /// <summary>
        /// Property get or set Panel
        /// </summary>
        public DiagramPanel Panel
        {
            get { return _panel; }
            set { _panel = value; }
        }

        /// <summary>
        /// Property get or set Description
        /// </summary>
        public string Description
        {
            get { return _description.Value; }
            set { _description.Value = value; }
        }

        /// <summary>
        /// Property get or set PositionX
        /// </summary>
        public int PositionX
        {
            get { return _positionX.Value; }
            set { _positionX.Value = value; }
        }

        /// <summary>
        /// Property get or set PositionY
        /// </summary>
        public int PositionY
        {
            get { return _positionY.Value; }
            set { _positionY.Value = value; }
        }
        #endregion "Properties"

        /// <summary>
        /// Method check if all required parameters are available.
        /// </summary>
        /// <returns>True if configuration is ok.</returns>
        public override bool IsDefinitionOk()
        {
            // Both coordinates always hold a value, so the element is always valid.
            return true;
        }

        /// <summary>
        /// Method will clone the lcdxy object. It will return a new instance of type DeLcdXY.
        /// </summary>
        /// <returns>new instance of DeLcdXY</returns>
        public override Object Clone()
        {
            DeLcdXY de = new DeLcdXY(Panel);
            de.Description = Description;
            de.PositionX = PositionX;
            de.PositionY = PositionY;
            return de;
        }

        /// <summary>
        /// Opens dialoge "LCD XY" to set corresponding parameters.
        /// </summary>
        /// <returns>Result of selected dialoge button.</returns>
        public override System.Windows.Forms.DialogResult ShowDialog(GraphDesignerTabPage tabPage)
        {
            DialogLcdXY ds = new DialogLcdXY(tabPage);

            ds.Comment = Description;
            ds.PositionX = PositionX;
            ds.PositionY = PositionY;
            if (ds.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The assignments are grouped into one transaction so they are applied as a single
                // step.
                using (UndoRedoManager.Start("SetParameter DeLcdXY"))
                {
                    Description = ds.Comment;
                    PositionX = ds.PositionX;
                    PositionY = ds.PositionY;
                    UndoRedoManager.Commit();
                }
                ds.Dispose();
                if (Panel != null)
                    Panel.Invalidate();

                return System.Windows.Forms.DialogResult.OK;
            }
            else
            {
                ds.Dispose();
                return System.Windows.Forms.DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Method create a string array with all generated codelines.
        /// It will be used through the process of code generation.
        /// </summary>
        /// <param name="cg">The code generator in use.</param>
        /// <returns>string array with all generated lines of code</returns>
        public override String[] WriteCode(CodeGenerator cg)
        {
            // Emits the same cursor sequence that DeLcdOut uses when EnablePosition is set: X into
            // R0, Y into R1, then LCDXY.
            List<String> AssemblerLines = new List<String>();

            // The coordinates are emitted as MOVI.B immediates.
            AssemblerLines.Add(String.Format("{0,-12} {1,-8} {2}, {3}", "", "MOVI.B", "R0", PositionX.ToString()));
            AssemblerLines.Add(String.Format("{0,-12} {1,-8} {2}, {3}", "", "MOVI.B", "R1", PositionY.ToString()));
            AssemblerLines.Add(String.Format("{0,-12} {1,-8} {2}, {3}", "", "LCDXY", "R0", "R1"));

            return AssemblerLines.ToArray();
        }

        /// <summary>
        /// This is the renderer for the LCD-XY diagram element.
        /// </summary>
        /// <param name="g">The graphics to use for drawing.</param>
        /// <param name="pos">Position this element will be displayed.</param>
        public override void Render(System.Drawing.Graphics g, System.Drawing.Point pos)
        {
            // pos is the top centre; for width 140 and pos.X 300, the left edge is 230.
            int centerX = pos.X;
            pos.X = pos.X - Size.Width / 2;
            int centerY = pos.Y + Size.Height / 2;
            Location = pos;
            // Draw nothing if there is no valid graphics.
            if (g == null) return;
            System.Drawing.Drawing2D.GraphicsPath path = GraphRenderer.CreateInOut(Size, Location);
            Brush mybrush = new SolidBrush(Color.LightGray);
            Pen mypen;
            if (State == ElementState.SELECTED)
                mypen = new Pen(Brushes.Red, 2);
            else
                mypen = new Pen(Color.Gray);

            SolidBrush stringBrush = new SolidBrush(Color.Black);
            Color labelBackColor = System.Drawing.Color.Violet;
            Color labelTextColor = System.Drawing.Color.Black;

            g.FillPath(mybrush, path);
            g.DrawPath(mypen, path);

            Font font = new Font("Verdana", 8);
            Point position = new Point();
            string data = "LCD XY";
            SizeF stringSize = g.MeasureString(data, font);
            position.X = centerX - (int)stringSize.Width / 2;
            // The single title is centred both horizontally and vertically.
            position.Y = centerY - (int)stringSize.Height / 2;
            g.DrawString(data, font, stringBrush, position);

            if (Description != "")
            {
                GraphRenderer.DrawCommentLabel(g, Description, font, Location, Size, labelBackColor, labelTextColor);
            }
            font.Dispose();
            stringBrush.Dispose();
            mypen.Dispose();
            mybrush.Dispose();
            path.Dispose();
            base.Render(g, pos);
        }

        public override object GetElement(Point position)
        {
            return base.GetElement(position);
        }

        public override void SaveToXml(XmlWriter writer)
        {
            writer.WriteStartElement("element");
            writer.WriteElementString("type", "lcdxy");
            writer.WriteElementString("description", Description);
            writer.WriteElementString("positionx", PositionX.ToString());
            writer.WriteElementString("positiony", PositionY.ToString());
            writer.WriteEndElement();
        }

        /// <summary>
        /// A missing element keeps the current value, and non-numeric text makes Int32.Parse throw.
        /// </summary>
        public override void LoadFromXml(XmlNode node)
        {
            if (node != null)
            {
                //Read description
                XmlElement dnode = node["description"];
                if (dnode != null)
                {
                    Description = dnode.InnerText;
                }
                dnode = node["positionx"];
                if (dnode != null)
                {
                    PositionX = Int32.Parse(dnode.InnerText);
                }
                dnode = node["positiony"];
                if (dnode != null)
                {
                    PositionY = Int32.Parse(dnode.InnerText);
                }
            }
        }

        /// <summary>
        /// Widths in px for a 140-wide box. All gives 140, or 250 with a description. Left gives
        /// 70. Right gives 70, or 180 with a description.
        /// </summary>
        public override Size GetSize(Graphics g, enPathWidthSide side)
        {
            int textWidth = 110;
            int width = Size.Width;

            switch (side)
            {
                case enPathWidthSide.All:
                    if (Description != "")
                        width = width + textWidth;
                    break;
                case enPathWidthSide.Left:
                    width = width / 2;
                    break;
                case enPathWidthSide.Right:
                    if (Description != "")
                        width = (width / 2) + textWidth;
                    else
                        width = width / 2;
                    break;
            }
            return new Size(width, Size.Height);
        }
    }
}
