using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using System.Windows.Forms;
using DejaVu;

namespace DiagramLib
{
    /// <summary>
    /// einfache Verzweigung für Programmierung im Smart-Step
    /// </summary>
    // *** Kanten ***
    // Path0   = Startkante für die Verzweigung
    // Path1   = Pfad für den die Abfrage zutrifft
    // Path2   = Pfad für der die Abfrage nicht passt
    // PathEnd = Pfad der die Abfrage beendet
    // eine Abfrage muss mit dem Diagrammelement 'DeDecisionEnd' beendet werden.
    public class DeDecisionS : DiagramElement
    {
        /// <summary>
        /// Description is wrapped in UndoRedo so that the change made in ShowDialog is taken back
        /// as one step by the undo manager.
        /// </summary>
        private DejaVu.UndoRedo<string> _description = new DejaVu.UndoRedo<string>("");
        private DejaVu.UndoRedo<DecisionExpression> _expression = new DejaVu.UndoRedo<DecisionExpression>(new DecisionExpression());
        /// <summary>
        /// Set at runtime only; SaveToXml reads its Name, so saving with this still null throws.
        /// </summary>
        private DiagramPath _destinationPath; // der Ausgangspfad wenn die abfrage uach war ist
        /// <summary>
        /// Filled by LoadFromXml from "destpath"; WriteCode builds the jump label from this name,
        /// not from DestinationPath.
        /// </summary>
        private string _destinationPathName; // der Ausgangspfad wenn die abfrage uach war ist
        private DeDecisionEnd _decisionEnd; // das Element welches die Verschachtelung der Abfrage beendet
        private bool _isNested; // diese Abfrage ist nich die erste Abfrage
        private DiagramPanel _panel; // das Panel auf dem die Abfrage dargestellt wird. (Bei Verschachtelung in einigen Gebieten in verschiedenen Panels)
        private DejaVu.UndoRedo<SmartStepDeviceInfo> _selectedDevice = new DejaVu.UndoRedo<SmartStepDeviceInfo>();
        private List<SmartStepDeviceInfo> _devices;
   
        /// <summary>
        /// getDeviceInfoList casts Panel.Parent to GraphDesignerTabPage, so the panel must already
        /// sit on such a tab page or construction throws.
        /// </summary>
        public DeDecisionS(DiagramPanel dPanel)
            :base()
        {
            // Nominal block size 100x60; Render, GetSize and the comment area are all derived from
            // it.
            Size = new Size(100, 60);
            Panel = dPanel;
            // A fresh expression starts with empty operands, so IsDefinitionOk reports false until
            // the dialog has set symbol names.
            Expression.Source = new DecisionOperandBase();
            Expression.Operand2 = new ConstantOperand();
            getDeviceInfoList();
        }

        /// <summary>
        /// Kommentar zu dem Entscheidungselement
        /// </summary>
        public string Description
        {
            get { return _description.Value; }
            set { _description.Value = value; }
        }

        /// <summary>
        /// der Ausgangspfad wenn die Abfrage nach war ist
        /// </summary>
        public DiagramPath DestinationPath
        {
            get { return _destinationPath; }
            set { _destinationPath = value; }
        }

        /// <summary>
        ///  der Ausgangspfad wenn die abfrage nach war ist
        /// </summary>
        public string DestinationPathName
        {
            get { return _destinationPathName; }
            set { _destinationPathName = value; }
        }

        /// <summary>
        /// das Element welches die Verschachtelung der Abfrage beendet
        /// </summary>
        public DeDecisionEnd DecisionEnd
        {
            get { return _decisionEnd; }
            set { _decisionEnd = value; }
        }

        /// <summary>
        /// diese Abfrage ist nich die erste Abfrage
        /// </summary>
        public bool IsNested
        {
            get { return _isNested; }
            set { _isNested = value; }
        }

        /// <summary>
        /// das Panel auf dem die Abfrage dargestellt wird.
        /// (Bei Verschachtelung in einigen Gebieten in verschiedenen Panels)
        /// </summary>
        public DiagramPanel Panel
        {
            get { return _panel; }
            set { _panel = value; }
        }

