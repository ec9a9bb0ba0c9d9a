namespace DiagramLib
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Xml;

    using DejaVu;

    /// <summary>
    /// Diagram element that emits an LCDCLR instruction to clear the display.
    /// </summary>
    public class DeLcdClear : DiagramElement
    {
        #region Private Fields

        private DiagramPanel _panel;

        /// <summary>
        /// comment, don't work with this instance member, use 'Description'-Property!
        /// </summary>
        private UndoRedo<string> _description = new UndoRedo<string>("");

        #endregion Private Fields

        #region Public Constructors

        public DeLcdClear(DiagramPanel dpanel)
        {
            this.Size = new Size(140, 40);
            this.Panel = dpanel;
        }

        #endregion Public Constructors

        #region Public Properties

        public DiagramPanel Panel
        {
            get { return this._panel; }
            set { this._panel = value; }
        }

        public string Description
        {
            get { return this._description.Value; }
            set { this._description.Value = value; }
        }

        #endregion Public Properties

        #region Public Methods and Operators

        public override bool IsDefinitionOk()
        {
            return true;
        }

        public override object Clone()
        {
            DeLcdClear deClone = new DeLcdClear(this.Panel);
            deClone.Description = this.Description;
            return deClone;
        }

        /// <summary>
        /// WriteCode instructions for this element.
        /// </summary>
        /// <param name="cg">Code Generator</param>
        /// <returns>Returns the code instructions as string array</returns>
        public override string[] WriteCode(CodeGenerator cg)
        {
            List<string> cl = new List<string>();

            // The empty first field pads the label column so the mnemonic lines up with the other
            // elements' instructions.
            cl.Add(string.Format("{0,-12} {1}", "", "LCDCLR"));

            return cl.ToArray();
        }

        /// <summary>
        /// Render this LCD CLEAR element to the given graphics.
        /// </summary>
        /// <param name="g"></param>
        /// <param name="pos"></param>
        public override void Render(Graphics g, Point pos)
        {
            int colCenter = pos.X;
            // pos arrives as the top centre; it is moved to the left edge so Location is the
            // top-left corner.
            pos.X = pos.X - Size.Width / 2;
            int rowCenter = pos.Y + Size.Height / 2;

            this.Location = pos;
            if (g != null)
            {
                var path = GraphRenderer.CreateInOut(Size, Location);

                // draw box with brushes to fill the box
                Brush fillBrush = new SolidBrush(Color.LightGray);
                Pen borderPen;
                if (this.State == ElementState.SELECTED)
                    borderPen = new Pen(Brushes.Red, 2);
                else
                    borderPen = new Pen(Color.Gray);

                SolidBrush textBrush = new SolidBrush(Color.Black);

                Color commentBackColor = Color.Violet;
                Color cText = Color.Black;

                g.FillPath(fillBrush, path);
                g.DrawPath(borderPen, path);

                // write the text in the middle of the box
                Font font = new Font("Verdana", 8.0f);
                Point pText = new Point();
                string text = "LCD Clear";
                SizeF size = g.MeasureString(text, font);

                pText.X = colCenter - (int)size.Width / 2;
                pText.Y = rowCenter - (int)size.Height / 2;
                g.DrawString(text, font, textBrush, pText);

                // The comment label is drawn only for a non-empty description, matching the extra
                // width added in GetSize.
                if (this.Description != "")
                {
                    GraphRenderer.DrawCommentLabel(g, this.Description, font, this.Location, this.Size, commentBackColor, cText);
                }
                font.Dispose();
                textBrush.Dispose();
                borderPen.Dispose();
                fillBrush.Dispose();
                path.Dispose();

                base.Render(g, pos);
            }
        }

        /// <summary>
        /// Check if the given position fits to an element in this design.
        /// Return this object if found.
        /// </summary>
        /// <param name="position">Position to check for.</param>
        /// <returns></returns>
        public override object GetElement(Point position)
        {
            return base.GetElement(position);
        }

        /// <summary>
        /// Save this instance to the given XML writer.
        /// </summary>
        /// <param name="writer"></param>
        public override void SaveToXml(XmlWriter writer)
        {
            writer.WriteStartElement("element");

            writer.WriteElementString("type", "lcdclear");
            writer.WriteElementString("description", this.Description);

            writer.WriteEndElement();
        }

        /// <summary>
        /// Load instance from given XML node.
        /// </summary>
        /// <param name="node"></param>
        public override void LoadFromXml(XmlNode node)
        {
            // A null node leaves the description unchanged.
            if (node != null)
            {
                XmlElement e = node["description"];
                if (e != null)
                {
                    this.Description = e.InnerText;
                }
            }
        }

        /// <summary>
        /// Get the drawn size for this LCD CLEAR symbol.
        /// </summary>
        /// <returns>The Size.</returns>
        public override Size GetSize(Graphics g, enPathWidthSide side)
        {
            // Example with the 140 wide symbol: All gives 250 with a comment or 140 without, Left
            // gives 70, Right gives 180 with a comment or 70 without.
            const int commentWidth = 110;
            int width = this.Size.Width;
            switch (side)
            {
                case enPathWidthSide.All:
                    // symbol size and comment
                    if (this.Description != "") width += commentWidth;
                    break;
                case enPathWidthSide.Left:
                    // left side is half symbol
                    width = width / 2;
                    break;
                case enPathWidthSide.Right:
                    // right side is half symbol and all comment
                    if (this.Description != "") width = width / 2 + commentWidth;
                    else width = width / 2;
                    break;
            }
            return new Size(width, this.Size.Height);
        }

        #endregion Public Methods and Operators
    }
}
