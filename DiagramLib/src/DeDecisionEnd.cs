using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;

namespace DiagramLib
{
    /// <summary>
    /// Element welches eine Verzweigung beendet
    /// </summary>
    public class DeDecisionEnd : DiagramElement
    {

        /// <summary>
        /// Back link to the opening decision; IsDefinitionOk and SaveToXml dereference it without a
        /// null check.
        /// </summary>
        private DeDecisionS _decisionStart; // Element welches für das Beenden verantwortlich ist
        /// <summary>
        /// Read from "destpath" and used for the return label; it has to equal the start's
        /// DestinationPathName for the labels to pair.
        /// </summary>
        private string _destinationPathName;  // der Ausgangspfad wenn die abfrage nicht zutrifft
        public DeDecisionEnd()
            : base()
        {
            Size = new Size(80, 20);
        }

        /// <summary>
        /// Element welches für das Beenden verantwortlich ist
        /// </summary>
        public DeDecisionS DecisionStart
        {
            get { return _decisionStart; }
            set { _decisionStart = value; }
        }

        public string DestinationPathName
        {
            get { return _destinationPathName; }
            set { _destinationPathName = value; }
        }

        /// <summary>
        /// prüft ob die Einstellungen gültig sind
        /// </summary>
        /// <returns>gibt wenn der Baustein richtig eingetragen ist als gültig </returns>
        public override bool IsDefinitionOk()
        {
            // The end block has no settings of its own, so it is valid exactly when its start is.
            return this.DecisionStart.IsDefinitionOk();
        }

        public override string[] WriteCode(CodeGenerator cg)
        {
            List<string> cl = new List<string>();
            // The label is "ret" plus the tab page name, "_" and the path name, e.g. "retMain_P3".
            string labelname = "ret" + cg.CorrectLabelName(cg.CurrentTabPage.Text) + "_" + DestinationPathName;
            cl.Add("");
            // The label is padded to 50 characters so the marker comment lines up with the comment
            // column of the other emitted lines.
            cl.Add(String.Format("{0,-50}// DecisionEnd", labelname));
            return cl.ToArray();
        }

        /// <summary>
        /// zeichnet das Element auf das angegebene Graphic
        /// </summary>
        /// <param name="g">Graphic auf das der Baustein gezeichnet werden soll</param>
        /// <param name="pos">Positon des Bausteins</param>
        public override void Render(Graphics g, Point pos)
        {
            // pos arrives as the centre line and is shifted by half the width to the left edge.
            pos.X = pos.X - Size.Width / 2;
            Location = pos;
            if (g == null)
                return;
            System.Drawing.Drawing2D.GraphicsPath p = GraphRenderer.CreateDecisionEnd(Size, Location);
            Brush brush = new SolidBrush(Color.LightGray);
            g.FillPath(brush, p);

            Pen pen;
            if (State == ElementState.SELECTED)
                pen = new Pen(Brushes.Red, 2);
            else
                pen = new Pen(Color.Gray);
            g.DrawPath(pen, p);
            // Linie ziehen
            int yPos = Location.Y + Size.Height / 2;
            // The connector begins half a height right of the centre: for 80x20 at x=0 that is 50,
            // up to the right edge at 80.
            int lineStartX = Location.X + Size.Width / 2 + Size.Height / 2;
            g.DrawLine(Pens.Black, lineStartX, yPos, Location.X + Size.Width, yPos);
            pen.Dispose();
            brush.Dispose();
            p.Dispose();

            base.Render(g, pos);
        }

        /// <summary>
        /// ermittelt das Element an der Stelle an der der Mausklick war
        /// </summary>
        /// <param name="position">Mausposition</param>
        /// <returns>das angeklickte Element</returns>
        public override object GetElement(Point position)
        {
            return base.GetElement(position);
        }

        /// <summary>
        /// die Methode speichert das Element in den XML-File als child-Element
        /// </summary>
        /// <param name="writer">Der zu verwendende XmlWriter</param>
        public override void SaveToXml(XmlWriter writer)
        {
            writer.WriteStartElement("element");
            writer.WriteElementString("type", "decisionend");
            // Saves the start's path name, so both blocks carry the same "destpath" value.
            writer.WriteElementString("destpath", this.DecisionStart.DestinationPath.Name);
            writer.WriteEndElement();
        }

        /// <summary>
        /// die Methode lädt das Element aus dem Xml-File was angegebn wird
        /// </summary>
        /// <param name="node">Der zu verwendende XmlNode</param>
        public override void LoadFromXml(XmlNode node)
        {
            if (node != null)
            {
                XmlElement child = node["destpath"];
                if (child != null)
                {
                    DestinationPathName = child.InnerText;
                }

            }
        }
    }
}
