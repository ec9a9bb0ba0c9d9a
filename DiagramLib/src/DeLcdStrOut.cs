/*
 * Emits code that prints a stored text with LCDPUTS, optionally after LCDXY positioning, and shows
 * the element as an in/out shape in the designer. Code generation takes two steps: GetConstants
 * allocates a label and emits the null-terminated text as a constant, then WriteCode loads that
 * label into R0 for LCDPUTS. The dialog edits the five settings inside one undo transaction.
 * SaveToXml and LoadFromXml round-trip them by element name, and GetSize widens the shape by a
 * comment column when a description is set.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DiagramLib.Dialoge;
using System.Drawing.Drawing2D;
using System.Xml;
using DejaVu;
using IP.Components;

namespace DiagramLib
{
    public class DeLcdStrOut : DiagramElement
    {
        /// <summary>
        /// After an OK dialog the panel is invalidated so the new settings are redrawn; a null
        /// panel is skipped.
        /// </summary>
        private DiagramPanel _panel;
        /// <summary>
        /// All settings are wrapped in UndoRedo so that changes made inside an UndoRedoManager
        /// transaction can be undone.
        /// </summary>
        private UndoRedo<string> _description = new UndoRedo<string>("");
        private UndoRedo<string> _text = new UndoRedo<string>("");
        private UndoRedo<int> _positionX = new UndoRedo<int>();
        private UndoRedo<int> _positionY = new UndoRedo<int>();
        private UndoRedo<bool> _enablePosition = new UndoRedo<bool>();
        /// <summary>
        /// Label picked in GetConstants and reused by WriteCode, so GetConstants must run first for
        /// the same element.
        /// </summary>
        private string tempLabel = "";

        public DeLcdStrOut(DiagramPanel dpanel)
        {
            // The size stays fixed at 140x40; unlike DeSetOutput, this element does not grow with
            // its caption.
            Size = new Size(140, 40);
            Panel = dpanel;
        }

        #region Properties

        public DiagramPanel Panel
        {
            get { return _panel; }
            set { _panel = value; }
        }

        public string Description
        {
            get { return _description.Value; }
            set { _description.Value = value; }
        }

        public string Text
        {
            get { return _text.Value; }
            set { _text.Value = value; }
        }

        public int PositionX
        {
            get { return _positionX.Value; }
            set { _positionX.Value = value; }
        }

        public int PositionY
        {
            get { return _positionY.Value; }
            set { _positionY.Value = value; }
        }

        public bool EnablePosition
        {
            get { return _enablePosition.Value; }
            set { _enablePosition.Value = value; }
        }

        #endregion

        /// <summary>
        /// Every combination of settings is accepted, an empty Text included.
        /// </summary>
        public override bool IsDefinitionOk()
        {
            return true;
        }

        /// <summary>
        /// Copies the five settings and shares Panel. The clone starts with its own empty
        /// tempLabel, so it needs its own GetConstants call before WriteCode.
        /// </summary>
        public override object Clone()
        {
            DeLcdStrOut clone = new DeLcdStrOut(Panel);
            clone.Description = Description;
            clone.PositionX = PositionX;
            clone.PositionY = PositionY;
            clone.Text = Text;
            clone.EnablePosition = EnablePosition;
            return clone;
        }

        /// <summary>
        /// gets called by double clicking this element in the designer
        /// </summary>
        public override DialogResult ShowDialog(GraphDesignerTabPage tabPage)
        {
            // The dialog is filled from the current settings and disposed on both the OK and the
            // Cancel path. Values are copied back only on OK.
            DialogLcdStrOut dlg = new DialogLcdStrOut(tabPage);
            dlg.Comment = Description;
            dlg.PositionX = PositionX;
            dlg.PositionY = PositionY;
            dlg.OutText = Text;
            dlg.EnablePosition = EnablePosition;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // we have changed an UndoRedoValue in a transaction...
                using (UndoRedoManager.Start("SetParameter DeLcdStrOut"))
                {
                    // All five assignments sit inside one transaction, so a single undo restores
                    // all of them together.
                    Description = dlg.Comment;
                    PositionX = dlg.PositionX;
                    PositionY = dlg.PositionY;
                    Text = dlg.OutText;
                    EnablePosition = dlg.EnablePosition;
                    UndoRedoManager.Commit();
                }
                dlg.Dispose();
                if (Panel != null)
                    Panel.Invalidate();
                return DialogResult.OK;
            }
            else
            {
                dlg.Dispose();
                return DialogResult.Cancel;
            }

        }

        public override List<KeyValuePair<string, string>> GetConstants()
        {
            List<KeyValuePair<string, string>> constants = new List<KeyValuePair<string, string>>();
            // Every run makes the constant that WriteCode's LCDPUTS names, an empty Text too.
            tempLabel = CodeGenerator.GetNextFreeLabel();
            // The text is quoted between single quotes and followed by a 0 byte as terminator. A
            // single quote goes out as its byte 39 between quoted parts and empty parts are
            // dropped: "It's" gives 'It',39,'s',0 and an empty Text gives 0.
            string codestring = ("'" + Text.Replace("'", "',39,'") + "',0").Replace("'',", "");
            // Returns a one-entry list that pairs the new label with its definition.
            constants.Add(new KeyValuePair<string, string>(tempLabel, codestring));
            return constants;
        }

        /// <summary>
        /// Each line has an empty 12-character label column and an 8-character mnemonic column.
        /// With EnablePosition, X and Y go into R0 and R1 for LCDXY, so PositionX 3 and PositionY 1
        /// give MOVI.B R0, 3, then MOVI.B R1, 1, then LCDXY R0, R1. R0 is then reloaded with the
        /// text label for LCDPUTS.
        /// </summary>
        public override string[] WriteCode(CodeGenerator cg)
        {
            List<string> lines = new List<string>();
            if (EnablePosition)
            {
                lines.Add(string.Format("{0,-12} {1,-8} {2}, {3}", "", "MOVI.B", "R0", PositionX.ToString()));
                lines.Add(string.Format("{0,-12} {1,-8} {2}, {3}", "", "MOVI.B", "R1", PositionY.ToString()));
                lines.Add(string.Format("{0,-12} {1,-8} {2}, {3}", "", "LCDXY", "R0", "R1"));
            }
            lines.Add(string.Format("{0,-12} {1,-8} {2}, {3}", "", "MOVI.L", "R0", tempLabel));
            lines.Add(string.Format("{0,-12} {1,-8} {2}", "", "LCDPUTS", "R0"));

            return lines.ToArray();
        }

        /// <summary>
        /// Placement matches the other elements: pos is the top centre, Location is the top-left
        /// corner, and a null g only sets Location. The body always reads LCD Text rather than the
        /// configured text, and a non-empty Description adds a violet comment label.
        /// </summary>
        public override void Render(Graphics g, Point pos)
        {
            int centerX = pos.X;
            pos.X = pos.X - Size.Width / 2;
            int centerY = pos.Y + Size.Height / 2;
            Location = pos;
            if (g == null) return;
            GraphicsPath path = GraphRenderer.CreateInOut(Size, Location);
            Brush brush = new SolidBrush(Color.LightGray);
            Pen pen;
            if (State == ElementState.SELECTED)
                pen = new Pen(Brushes.Red, 2);
            else
                pen = new Pen(Color.Gray);
            SolidBrush textBrush = new SolidBrush(Color.Black);
            Color commentBackColor = Color.Violet;
            Color commentTextColor = Color.Black;

            g.FillPath(brush, path);
            g.DrawPath(pen, path);
            Font font = new Font("Verdana", 8);
            Point textPos = new Point();
            string text = "LCD Text";
            SizeF size = g.MeasureString(text, font);
            textPos.X = centerX - (int)size.Width / 2;
            textPos.Y = centerY - (int)size.Height / 2;
            g.DrawString(text, font, textBrush, textPos);

            if (Description != "")
            {
                GraphRenderer.DrawCommentLabel(g, Description, font, Location, Size, commentBackColor, commentTextColor);
            }
            font.Dispose();
            textBrush.Dispose();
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
        /// The element names written here must match those read in LoadFromXml. EnablePosition is
        /// written with bool.ToString.
        /// </summary>
        public override void SaveToXml(XmlWriter writer)
        {
            writer.WriteStartElement("element");
            writer.WriteElementString("type", "lcdstrout");
            writer.WriteElementString("description", Description);
            writer.WriteElementString("positionx", PositionX.ToString());
            writer.WriteElementString("positiony", PositionY.ToString());
            writer.WriteElementString("text", Text);
            writer.WriteElementString("enablepos", EnablePosition.ToString());
            writer.WriteEndElement();
        }

        /// <summary>
        /// Each setting is read only if its element exists, so a missing element keeps the current
        /// value. int.Parse and bool.Parse throw on malformed text, and bool.Parse accepts the True
        /// and False that SaveToXml writes. Every assignment goes through the UndoRedo-backed
        /// properties.
        /// </summary>
        public override void LoadFromXml(XmlNode node)
        {
            if (node != null)
            {
                XmlElement elem = node["description"];
                if (elem != null)
                {
                    Description = elem.InnerText;
                }
                elem = node["positionx"];
                if (elem != null)
                {
                    PositionX = int.Parse(elem.InnerText);
                }
                elem = node["positiony"];
                if (elem != null)
                {
                    PositionY = int.Parse(elem.InnerText);
                }
                elem = node["text"];
                if (elem != null)
                {
                    Text = elem.InnerText;
                }
                elem = node["enablepos"];
                if (elem != null)
                {
                    EnablePosition = bool.Parse(elem.InnerText);
                }
            }
        }

        /// <summary>
        /// colWidth is the room kept for a comment label. For the 140-pixel width with a
        /// Description, All gives 250, Left gives 70 and Right gives 70 + 110 = 180. Without a
        /// Description, All gives 140 and Right gives 70, and Left never includes the comment
        /// column.
        /// </summary>
        public override Size GetSize(Graphics g, enPathWidthSide side)
        {
            int colWidth = 100 + 10;
            int width = Size.Width;
            switch (side)
            {
                case enPathWidthSide.All:
                    if (Description != "") width += colWidth;
                    break;
                case enPathWidthSide.Left:
                    width = width / 2;
                    break;
                case enPathWidthSide.Right:
                    if (Description != "") width = width / 2 + colWidth;
                    else width = width / 2;
                    break;
            }
            return new Size(width, Size.Height);
        }

    }
}