        /// <summary>
        /// das Expression Objekt zum erstellen und ausführen einer Abfrage
        /// </summary>
        public DecisionExpression Expression
        {
            get { return _expression.Value; }
            set { _expression.Value = value; }
        }

        /// <summary>
        /// das Device dem der Parameter gehört
        /// </summary>
        public SmartStepDeviceInfo SelectedDevice
        {
            get { return _selectedDevice.Value; }
            set { _selectedDevice.Value = value; }
        }

        /// <summary>
        /// Liste aller Devices die sich auf dem Rechner befinden
        /// </summary>
        public List<SmartStepDeviceInfo> Devices
        {
            get { return _devices; }
            set { _devices = value; }
        }

        /// <summary>
        /// die Methode erstellt den Code für das Element
        /// </summary>
        /// <param name="cg">Hier abgelegt wo das Programm erstellt werden soll</param>
        /// <returns>Array mit den Textzeilen</returns>
        public override string[] WriteCode(CodeGenerator cg)
        {
            List<string> cl = new List<string>();
            cl.Add("");
            // Source is loaded into R0 and Operand2 into R1 before the CMP; the register names
            // must match the "R0, R1" operand below.
            Expression.Source.AddCodeLines(cl, "R0", "DecisionS", Panel, SelectedDevice, cg);
            Expression.Operand2.AddCodeLines(cl, "R1", "", Panel, SelectedDevice, cg);
            // Columns are padded to 8, 8 and 34 characters, so an empty label field leaves the
            // mnemonic at column 8.
            cl.Add(String.Format("{0,-8}{1,-8}{2,-34}", "", "CMP", "R0, R1"));
            string jump = "";
            // An operator not listed here leaves jump empty and writes a line with no mnemonic.
            switch (Expression.Operator)
            {
                case enDecisionOperator.EQUAL:          jump = "JMPEQ"; break;
                case enDecisionOperator.NOT_EQUAL:      jump = "JMPNEQ"; break;
                case enDecisionOperator.LOWER:          jump = "JMPL"; break;
                case enDecisionOperator.LOWER_OR_EQUAL: jump = "JMPLE"; break;
                case enDecisionOperator.HIGHER:         jump = "JMPH"; break;
                case enDecisionOperator.HIGHER_OR_EQUAL:jump = "JMPHE"; break;
            }
            // The jump target is the corrected tab page name plus "_" plus the destination path
            // name, e.g. "Main_P3"; the label itself must be written elsewhere under the same
            // name.
            string labelname = cg.CorrectLabelName(cg.CurrentTabPage.Text) + "_" + DestinationPathName;
            cl.Add(String.Format("{0,-8}{1,-8}{2,-34}", "", jump, labelname));
            return cl.ToArray();
        }

        /// <summary>
        /// die Methode prüft ob die Parameter für das Element gültig sind
        /// </summary>
        /// <returns>true wenn die Einstellungen für das Projektelement gültig sind</returns>
        public override bool IsDefinitionOk()
        {
            // Valid only when the expression and both operands exist and both have a symbol name;
            // any missing part fails the check.
            bool returnValue = true;
            if (Expression != null)
            {
                if (Expression.Source != null)
                {
                    if (string.IsNullOrEmpty(Expression.Source.SymbolName)) returnValue = false;
                }
                else
                    returnValue = false;
                if (Expression.Operand2 != null)
                {
                    if (string.IsNullOrEmpty(Expression.Operand2.SymbolName)) returnValue = false;
                }
                else
                    returnValue = false;
            }
            else
                returnValue = false;
            return returnValue;
        }

        /// <summary>
        /// die Methode erstellt eine tiefe Kopie des Objektes
        /// </summary>
        /// <returns>gibt das neu erstellte Objekt zurück als object</returns>
        public override object Clone()
        {
            // The constructor needs the panel to reach the device list, so the clone shares this
            // panel; paths and the DecisionEnd link are not copied.
            DeDecisionS clone = new DeDecisionS(Panel);
            clone.Description = Description;
            if (Expression != null)
                clone.Expression = (DecisionExpression)this.Expression.Clone();
            // The device object is shared by reference, not copied.
            clone.SelectedDevice = SelectedDevice;
            return clone;
        }

