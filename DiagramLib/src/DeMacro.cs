using System;
using System.Xml;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;

using DejaVu;

using DiagramLib.Dialoge;

namespace DiagramLib
{
    /// <summary>
    /// DeMacro control
    /// </summary>
    public class DeMacro : DiagramElement
    {
        #region Private vars

        private DiagramPanel        _panel;

        /// <summary>
        /// Element that calls another designer page as a macro. Both values are wrapped in UndoRedo
        /// so that changes join the DejaVu undo history. Description starts as "" because Render
        /// and GetSize compare it with "".
        /// </summary>
        private UndoRedo<string>    _description = new UndoRedo<string>("");
        /// <summary>
        /// MacroName has no start value, so every check on it uses IsNullOrEmpty or
        /// IsNullOrWhiteSpace.
        /// </summary>
        private UndoRedo<string>    _macroName = new UndoRedo<string>();

        #endregion

        #region Constructor

        public DeMacro(DiagramPanel dpanel)
        {
            // Render, the helper lines and GetSize all derive from this 120 x 40 size.
            Size = new Size(120, 40);
            Panel = dpanel;
        }

        #endregion

        #region Public properties

        public string Description
        {
            get { return _description.Value; }
            set { _description.Value = value; }
        }

        public DiagramPanel Panel
        {
            get { return _panel; }
            set { _panel = value; }
        }

