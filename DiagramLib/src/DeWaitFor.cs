using System;
using System.Xml;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using DejaVu;

namespace DiagramLib
{
    /// <summary>
    /// Diagram block that loops in generated code until its expression's two operands compare
    /// equal.
    /// </summary>
    public class DeWaitFor : DiagramElement
    {
        /// <summary>
        /// Device and extern flag are UndoRedo values like the settings below, so undo of a dialog
        /// change restores them together with expression and comment.
        /// </summary>
        private UndoRedo<bool> _isExternIo = new UndoRedo<bool>();
        private DiagramPanel _panel;

        private List<SmartStepDeviceInfo> _devices = null;
        private UndoRedo<SmartStepDeviceInfo> _selectedDevice = new UndoRedo<SmartStepDeviceInfo>();

        private UndoRedo<string> _description = new UndoRedo<string>("");
        private UndoRedo<DecisionExpression> _expression = new UndoRedo<DecisionExpression>(new DecisionExpression());

        public DeWaitFor(DiagramPanel dpanel)
        {
            this.Size = new Size(140, 50);
            this.Panel = dpanel;
            // A bare DecisionOperandBase serves as the initial source. IsDefinitionOk then fails
            // until a named source is chosen.
            Expression.Source = new DecisionOperandBase();
            Expression.Operand2 = new ConstantOperand();
        }

        /// <summary>
        /// DiagramPanel zu dem das Element gehört 
        /// </summary>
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
         /// <summary>
        /// Bedingungsausdruck oder Wert
        /// </summary>
        public DecisionExpression Expression
        {
            get { return _expression.Value; }
            set
            {
                // A null assignment is ignored, so Expression stays non-null when set through this
                // property.
                if (value != null) _expression.Value = value;
            }
        }
        #region externer Motor
        /// <summary>
        /// Liste aller verfügbaren Geräte
        /// </summary>
        public List<SmartStepDeviceInfo> Devices
        {
            get
            {
                return _devices;
            }
            set
            {
                _devices = value;
            }
        }
        /// <summary>
        /// Gewähltes Gerät
        /// </summary>
        public SmartStepDeviceInfo SelectedDevice
        {
            get { return _selectedDevice.Value; }
            set { _selectedDevice.Value = value; setExternIoFlag(); }
        }

        private bool isExternIo
        {
            get { return _isExternIo.Value; }
            set { _isExternIo.Value = value; }
        }

        /// <summary>
        /// Flag ob genutztes Device extern oder das aktuelle ist
        /// </summary>
        private void setExternIoFlag()
        {
            // Same name-based local/remote test as in DeDrivePara.
            SmartStepDeviceInfo host = (Panel.Parent as GraphDesignerTabPage).TheDesigner.HostDevice;
            if (SelectedDevice == null || host == null || host.Name == SelectedDevice.Name)
                isExternIo = false;
            else
                isExternIo = true;

        }
        #endregion
       /// <summary>
        /// wird ausgeführt wenn die Grafik fertiggestellt ist, (overried pure virtual method)
        /// </summary>
        /// <returns></returns>
        public override bool IsDefinitionOk()
        {
            // Valid only when the expression, both operands and both their symbol names are
            // present and non-empty.
            bool retVal = true;
            if (Expression != null)
            {
                if (Expression.Source != null)
                {
                    if(string.IsNullOrEmpty(Expression.Source.SymbolName)) retVal = false;
                }
                else retVal = false;
                if (Expression.Operand2 != null)
                {
                    if(string.IsNullOrEmpty(Expression.Operand2.SymbolName) ) retVal = false;
                }
                else retVal = false;

            }
            else retVal = false;

            return retVal;
        }
        /// <summary>
        /// Swaps the name-only device read from XML for the live device with that name, or picks
        /// the first listed device when none was saved; with no board listed it stays without.
        /// </summary>
        public override void ProjektLoadComplete()
        {
            getDeviceInfoList();
            if (SelectedDevice != null && SelectedDevice.Name != null)
            {
                foreach (var dev in Devices)
                {
                    if (dev.Name == SelectedDevice.Name)
                        SelectedDevice = dev;
                }
            }
            else if (Devices != null && Devices.Count > 0)
            {
                SelectedDevice = Devices[0];
            }
        }
        /// <summary>
        /// gibt geklonte instanz zurück (overried pure virtual method)
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            DeWaitFor clone = new DeWaitFor(Panel);
            clone.Description = this.Description;
            // The expression is cloned so that later edits to the copy leave the original
            // untouched.
            clone.Expression = (DecisionExpression)this.Expression.Clone();
            // The device assignment also sets the extern flag; without a device the copy has none.
            if (this.SelectedDevice != null)
                clone.SelectedDevice = this.SelectedDevice;
            return clone;
        }
        /// <summary>
        /// Holt über Callback die aktuell verfügbaren Geräte 
        /// </summary>
        private void getDeviceInfoList()
        {
            GraphDesignerTabPage designerPage = (GraphDesignerTabPage)Panel.Parent;
            if (designerPage.TheDesigner.GetDevices != null)
                Devices = designerPage.TheDesigner.GetDevices();
        }
        