        /// <summary>
        /// die Methode setzt die Elementparameter mithilfe des Dialogfensters
        /// </summary>
        /// <param name="tabPage">tabPage auf dem der Dialog dargestellt werden soll</param>
        /// <returns>DialogResult mit dem Ergebniss des Dialoges</returns>
        public override DialogResult ShowDialog(GraphDesignerTabPage tabPage)
        {
            // The dialog edits a copy of the Expression; only the assignments below are recorded
            // for undo.
            Dialoge.DialogDecisionProperties newDialog = new Dialoge.DialogDecisionProperties(tabPage);
            newDialog.Expression = Expression;
            newDialog.Comment = Description;
            // The device list is fetched again so that devices added since construction show up in
            // the dialog.
            getDeviceInfoList();
            newDialog.Devices = Devices;
            newDialog.SelectedDevice = SelectedDevice;
            if (newDialog.ShowDialog() == DialogResult.OK)
            {
                // All three assignments form one undo transaction; Commit must run inside the
                // using block or the change is rolled back.
                using (UndoRedoManager.Start("SetParameter DeDecisionS"))
                {
                    Expression = newDialog.Expression;
                    Description = newDialog.Comment;
                    SelectedDevice = newDialog.SelectedDevice;
                    UndoRedoManager.Commit();
                }
                newDialog.Dispose();
                // Invalidate forces a repaint so the new expression label shows.
                if (Panel != null)
                    this.Panel.Invalidate();
                return DialogResult.OK;
            }
            newDialog.Dispose();
            return DialogResult.Cancel;
        }

        /// <summary>
        /// zeichnet das Element auf das angegebene Graphic
        /// </summary>
        /// <param name="g">Graphic auf das der Baustein gezeichnet werden soll</param>
        /// <param name="pos">Positon des Bausteins</param>
        public override void Render(Graphics g, Point pos)
        {
            // The incoming X is the centre line; it is kept for centring the "?" label before pos
            // is shifted to the left edge.
            int xPos = pos.X;
            pos.X = pos.X - Size.Width / 2;
            int yPos = pos.Y + Size.Height / 2;
            // Location is set even when g is null, so a call with null Graphics is used purely for
            // layout.
            Location = pos;
            if (g == null)
                return;
            System.Drawing.Drawing2D.GraphicsPath p = GraphRenderer.CreateDecisionStart(Size, Location);
            Brush brush = new SolidBrush(Color.LightGray);
            g.FillPath(brush, p);
            Point pt1 = new Point(), pt2 = new Point();
            // The stub line starts half a height right of the centre, where the decision shape
            // ends, and runs to the right edge; e.g. with 100x60 at left x=0 it runs from 80 to
            // 100.
            pt1.X = pos.X + Size.Width / 2 + Size.Height / 2;
            pt1.Y = pos.Y + Size.Height / 2;
            pt2.X = pos.X + Size.Width;
            pt2.Y = pt1.Y;
            g.DrawLine(Pens.Black, pt1, pt2);


            Pen pen;
            if (State == ElementState.SELECTED)
                pen = new Pen(Brushes.Red, 2);
            else
                pen = new Pen(Color.Gray);
            g.DrawPath(pen, p);

            Font font = new Font("Verdana", 8);
            Point ptText = new Point();

            SizeF labelSize = g.MeasureString("?", font);
            ptText.X = xPos - (int)labelSize.Width / 2;
            ptText.Y = yPos - (int)labelSize.Height / 2;
            g.DrawString("?", font, Brushes.Black, ptText);

            ptText.X = pt1.X + 2;
            // The expression text sits one pixel above the stub line, to the right of its start.
            ptText.Y = pt1.Y - (int)(labelSize.Height + 1);
            bool errorFound = false;
            string exprString = GraphRenderer.createStringFromExpression(this.Expression, out errorFound);
            Color c = Color.DarkOrange;
            if (errorFound) c = Color.Red;
            GraphRenderer.DrawTextLabel(g, exprString, font, ptText, c);

            // The comment fills the lower half of the block's width, below the centre line.
            if (Description != "")
            {
                Size labelArea = new Size(this.Size.Width, this.Size.Height / 2);
                Point loc = new Point(Location.X, Location.Y + Size.Height / 2);
                GraphRenderer.DrawCommentLabel(g, Description, font, loc, labelArea);
            }
            font.Dispose();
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
            writer.WriteElementString("type", "decisionstart");
            writer.WriteElementString("description", Description);
            writer.WriteElementString("destpath", this.DestinationPath.Name);
            if(SelectedDevice != null)
                writer.WriteElementString("devname", SelectedDevice.Name);
            if (Expression != null)
                Expression.WriteToXml(writer);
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
                XmlElement child = node["description"];
                if (child != null)
                {
                    Description = child.InnerText;
                }
                child = node["destpath"];
                if (child != null)
                {
                    DestinationPathName = child.InnerText;
                }
                XmlNode expr = node["expression"];
                if (expr != null)
                {
                    Expression = new DecisionExpression();
                    Expression.ReadFromXmlNode(expr);
                }
                child = node["devname"];
                if (child != null)
                {
                    SmartStepDeviceInfo sdi = new SmartStepDeviceInfo();
                    sdi.Name = child.InnerText;
                    SelectedDevice = sdi;
                }
            }
        }

