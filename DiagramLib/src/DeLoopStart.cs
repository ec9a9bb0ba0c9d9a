using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using DiagramLib.Dialoge;
using System.Windows.Forms;
using DejaVu;

namespace DiagramLib
{
    /// <summary>
    /// Element mit dem Schleifen definiert werden können
    /// </summary>
    // *** Kanten ***
    // Path0 = Startkante
    // Path1 = Loop Kante
    // PathEnd = Ausgang der Schleife
    // Loopende wird mit DeLoopEnd gemacht.
    public class DeLoopStart : DiagramElement
    {
        /// <summary>
        /// Start and end comments are separate undoable values; both are changed in one dialog
        /// transaction.
        /// </summary>
        private DejaVu.UndoRedo<string> _descriptionStart = new DejaVu.UndoRedo<string>("");
        private DejaVu.UndoRedo<string> _descriptionEnd = new DejaVu.UndoRedo<string>("");
        private string _loopLabel; // Labelname des Schleifenanfangs
        private DiagramPanel _panel;
        /// <summary>
        /// A new loop starts infinite with the test at the head and a count of 1.
        /// </summary>
        private DejaVu.UndoRedo<enLoopMode> _loopMode = new DejaVu.UndoRedo<enLoopMode>(enLoopMode.INFINITE);
        private DejaVu.UndoRedo<enLoopTestPosition> _loopTestPosition = new DejaVu.UndoRedo<enLoopTestPosition>(enLoopTestPosition.HEAD);
        private DejaVu.UndoRedo<uint> _numberOfLoops = new DejaVu.UndoRedo<uint>(1);
        private DejaVu.UndoRedo<DecisionExpression> _expression = new DejaVu.UndoRedo<DecisionExpression>(new DecisionExpression());
        private DeLoopEnd _loopEnd; //Element das am Ende der Schleife steht
        private DejaVu.UndoRedo<SmartStepDeviceInfo> _selectedDevice = new DejaVu.UndoRedo<SmartStepDeviceInfo>();
        private List<SmartStepDeviceInfo> _devices;

        public DeLoopStart(DiagramPanel dpanel)
            : base()
        {
            // Nominal size 120x30; GetSize widens the whole but never the left half.
            Size = new Size(120, 30);
            Panel = dpanel;
            Expression.Source = new DecisionOperandBase();
            Expression.Operand2 = new ConstantOperand();
            // As with the decision, the panel must already be on a GraphDesignerTabPage or
            // construction throws.
            getDeviceInfoList();
        }

        /// <summary>
        /// Kommentar nach dem Schleifenstart
        /// </summary>
        public string DescriptionStart
        {
            get { return _descriptionStart.Value; }
            set { _descriptionStart.Value = value; }
        }

        /// <summary>
        /// Kommentar nach dem Schleifenende
        /// </summary>
        public string DescriptionEnd
        {
            get { return _descriptionEnd.Value; }
            set { _descriptionEnd.Value = value; }
        }

        /// <summary>
        /// der Label im Spung-Befehl an den Anfang der Schleife
        /// </summary>
        public string LoopLabel
        {
            get { return _loopLabel; }
            set { _loopLabel = value; }
        }

        /// <summary>
        /// das DiagramPanel welches zur Darstellung des Diagrammelementes dient
        /// </summary>
        public DiagramPanel Panel
        {
            get { return _panel; }
            set { _panel = value; }
        }

        /// <summary>
        /// Referenz auf das Schleifenende
        /// </summary>
        public DeLoopEnd LoopEnd
        {
            get { return _loopEnd; }
            set { _loopEnd = value; }
        }

        /// <summary>
        /// Schleifenart INFINITE, NUMBER_LOOPS, CONDITION
        /// </summary>
        public enLoopMode LoopMode
        {
            get { return _loopMode.Value; }
            set { _loopMode.Value = value; }
        }

        /// <summary>
        /// Testposition am Schleifenanfang oder Schleifenende HEAD, TAIL 
        /// </summary>
        public enLoopTestPosition LoopTestPosition
        {
            get { return _loopTestPosition.Value; }
            set { _loopTestPosition.Value = value; }
        }

        /// <summary>
        /// die Anzahal der Schleifendurchgänge
        /// </summary>
        public uint NumberOfLoops
        {
            get { return _numberOfLoops.Value; }
            set { _numberOfLoops.Value = value; }
        }

