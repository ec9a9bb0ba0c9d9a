using System.Drawing;
using System.Xml;
using System.Windows.Forms;

namespace DiagramLib
{
    /// <summary>
    /// leeres Diagrammelement das eigentlich nur zur trennung von anderen Elementen gebraucht wird
    /// </summary>
    public class DeEmpty : DiagramElement
    {
        /// <summary>
        /// Set when the spacer stands inside a decision branch; nothing here reads it.
        /// </summary>
        private DeDecisionS _decisionStart; // wenn das Element Teil einer verzeigung ist wird hier die Verzweigung eingetragen

        public DeEmpty()
            : base()
        {
            Size = new Size(80, 50);
        }

        /// <summary>
        /// wenn das Element Teil einer verzeigung ist wird hier die Verzweigung eingetragen
        /// </summary>
        public DeDecisionS DecisionStart
        {
            get { return _decisionStart; }
            set { _decisionStart = value; }
        }

        public override string[] WriteCode(CodeGenerator cg)
        {
            string[] cl = new string[1];
            // Emits only a comment line so the spacer adds no instruction.
            cl[0] = "\t\t//DeEmpty";
            return cl;
        }

        /// <summary>
        /// zeichnet das Element auf das angegebene Graphic
        /// </summary>
        /// <param name="g">Graphic auf das der Baustein gezeichnet werden soll</param>
        /// <param name="pos">Positon des Bausteins</param>
        public override void Render(Graphics g, Point pos)
        {
            // The vertical line is drawn along the centre X over the full height.
            int centerX = pos.X;
            pos.X = pos.X - Size.Width / 2;
            Location = pos;
            if (g == null)
                return;
            g.DrawLine(Pens.Black, centerX, pos.Y, centerX, pos.Y + Size.Height);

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
        /// prüft ob die angegebene Position rechts von der Mittellinie ist
        /// </summary>
        /// <param name="position">Die zu prüfende Position</param>
        /// <returns>geibt true wann Position rechts von der Mittelinie ist</returns>
        public override bool IsUpperArea(Point position)
        {
            // Always true, so any point on the spacer counts as the upper area.
            return true;
        }

        /// <summary>
        /// die Methode speichert das Element in den XML-File als child-Element
        /// </summary>
        /// <param name="writer">Der zu verwendende XmlWriter</param>
        public override void SaveToXml(XmlWriter writer)
        {
            writer.WriteStartElement("element");
            writer.WriteElementString("type", "empty");
            writer.WriteEndElement();
        }

        /// <summary>
        /// die Methode errechnet die Größe des Elementes in Pixel
        /// </summary>
        /// <param name="g">Das aktuell zu verwendende Graficobjekt</param>
        /// <param name="side">Seite für die Breitenberechnung wichtig bei verzweigungen</param>
        /// <returns>gibt die Größe des Elementes in Pixel zurück als Size</returns>
        public override Size GetSize(Graphics g, enPathWidthSide side)
        {
            int width = Size.Width;
            switch (side)
            {
                // The spacer splits evenly: 80 in total, 40 on each side.
                case enPathWidthSide.All:
                    break;
                case enPathWidthSide.Left:
                    width = width / 2;
                    break;
                case enPathWidthSide.Right:
                    width = width / 2;
                    break;
            }

            return new Size(width, Size.Height);
        }
    }
}