        /// <summary>
        /// die Methode errechnet die Größe des Elementes in Pixel
        /// </summary>
        /// <param name="g">Das aktuell zu verwendende Graficobjekt</param>
        /// <param name="side">Seite für die Breitenberechnung wichtig bei verzweigungen</param>
        /// <returns>gibt die Größe des Elementes in Pixel zurück als Size</returns>
        public override Size GetSize(Graphics g, enPathWidthSide side)
        {
            // A non-empty description adds 110 pixels to the right of the block; the left half
            // never grows.
            int ownDescriptionWidth = 110;
            int width = Size.Width;
            switch (side)
            {
                case enPathWidthSide.All:
                    // Whole width with comment: 100 + 110 = 210.
                    if (Description != "")
                        width += ownDescriptionWidth;
                    break;
                case enPathWidthSide.Left:
                    // Left half is always half the block: 100 / 2 = 50.
                    width = width / 2;
                    break;
                case enPathWidthSide.Right:
                    if (Description != "")
                        width = (width / 2) + ownDescriptionWidth;
                    else
                        width = width / 2;
                    break;
            }

            return new Size(width, Size.Height);
        }

        /// <summary>
        /// nachdem das Projekt geladen wurde muessen die Devices wieder eingetragen werden
        /// </summary>
        public override void ProjektLoadComplete()
        {
            getDeviceInfoList();
            // A device loaded by name is swapped for the matching entry in the current list; with
            // no match the name-only placeholder from LoadFromXml stays.
            if (SelectedDevice != null && SelectedDevice.Name != null)
            {
                foreach (SmartStepDeviceInfo sd in this.Devices)
                {
                    if (sd.Name == SelectedDevice.Name)
                        SelectedDevice = sd;
                }
            }
            else if (Devices != null && Devices.Count > 0)
            {
                // Without a stored device the first listed one is taken; with no board listed
                // the decision stays without one.
                SelectedDevice = Devices[0];
            }
        }
        
        /// <summary>
        /// holt sich die DeviceInfoListe vom mainForm ab
        /// </summary>
        private void getDeviceInfoList()
        {
            // Throws if Panel is null or its parent is not a GraphDesignerTabPage; Devices stays
            // unchanged when no delegate is set.
            GraphDesignerTabPage tab = (GraphDesignerTabPage)Panel.Parent;
            if (tab.TheDesigner.GetDevices != null)
                 Devices = tab.TheDesigner.GetDevices.Invoke();
        }
    }
}