        /// <summary>
        /// das Expression Objekt falls die Schleifenart Bedingungsgestüert ist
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
        /// prüft ob das Element richtig eingestellt ist
        /// </summary>
        /// <returns>gibt true wenn alles okay ist</returns>
        public override bool IsDefinitionOk()
        {
            if (LoopMode == enLoopMode.CONDITION)
            {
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
            else return true;
        }

        /// <summary>
        /// die Methode erstellt eine tiefe Kopie des Objektes
        /// </summary>
        /// <returns>gibt das neu erstellte Objekt zurück als object</returns>
        public override object Clone()
        {
            // Clone shares the panel and copies all settings except LoopEnd and label; Expression
            // must not be null here.
            DeLoopStart clone = new DeLoopStart(Panel);
            clone.DescriptionStart = DescriptionStart;
            clone.DescriptionEnd = DescriptionEnd;
            clone.LoopMode = LoopMode;
            clone.LoopTestPosition = LoopTestPosition;
            clone.NumberOfLoops = NumberOfLoops;
            clone.Expression = (DecisionExpression)this.Expression.Clone();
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
            DialogLoopProperties newDialog = new DialogLoopProperties(tabPage);
            newDialog.LoopMode = LoopMode;
            newDialog.LoopTestPosition = LoopTestPosition;
            newDialog.NumberOfLoops = NumberOfLoops;
            // The dialog edits the expression it is given in place, so it gets a copy: Cancel then
            // leaves the element as it was, and OK hands a new expression to the undo command.
            newDialog.Expression = (DecisionExpression)Expression.Clone();
            newDialog.CommentStart = DescriptionStart;
            newDialog.CommentEnd = DescriptionEnd;
            getDeviceInfoList();
            newDialog.Devices = Devices;
            newDialog.SelectedDevice = SelectedDevice;
            if (newDialog.ShowDialog() == DialogResult.OK)
            {
                using (UndoRedoManager.Start("SetParameter DeLoopStart"))
                {
                    LoopMode = newDialog.LoopMode;
                    LoopTestPosition = newDialog.LoopTestPosition;
                    NumberOfLoops = newDialog.NumberOfLoops;
                    Expression = newDialog.Expression;
                    DescriptionStart = newDialog.CommentStart;
                    DescriptionEnd = newDialog.CommentEnd;
                    SelectedDevice = newDialog.SelectedDevice;
                    UndoRedoManager.Commit();
                }
                newDialog.Dispose();
                if (Panel != null)
                    this.Panel.Invalidate();
                return DialogResult.OK;
            }
            newDialog.Dispose();
            return DialogResult.Cancel;
        }

        /// <summary>
        /// die Methode erstellt den Code für das Element
        /// </summary>
        /// <param name="cg">Hier abgelegt wo das Programm erstellt werden soll</param>
        /// <returns>Array mit den Textzeilen</returns>
        public override string[] WriteCode(CodeGenerator cg)
        {
            List<string> cl = new List<string>();
            // A new label is taken on every code generation, so the matching loop end has to read
            // LoopLabel after this block's code is written.
            LoopLabel = cg.GetNextLoopname();
            cl.Add("");
            switch (LoopMode)
            {
                case enLoopMode.INFINITE:
                    {
                        cl.Add(String.Format("{0,-50}// LoopStart", LoopLabel));
                        break;
                    }
                case enLoopMode.NUMBER_LOOPS:
                    {
                        // The loop count is held in R15; its old value is pushed first so it can
                        // be restored at loop end.
                        string param = String.Format("R15, {0}", NumberOfLoops);
                        cl.Add(String.Format("{0,-8}{1,-8}{2,-34}// LoopStart", "", "PUSH", "R15"));
                        cl.Add(String.Format("{0,-8}{1,-8}{2,-34}", "", "MOVI.L", param));
                        // The label follows the counter setup so that jumps back do not reload the
                        // count.
                        cl.Add(LoopLabel);
                        break;
                    }
                case enLoopMode.CONDITION:
                    {
                        // With a head test the condition is checked on entry; a match jumps to the
                        // exit label LoopLabel + "_e", e.g. "L3_e".
                        if (LoopTestPosition == enLoopTestPosition.HEAD)
                        {
                            cl.Add(String.Format("{0,-50}// LoopStart", LoopLabel));
                            // Same register convention as the decision: Source in R0, Operand2 in
                            // R1.
                            Expression.Source.AddCodeLines(cl, "R0", "", Panel, SelectedDevice, cg);
                            Expression.Operand2.AddCodeLines(cl, "R1", "", Panel, SelectedDevice, cg);
                            cl.Add(String.Format("{0,-8}{1,-8}{2,-34}", "", "CMP", "R0, R1"));
                            string jump = "";
                            switch (Expression.Operator)
                            {
                                case enDecisionOperator.EQUAL: jump = "JMPEQ"; break;
                                case enDecisionOperator.NOT_EQUAL: jump = "JMPNEQ"; break;
                                case enDecisionOperator.LOWER: jump = "JMPL"; break;
                                case enDecisionOperator.LOWER_OR_EQUAL: jump = "JMPLE"; break;
                                case enDecisionOperator.HIGHER: jump = "JMPH"; break;
                                case enDecisionOperator.HIGHER_OR_EQUAL: jump = "JMPHE"; break;
                            }
                            string labelname = LoopLabel + "_e";
                            cl.Add(String.Format("{0,-8}{1,-8}{2,-34}", "", jump, labelname));
                        }
                        else
                        {
                            cl.Add(String.Format("{0,-50}// LoopStart", LoopLabel));
                        }
                        break;
                    }
            }
            return cl.ToArray();
        }


        /// <summary>
        /// zeichnet das Element auf das angegebene Graphic
        /// </summary>
        /// <param name="g">Graphic auf das der Baustein gezeichnet werden soll</param>
        /// <param name="pos">Positon des Bausteins</param>
        public override void Render(Graphics g, Point pos)
        {
            int xPos = pos.X;
            pos.X = pos.X - Size.Width / 2;
            int yPos = pos.Y + Size.Height / 2;
            Location = pos;
            if (g == null)
                return;
            System.Drawing.Drawing2D.GraphicsPath p = GraphRenderer.CreateLoopStart(Size, Location);
            Brush brush = new SolidBrush(Color.LightGray);
            g.FillPath(brush, p);


            Pen pen;
            if (State == ElementState.SELECTED)
                pen = new Pen(Brushes.Red, 2);
            else
                pen = new Pen(Color.Gray);
            g.DrawPath(pen, p);
            Font font = new Font("Verdana", 8);

            // Labels and the exit expression are shown only for a head test; a tail-tested loop
            // shows just its comment.
            if (LoopTestPosition == enLoopTestPosition.HEAD)
            {
                string Label = "";
                switch (LoopMode)
                {
                    case enLoopMode.INFINITE: Label = "n=∞"; break;
                    case enLoopMode.NUMBER_LOOPS: Label = String.Format("n={0}", NumberOfLoops); break;
                    case enLoopMode.CONDITION: Label = "condition"; break;
                }

                Point ptText = new Point();
                SizeF labelSize = g.MeasureString(Label, font);
                ptText.X = xPos - (int)labelSize.Width / 2;
                ptText.Y = yPos - (int)labelSize.Height / 2;
                g.DrawString(Label, font, Brushes.Black, ptText);

                // The exit expression is written below the block, right of the centre line.
                if (Label == "condition")
                {
                    bool errorFound = false;
                    ptText.X = xPos + 2;
                    ptText.Y = pos.Y + this.Size.Height;
                    string exprString = "Exit: " + GraphRenderer.createStringFromExpression(this.Expression, out errorFound);
                    Color c = Color.DarkOrange;
                    if (errorFound) c = Color.Red;
                    GraphRenderer.DrawTextLabel(g, exprString, font, ptText, c);
                }
            }

            if (DescriptionStart != "")
            {
                GraphRenderer.DrawCommentLabel(g, DescriptionStart, font, Location, Size);
            }
            font.Dispose();
            pen.Dispose();
            brush.Dispose();
            p.Dispose();
            base.Render(g, pos);

        }

        /// <summary>
        /// die Methode errechnet die Größe des Elementes in Pixel
        /// </summary>
        /// <param name="g">Das aktuell zu verwendende Graficobjekt</param>
        /// <param name="side">Seite für die Breitenberechnung wichtig bei verzweigungen</param>
        /// <returns>gibt die Größe des Elementes in Pixel zurück als Size</returns>
        public override Size GetSize(Graphics g, enPathWidthSide side)
        {
            int expressionwidth = 0;
            if (LoopMode == enLoopMode.CONDITION && LoopTestPosition == enLoopTestPosition.HEAD)
            {
                bool errorFound = false;
                string exprString = "Exit: " + GraphRenderer.createStringFromExpression(this.Expression, out errorFound);
                using (Font font = new Font("Verdana", 8))
                    expressionwidth = (int)g.MeasureString(exprString, font).Width;
                // Dividing and multiplying by 10 rounds the text width down to a multiple of 10,
                // e.g. 137 becomes 130.
                expressionwidth = expressionwidth / 10;
                expressionwidth = expressionwidth * 10;
            }

            int extraWidth = 0;
            if (DescriptionStart != "") extraWidth = 110;
            // The right side grows by the larger of the expression width and the 110-pixel comment
            // width.
            extraWidth = expressionwidth > extraWidth ? expressionwidth : extraWidth;
            int width = Size.Width;
            switch (side)
            {
                case enPathWidthSide.All:
                    width += extraWidth;
                    break;
                case enPathWidthSide.Left:
                    width = width / 2;
                    break;
                case enPathWidthSide.Right:
                    // Right side is half the block or the extra width, whichever is larger: with
                    // 120 and 130 that gives 130, not 60 + 130.
                    width = width / 2 > extraWidth ? width / 2 : extraWidth;
                    break;
            }

            return new Size(width, Size.Height);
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
            writer.WriteElementString("type", "loopstart");
            writer.WriteElementString("descriptionstart", DescriptionStart);
            writer.WriteElementString("descriptionend", DescriptionEnd);
            // Written through ToString, so the stored text is the enum member name.
            writer.WriteElementString("loopmode", LoopMode.ToString());
            writer.WriteElementString("looptstpos", LoopTestPosition.ToString());
            writer.WriteElementString("numberlps", NumberOfLoops.ToString());
            if (Expression != null)
                Expression.WriteToXml(writer);
            // As in DeWaitFor, devname is omitted when no device is set.
            if (SelectedDevice != null) writer.WriteElementString("devname", SelectedDevice.Name);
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
                XmlElement child = node["descriptionstart"];
                if (child != null)
                {
                    DescriptionStart = child.InnerText;
                }
                child = node["descriptionend"];
                if (child != null)
                {
                    DescriptionEnd = child.InnerText;
                }
                child = node["loopmode"];
                if (child != null)
                {
                    switch (child.InnerText)
                    {
                        // SaveToXml writes the enum names, "INFINITE" for the endless loop.
                        case "INFINIT":
                        case "INFINITE": LoopMode = enLoopMode.INFINITE; break;
                        case "NUMBER_LOOPS": LoopMode = enLoopMode.NUMBER_LOOPS; break;
                        case "CONDITION": LoopMode = enLoopMode.CONDITION; break;
                    }
                }

                child = node["looptstpos"];
                if (child != null)
                {
                    switch (child.InnerText)
                    {
                        case "HEAD": LoopTestPosition = enLoopTestPosition.HEAD; break;
                        case "TAIL": LoopTestPosition = enLoopTestPosition.TAIL; break;
                    }
                }

                child = node["numberlps"];
                if (child != null)
                {
                    uint result;
                    // Text that does not parse as uint leaves the count unchanged.
                    if (uint.TryParse(child.InnerText, out result))
                    {
                        NumberOfLoops = result;
                    }
                }
                XmlNode expr = node["expression"];
                if (expr != null)
                {
                    // A stored expression replaces the one from the constructor, which the
                    // constructor had already given operands.
                    Expression = new DecisionExpression();
                    Expression.ReadFromXmlNode(expr);
                }
                child = node["devname"];
                if (child != null)
                {
                    SmartStepDeviceInfo dev = new SmartStepDeviceInfo();
                    dev.Name = child.InnerText;
                    SelectedDevice = dev;
                }
            }
        }

        /// <summary>
        /// nachdem das Projekt geladen wurde muessen die Devices wieder eingetragen werden
        /// </summary>
        public override void ProjektLoadComplete()
        {
            getDeviceInfoList();
            // A loop saved without a device takes Devices[0]; with no board listed the loop stays
            // without one.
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
                SelectedDevice = Devices[0];
            }
        }

        /// <summary>
        /// holt sich die DeviceInfoListe vom mainForm ab
        /// </summary>
        private void getDeviceInfoList()
        {
            GraphDesignerTabPage tab = (GraphDesignerTabPage)Panel.Parent;
            if (tab.TheDesigner.GetDevices != null)
                Devices = tab.TheDesigner.GetDevices.Invoke();
        }
    }
}