        /// <summary>
        /// zeigt den Dialog an, (overried pure virtual method)
        /// </summary>
        /// <param name="tabPage"></param>
        /// <returns></returns>
        public override DialogResult ShowDialog(GraphDesignerTabPage tabPage)
        {
            DiagramLib.Dialoge.DialogWaitForProperties dialog = new DiagramLib.Dialoge.DialogWaitForProperties(tabPage);
            dialog.Expression = this.Expression;
            dialog.Comment = this.Description;
            
            //fülle Devicelist und selected Device
            getDeviceInfoList();
            dialog.Devices = this.Devices;
            dialog.SelectedDevice = this.SelectedDevice;

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // Device, expression and comment change in one undo transaction.
                using (UndoRedoManager.Start("SetParameter DeWaitFor"))
                {
                    SelectedDevice = dialog.SelectedDevice;
                    Expression = dialog.Expression;
                    Description = dialog.Comment;
                    UndoRedoManager.Commit();
                }
                dialog.Dispose();
                if (Panel != null) Panel.Invalidate();
                return System.Windows.Forms.DialogResult.OK;
            }
            else
            {
                dialog.Dispose();
                return System.Windows.Forms.DialogResult.Cancel;
            }
        }
        /// <summary>
        /// schreibt den AC26 Code für das Element (overried pure virtual method)
        /// </summary>
        /// <returns>gibt ein string Array wobei elemennt 'n' eine Textzeile darstellt. Setzt man string[0] auf null wird die Zeilen NICHT mit einer Nr. versehen!</returns>
        public override string[] WriteCode(CodeGenerator cg)
        {
            // zu schreibende Zeilen
            List<string> codeLines = new List<string>();
            // The empty first line separates this block in the output.
            codeLines.Add("");

            string mLabel = cg.GetTempLabelName();
            // The loop label sits on its own line, so the JMPNEQ at the end re-evaluates both
            // operands on every pass.
            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}// WaitFor", mLabel, "", ""));

            // A remote busy state is read with GETBSY from the device address and 1, instead of
            // through the operand's own code.
            if (Expression.Source is StateOperand && isExternIo)
            {
                //bei busy operand musste invertiert werden 
                codeLines.Add(string.Format("{0,-8}{1,-8}{2},{3,-32}", "", "GETBSY", "R0", SelectedDevice.Address.ToString() + ", " + 1.ToString()));
                // Without Invert the result bit is flipped with EORI, so non-inverted and inverted
                // states compare with opposite polarity.
                if(!(Expression.Source as StateOperand).Invert)
                    codeLines.Add(string.Format("{0,-8}{1,-8}{2,-33}", "", "EORI.L", "R0, 1"));
            }
            else
                //R0 wird immer durch ....hole erster Operand von der source Struktur
                Expression.Source.AddCodeLines(codeLines, "R0", "", Panel, SelectedDevice, cg);
            //R1 wird immer durch ......hole zweiten Operand von der source Struktur
            Expression.Operand2.AddCodeLines(codeLines, "R1", "", Panel, SelectedDevice, cg);

            //vergleiche beides
            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "CMP", "R0, R1"));

            // Jumps back while R0 differs from R1. The block only exits once they are equal.
            codeLines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "JMPNEQ", mLabel));
            return codeLines.ToArray();
        }
        /// <summary>
        /// zeichnet das Element (overried pure virtual method)
        /// </summary>
        /// <param name="g">Graphics auf dem gezeichnet werden soll</param>
        /// <param name="pos">Zeichenposition</param>
        public override void Render(Graphics g, Point pos)
        {
            int mittelPunkt = pos.X;
            pos.X = pos.X - Size.Width / 2;
            int anschlussPunkt = pos.Y + Size.Height / 2;

            Location = pos;
            if (g == null) return;

            GraphicsPath gp = GraphRenderer.CreateRoundedRectangle(Size, Location);
            Brush fillBrush = new SolidBrush(Color.LightGray);
            g.FillPath(fillBrush, gp);
            Pen borderPen;
            if (State == ElementState.SELECTED)
                borderPen = new Pen(Brushes.Red, 2);
            else
                borderPen = new Pen(Color.Gray);
            g.DrawPath(borderPen, gp);

            Font font = new Font("Verdana", 8);
            // The 20-pixel hourglass is drawn 4 pixels in from the corner. Text starts 22 pixels
            // to its right.
            Point point = pos;
            point.Y += 4;
            point.X += 4;
            g.DrawImage(Properties.Resources.hourglassTrans_20_20, point);
            point.X += 22;

            string printSymbol = GraphRenderer.createStringFromOperand(Expression.Source);
            // Line spacing comes from the height of this fixed sample text, not from the operands
            // drawn.
            SizeF textSize = g.MeasureString("Warte auf:", font);
            g.DrawString(printSymbol, font, Brushes.Black, point);

            point.Y += (int)textSize.Height;
            printSymbol = GraphRenderer.getSymbolFromEnDecisionOperator(Expression.Operator);
            g.DrawString(printSymbol, font, Brushes.Black, point);

            point.Y += (int)textSize.Height;
            printSymbol = GraphRenderer.createStringFromOperand(Expression.Operand2);
            g.DrawString(printSymbol, font, Brushes.Black, point);

            point.Y += (int)textSize.Height;

            if (isExternIo)
            {
                font.Dispose();
                font = new Font("Verdana", 7);
                string devName = SelectedDevice.Name;
                textSize = g.MeasureString(devName, font);
                point.X = pos.X + Size.Width - (int)textSize.Width;
                point.Y = pos.Y + Size.Height - 12;
                g.DrawString(devName, font, Brushes.Red, point);
            }

            if (Description != "")
            {
                GraphRenderer.DrawCommentLabel(g, Description, font, Location, Size);

            }
            font.Dispose();
            borderPen.Dispose();
            fillBrush.Dispose();
            gp.Dispose();

            base.Render(g, pos);
        }
        /// <summary>
        /// gibt das Objekt zurück wenn das Mousereferenzpunkt auf diesem Objekt liegt (overried virtual method)
        /// </summary>
        /// <param name="position">Referenzpunkt</param>
        /// <returns>gibt null oder das gefundene Objekt (als object) zurück</returns>
        public override object GetElement(Point position)
        {
            return base.GetElement(position);
        }
        /// <summary>
        /// schreiben in XML-file
        /// </summary>
        /// <param name="writer"></param>
        public override void SaveToXml(XmlWriter writer)
        {
            writer.WriteStartElement("element");
            writer.WriteElementString("type", "waitfor");//grundTyp
            writer.WriteElementString("description", Description);
            if (Expression != null)
                Expression.WriteToXml(writer);

            // devname is omitted when no device is set. On load, the device then stays null until
            // ProjektLoadComplete.
            if (SelectedDevice != null) writer.WriteElementString("devname", SelectedDevice.Name);
            
            writer.WriteEndElement();
        }
        /// <summary>
        /// lesen aus XML-file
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

                XmlNode xmlNode = node["expression"];
                if(xmlNode != null)
                {
                    // A fresh expression is created before reading, so values from the constructor
                    // defaults are not mixed in.
                    Expression = new DecisionExpression();
                    Expression.ReadFromXmlNode(xmlNode);
                }

                XmlElement devElem = node["devname"];
                if (devElem != null)
                {
                    SmartStepDeviceInfo dev = new SmartStepDeviceInfo();
                    dev.Name = devElem.InnerText;
                    SelectedDevice = dev;
                }
            }
        }
        /// <summary>
        /// Gibt die Ausdehnung der Grafik nach Rechts und nach Links zurück
        /// wird in Diagram-Klasse für Berechnung der Diagram-Grenzen verwendet
        /// </summary>
        /// <returns>Gibt die maximal benötigte Pixel in x-Richtung nach rechts und nach links</returns>
        public override Size GetSize(Graphics g, enPathWidthSide side)
        {
            int textLaenge = 110;   //textLaenge fixer geher vom Mittelpunkt nach rechts

            int width = Size.Width;
            // For example, with width 140: Left gives 70; Right gives 70, or 180 with a
            // description; All gives 140, or 250 with a description.
            switch (side)
            {
                case enPathWidthSide.All:
                    if (Description != "") width += textLaenge;
                    break;
                case enPathWidthSide.Left:
                    width /= 2;
                    break;
                case enPathWidthSide.Right:
                    if (Description != "") width = (width / 2 + textLaenge);
                    else width /= 2;
                    break;
            }
            return new Size(width, Size.Height);
        }
    }
}