        public string MacroName
        {
            get { return _macroName.Value; }
            set { _macroName.Value = value; }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Check wether valid settings are done
        /// </summary>
        /// <returns>true if defintion is ok else false</returns>
        public override bool IsDefinitionOk()
        {
            // A name made only of blanks passes here, while WriteCode replaces it with the
            // placeholder destination.
            return !String.IsNullOrEmpty(MacroName);
        }

        public override string[] WriteCode(CodeGenerator cg)
        {
            string destination = "undefined destination";

            if (!String.IsNullOrWhiteSpace(MacroName))
                destination = MacroName;

            // Emits a marker comment and one CALL line in 8, 8 and 34 character columns with an
            // empty label column. The target passes through CorrectLabelName.
            return new string[] { "\t\t//DeMacro", 
                String.Format("{0,-8}{1,-8}{2,-34}", "", "CALL", cg.CorrectLabelName(destination))
            };
        }

        public override object Clone()
        {
            // The clone shares the same panel.
            DeMacro de = new DeMacro(Panel);

            de.Description = Description;
            de.MacroName = MacroName;

            return de;
        }

        public override void Render(Graphics g, Point pos)
        {
            // Die Zeichenflaeche sind die linke obere Ecke, der Drucktext hingegen im Zentrum des alten Rechtecks
            int centerX = pos.X;
            // pos arrives as the top centre of the element and is turned into the top-left corner.
            // centerX and centerY keep the centre for the text. For pos (200, 50) and 120 x 40,
            // Location becomes (140, 50) and the text centre (200, 70).
            pos.X = pos.X - Size.Width / 2;
            int centerY = pos.Y + Size.Height / 2;

            // Location is updated before the null check, so a call without Graphics still
            // positions the element.
            Location = pos;

            // Kein Grafikobjekt vorhanden => Abbruch
            if (g == null) return;

            // Pfad generieren
            GraphicsPath gp = GraphRenderer.CreateRoundedRectangle(Size, Location);

             
            Brush brush = new SolidBrush(Color.LightGray);
            g.FillPath(brush, gp);

            // Je nach Status Farbe der Linie waehlen
            Pen pen;
            if (State == ElementState.SELECTED)
                pen = new Pen(Brushes.Red, 2);
            else
                pen = new Pen(Color.Gray);

            g.DrawPath(pen, gp);

            // Zwei Hilfslinien im Rechteck zeichnen
            pen.Dispose();
            pen = new Pen(Color.Gray);
            // Abstand der Hilfslinien
            int line_offset = Size.Width / 10;
            g.DrawLine(pen, pos.X + line_offset, pos.Y, pos.X + line_offset, pos.Y + Size.Height);
            g.DrawLine(pen, pos.X + Size.Width - line_offset, pos.Y, pos.X + Size.Width - line_offset, pos.Y + Size.Height);

            // Text ausdrucken in der Mitte des Rechtecks
            Font f = new Font("Verdana", 8);
            Point textPos = new Point();
            string macroName = String.IsNullOrEmpty(MacroName)? "Undefined" : MacroName;
            SizeF textSize = g.MeasureString(macroName, f);

            // Text mittig ausdrucken
            textPos.X = centerX - (int)textSize.Width / 2;
            textPos.Y = centerY - (int)textSize.Height / 2;
            g.DrawString(macroName, f, Brushes.Black, textPos);

            // Comment Label generieren wenn Comment nicht leer
            if (Description != "")
            {
                GraphRenderer.DrawCommentLabel(g, Description, f, Location, Size);

            }
            f.Dispose();
            pen.Dispose();
            brush.Dispose();
            gp.Dispose();

            base.Render(g, pos);
        }

        public override object GetElement(Point position)
        {
            return base.GetElement(position);
        }

        /// <summary>
        /// Writes the control to the XML File
        /// </summary>
        /// <param name="writer">XmlTextWriter object</param>
        public override void SaveToXml(XmlWriter writer)
        {
            // LoadFromXml reads back only description and macroname. The type element is not read
            // there.
            writer.WriteStartElement("element");         // <element>
            writer.WriteElementString("type", "macro");
            writer.WriteElementString("description", Description);
            writer.WriteElementString("macroname", MacroName);
            writer.WriteEndElement();               // </element>
        }
        /// <summary>
        /// Load from XML file
        /// </summary>
        /// <param name="node">The node object contains the control data.</param>
        public override void LoadFromXml(XmlNode node)
        {
            // A missing child element leaves the current value unchanged.
            if (node != null)
            {
                XmlElement xmlNode = node["description"];
                if (xmlNode != null)
                {
                    Description = xmlNode.InnerText;
                }

                xmlNode = node["macroname"];
                if (xmlNode != null)
                {
                    MacroName = xmlNode.InnerText;
                }
            }

        }

        /// <summary>
        /// Shows a dialog for configuring the machro contol
        /// </summary>
        /// <param name="tabPage">the tab page of the designer that holds the element.</param>
        public override DialogResult ShowDialog(GraphDesignerTabPage tabPage)
        {
            GraphicDesigner designer = tabPage.TheDesigner;
            List<GraphDesignerTabPage> list = designer.GetTabPages();
            // The page holding this element is removed from the choices, so a macro cannot select
            // its own page.
            list.Remove(tabPage);
            DialogMacroProperties dlg = new DialogMacroProperties(this);

            dlg.Macros = list;
            dlg.Comment = Description;

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // Set macro properties
                using (UndoRedoManager.Start("Macro Properties"))
                {
                    // The macro name is the selected page's title text.
                    MacroName = dlg.GetSelectedTabPage().Text;
                    Description = dlg.Comment;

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


        public override Size GetSize(Graphics g, enPathWidthSide side)
        {
            // Wenn Comment vorhanden, dann Breite + Kommentarbreite
            int desc_width = 110;
            // The 110 px covers the 10 px gap and the 100 px comment box from DrawCommentLabel.
            // For width 120 with a comment, All gives 230, Left 60 and Right 170. Without a
            // comment All stays at 120. Other side values return the full width.
            int width = Size.Width;

            switch (side)
            {
                case enPathWidthSide.All:
                    if (Description != "")
                        width += desc_width;
                    break;

                case enPathWidthSide.Left:
                    width /= 2;
                    break;

                case enPathWidthSide.Right:
                    if (Description != "")
                        width = width / 2 + desc_width;
                    else
                        width /= 2;
                    break;
            }

            return new Size(width, Size.Height);
        }

        #endregion

    }
}
