/*
 * Connection is one transition arrow in a state diagram, drawn from an output connection point to
 * an input connection point as a curve through a draggable middle handle. GenerateWires turns the
 * two endpoints and DragPoint into the three curve points and the handle rectangle, which Render,
 * ContainsPoint and Drag then use. DragPoint is an offset from the output point, so the handle
 * follows when either state moves. WriteToXml and ReadFromXml persist the signal name, handle
 * offset, label, alignment and decision expression. ShowPropertyDialog edits these inside one
 * undo/redo transaction.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using System.Windows;
using System.Windows.Forms;
using DiagramLib;
using DiagramLib.StateDiagram.Dialoge;
using DejaVu;

namespace DiagramLib.StateDiagram
{
    public class Connection
    {
        private string _signalName;
        private string _label;
        private ConnectionPoint _inputConnectionPoint;
        private ConnectionPoint _outputConnectionPoint;
        private bool _isSelected;

        private enAlign _align = enAlign.Right;

        /// <summary>
        /// Held in an UndoRedo wrapper so that assignments through the Expression property can be
        /// reverted by the UndoRedoManager transaction opened in ShowPropertyDialog.
        /// </summary>
        private UndoRedo<DecisionExpression> _expression = new UndoRedo<DecisionExpression>(new DecisionExpression());

        /// <summary>
        /// Start (output point), middle (handle) and shortened end (near the input point) of the
        /// drawn curve, filled by GenerateWires.
        /// </summary>
        private Point[] curvePoint = new Point[3];
        private Point _dragPoint = Point.Empty;
        /// <summary>
        /// Stays empty until GenerateWires runs, so ContainsPoint reports no hit for a connection
        /// whose wires were never generated.
        /// </summary>
        private Rectangle handleRectangle = Rectangle.Empty;

        /// <summary>
        /// Drag origin captured by StartDrag; ReadFromXml also writes here, so a Drag without a
        /// prior StartDrag starts from the loaded offset or from zero.
        /// </summary>
        private int dragStartX = 0;
        private int dragStartY = 0;

        /// <summary>
        /// Gives every new connection a default expression with a base source operand and a
        /// constant second operand.
        /// </summary>
        public Connection()
        {
            this.Expression.Source = new DecisionOperandBase();
            this.Expression.Operand2 = new ConstantOperand();
        }

        #region Properties
        public string SignalName
        {
            get { return _signalName; }
            set { _signalName = value; }
        }

        public string Label
        {
            get { return _label; }
            set { _label = value; }
        }

        public enAlign Align
        {
            get { return _align; }
            set { _align = value; }
        }

        public DecisionExpression Expression
        {
            get { return _expression.Value; }
            set { _expression.Value = value; }
        }

        public Point DragPoint
        {
            get { return _dragPoint; }
            set { _dragPoint = value; }
        }

        public ConnectionPoint InputConnectionPoint
        {
            get { return _inputConnectionPoint; }
            set { _inputConnectionPoint = value; }
        }

        public ConnectionPoint OutputConnectionPoint
        {
            get { return _outputConnectionPoint; }
            set { _outputConnectionPoint = value; }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; }
        }

        #endregion

        /// <summary>
        /// A non-empty modifySignalName is prefixed to the stored name, e.g. "A_" + "Sig_3" is
        /// written as "A_Sig_3"; the in-memory SignalName is left unchanged.
        /// </summary>
        public void WriteToXml(XmlWriter writer, string modifySignalName)
        {
            writer.WriteStartElement("Connection");

            if( string.IsNullOrEmpty(modifySignalName) )
                writer.WriteElementString("signalname", this.SignalName);
            else writer.WriteElementString("signalname", modifySignalName + this.SignalName);

            writer.WriteElementString("dpx", this.DragPoint.X.ToString() );                
            writer.WriteElementString("dpy", this.DragPoint.Y.ToString());
            writer.WriteElementString("label", this.Label );
            writer.WriteElementString("align", this.Align.ToString() );
            this.Expression.WriteToXml(writer);

            writer.WriteEndElement();        
        }

        public void ReadFromXml(XmlNode node)
        {
            XmlElement element = node["signalname"];
            if (element != null)
            {
                this.SignalName = element.InnerText;
                // Keeps the panel's shared signal counter ahead of loaded names: "Sig_7" parses to
                // 7, so a counter of 5 becomes 8, while a counter of 9 is left alone.
                if (SignalName.StartsWith("Sig_"))
                {
                    string sub = SignalName.Remove(0, 4);
                    int nsig;
                    if (int.TryParse(sub, out nsig))
                    {
                        if (nsig >= StateDiagramPanel.nextNewSignalNumber )
                            StateDiagramPanel.nextNewSignalNumber = nsig + 1;                        
                    }
                }
                        
            }

            element = node["dpx"];
            if (element != null)
                dragStartX = int.Parse(element.InnerText);

            element = node["dpy"];
            if (element != null)
                dragStartY = int.Parse(element.InnerText);

            // An offset of (0,0) leaves DragPoint as Point.Empty, so GenerateWires computes a
            // fresh default position instead of placing the handle on the output point.
            if( dragStartX != 0 || dragStartY != 0 )
                this.DragPoint = new Point(dragStartX, dragStartY );

            element = node["label"];
            if (element != null)
            {
                this.Label = element.InnerText;                
            }

            element = node["align"];
            if (element != null)
            {
                enAlign al;
                if (Enum.TryParse<enAlign>(element.InnerText, out al))
                    Align = al;
            }
            

            // Only a present expression element replaces the expression; otherwise the
            // constructor's default is kept.
            XmlElement exprel = node["expression"];
            if (exprel != null)
            {
                this.Expression = new DecisionExpression();
                this.Expression.ReadFromXmlNode(exprel);
            }
        }

        public bool ContainsPoint(Point p)
        {
            if (!handleRectangle.IsEmpty)
            {
                if (handleRectangle.Contains(p))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Does nothing until both endpoints are attached. When DragPoint is empty it is set to
        /// half the distance towards the input point: output (100,100), input (200,160) gives
        /// (50,30) and a middle point of (150,130).
        /// </summary>
        public void GenerateWires()
        {
            if (this.OutputConnectionPoint != null && this.InputConnectionPoint != null)
            {
                Point cp = InputConnectionPoint.GetClientPoint();
                Point sp = OutputConnectionPoint.GetClientPoint();

                if (DragPoint == Point.Empty)
                {
                    int x = Math.Abs(sp.X - cp.X) / 2;
                    int y = Math.Abs(sp.Y - cp.Y) / 2;
                    if (sp.X > cp.X)
                        x = -x;
                    if (sp.Y > cp.Y)
                        y = -y;

                    this.DragPoint = new Point(x, y);
                }
                curvePoint[0].X = sp.X;
                curvePoint[0].Y = sp.Y;

                Point middlePoint = new Point(sp.X + DragPoint.X, sp.Y + DragPoint.Y);

                // Pulls the curve's end back 40 pixels from the input point along the line from
                // the middle point. Continuing the example: dx=50, dy=30, dxy≈58.3, so the end
                // becomes (165,139) and the arrow cap lands beside the target rather than on it.
                double dx = Math.Abs(cp.X - middlePoint.X);
                double dy = Math.Abs(cp.Y - middlePoint.Y);

                double dxy = Math.Sqrt(dx * dx + dy * dy);

                double ldiff = (40 / dxy) * dx;
                double ldiffy = (40 / dxy) * dy;

                if (cp.X > middlePoint.X)
                {
                    curvePoint[2].X = (int)(cp.X - ldiff);
                }
                else
                {
                    curvePoint[2].X = (int)(cp.X + ldiff);
                }

                if (cp.Y > middlePoint.Y)
                {
                    curvePoint[2].Y = (int)(cp.Y - ldiffy);
                }
                else
                {
                    curvePoint[2].Y = (int)(cp.Y + ldiffy);
                }

                curvePoint[1] = middlePoint;

                // A 10x10 hit and draw box centred on the middle point.
                handleRectangle = new Rectangle(curvePoint[1].X - 5, curvePoint[1].Y - 5, 10, 10);
            }
        }

        /// <summary>
        /// Draws in red when selected, black otherwise. The pen, brush, font and arrow cap are
        /// created per call and disposed at the end.
        /// </summary>
        public void Render(Graphics g, bool showDetails)
        {
            Pen p;
            if (IsSelected)
                p = new Pen(Color.Red);
            else p = new Pen(Color.Black);

            Brush b = new SolidBrush(Color.LightGray);
            Font f = new Font("Verdana", 8);
            
            System.Drawing.Drawing2D.AdjustableArrowCap arrowEndCap = new System.Drawing.Drawing2D.AdjustableArrowCap(4.0f, 6.0f );

            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            p.CustomEndCap = arrowEndCap;

            g.DrawCurve(p, curvePoint);
            g.FillRectangle(b, this.handleRectangle);
            g.DrawRectangle(p, handleRectangle);
            
            if (Label != null )
            {
                // The label anchor is the handle centre: output point plus DragPoint. It is
                // vertically centred, then moved by Align; for example, Right places its left edge
                // 10 pixels past the handle.
                Point cp = this.OutputConnectionPoint.GetClientPoint();
                int x = cp.X + DragPoint.X;
                int y = cp.Y + DragPoint.Y;

                SizeF s = g.MeasureString(this.Label, f);

                y = y - (int)(s.Height / 2);

                switch (this.Align)
                {
                    case enAlign.Left:
                        x = x - (int)(s.Width + 10);
                        break;
                    case enAlign.Right:
                        x = x + 10;
                        break;
                    case enAlign.Top:
                        // Top and Bottom shift by half the text height plus 10 and centre the text
                        // horizontally on the handle.
                        y = y - (int)((s.Height/2) + 10);
                        x = x - (int)(s.Width / 2);
                        break;
                    case enAlign.Bottom:
                        y = y + (int)((s.Height / 2) + 10);
                        x = x - (int)(s.Width / 2);
                        break;                    
                }

                g.DrawString(Label, f, Brushes.Black, x,y);
            }
            f.Dispose();
            b.Dispose();
            p.Dispose();
            arrowEndCap.Dispose();
        }

        /// <summary>
        /// Marks the name with a "#del" prefix and detaches the connection from both endpoint
        /// lists, so neither point references it afterwards.
        /// </summary>
        internal void Delete()
        {
            SignalName = "#del" + SignalName;

            if (this.InputConnectionPoint != null)
                this.InputConnectionPoint.ConnectionList.Remove(this);

            if (this.OutputConnectionPoint != null)
                this.OutputConnectionPoint.ConnectionList.Remove(this);
        }

        /// <summary>
        /// Must precede a series of Drag calls; Drag adds the mouse delta to this captured offset
        /// instead of accumulating deltas.
        /// </summary>
        public void StartDrag()
        {
            dragStartX = DragPoint.X;
            dragStartY = DragPoint.Y;
        }

        public void Drag(int diffx, int diffy)
        {            
            // Regenerating immediately keeps the curve, handle box and hit test in step with the
            // new offset.
            DragPoint = new Point(dragStartX + diffx, dragStartY + diffy);
            this.GenerateWires();
        }

        /// <summary>
        /// Needs the input point's owning tab page to create the dialog; without one, only an error
        /// message box is shown.
        /// </summary>
        public void ShowPropertyDialog()
        {
            if (this.InputConnectionPoint != null)
            {
                GraphDesignerTabPage p = this.InputConnectionPoint.Parent.ParentPanel.ParentTabPage;
                if (p != null)
                {
                    DialogConnection dc = new DialogConnection(p);
                    dc.Expression = Expression;
                    dc.Label = Label;
                    dc.Align = Align;

                    if( dc.ShowDialog() == DialogResult.OK )
                    {
                        // The three assignments share one transaction, so a single undo reverts
                        // the dialog's changes.
                        using( UndoRedoManager.Start("SetParameter StateConnection") )
                        {
                            Expression = dc.Expression;
                            Label = dc.Label;
                            Align = dc.Align;
                            UndoRedoManager.Commit();
                        }
                    }
                    dc.Dispose();
                }
                else
                    System.Windows.Forms.MessageBox.Show("Der Dialog konnte aufgrund eines internen Fehlers nicht angezeigt werden.");
            }
            else 
                System.Windows.Forms.MessageBox.Show("Der Dialog konnte aufgrund eines internen Fehlers nicht angezeigt werden.");

        }
    }
}
