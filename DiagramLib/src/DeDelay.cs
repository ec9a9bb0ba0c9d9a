using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Xml;
using DejaVu;
using DiagramLib.Dialoge;
using DiagramLib.Properties;

namespace DiagramLib
{
    /// <summary>
    /// The class contains the physical DiagramElement "Delay". It provides all needed methods for full implementation
    /// of the diagram element. It will be added system wide in the user interface by using the diagram element ToolStrip.
    /// </summary>
    [Serializable]
    class DeDelay : DiagramElement
    {
        /// <summary>
        /// Holds the parent panel; it is used only to repaint after a dialog edit and is passed on
        /// to operand code generation.
        /// </summary>
        private DiagramPanel _panel;
        /// <summary>
        /// Wrapped in UndoRedo so that changes made inside an UndoRedoManager transaction can be
        /// undone and redone.
        /// </summary>
        private DejaVu.UndoRedo<String> _description = new UndoRedo<string>("");                     // holds description of the delay     
        /// <summary>
        /// Starts as a ConstantOperand, so a freshly placed delay renders and generates code
        /// without first being configured.
        /// </summary>
        private DejaVu.UndoRedo<DecisionOperandBase> _sourceObject = new UndoRedo<DecisionOperandBase>(new ConstantOperand());

        /// <summary>
        /// Constructor will set minimum size for the graph element and set link to parent diagram panel control.
        /// </summary>
        /// <param name="dpanel">DiagramPanel to use with this instance of the delay object.</param>
        public DeDelay(DiagramPanel dpanel)
        {
            // Fixed box size; Render centres on it and GetSize derives its layout widths from it.
            Size = new System.Drawing.Size(120, 40);
            Panel = dpanel;
        }

        // Properties of the delay.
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
        /// Property get or set SourceObject
        /// </summary>
        public DecisionOperandBase SourceObject
        {
            get { return _sourceObject.Value; }
            set { _sourceObject.Value = value; }
        }

        #endregion "Properties"

        /// <summary>
        /// Method will clone the delay object. It will return a new instance of type DeDelay.
        /// </summary>
        /// <returns>new instance of DeDelay</returns>
        public override Object Clone()
        {
            // The clone shares the same panel, and its description and operand live in their own
            // UndoRedo fields.
            DeDelay de = new DeDelay(Panel);
            de.Description = Description;
            // The operand is cloned, so later edits to the copy leave this element untouched.
            if (SourceObject != null)
                de.SourceObject = (DecisionOperandBase)SourceObject.Clone();
            return de;
        }

        /// <summary>
        /// Opens dialoge "Delay" to set corresponding parameters.
        /// </summary>
        /// <returns>Result of selected dialoge button.</returns>
        public override System.Windows.Forms.DialogResult ShowDialog(GraphDesignerTabPage tabPage)
        {
            DialogDelayProperties ds = new DialogDelayProperties(tabPage);

            // The dialog works on the current values; nothing on the element changes until OK is
            // pressed.
            ds.SourceObject = SourceObject;
            ds.Comment = Description;

            if (ds.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Both assignments sit in one transaction, so a single undo step restores
                // description and operand together.
                using (UndoRedoManager.Start("SetParameter DeDelay"))
                {
                    Description = ds.Comment;
                    SourceObject = ds.SourceObject;
                    UndoRedoManager.Commit();
                }
                ds.Dispose();

                // Panel may be null; the repaint is needed so the new time or symbol appears at
                // once.
                if (Panel != null)
                    Panel.Invalidate();

                return System.Windows.Forms.DialogResult.OK;
            }
            ds.Dispose();
            // Any result other than OK is reported as Cancel and leaves the element unchanged.
            return System.Windows.Forms.DialogResult.Cancel;
        }

        /// <summary>
        /// Method create a string array with all generated codelines&Comments.
        /// It will be used through the process of code generation.
        /// </summary>
        /// <param name="cg">The code generator in use.</param>
        /// <returns>string array with all generated lines of code</returns>
        public override String[] WriteCode(CodeGenerator cg)
        {
            // Marks the delay utility as used for this code generation run; both branches end in a
            // call to _utils_delay.
            cg.Util_Delay_Used = true;
            List<String> AssemblerLines = new List<String>();
            // A constant is loaded directly as an immediate. For Value 500 this gives "MOVI.L  R0,
            // 500" in an 8/8/34 column layout, followed by the call.
            if (SourceObject is ConstantOperand)
            {
                String MoviString = String.Format("R0, {0}", ((ConstantOperand)SourceObject).Value);
                return new String[]
                    {String.Format("{0,-8}{1,-8}{2,-34}// Delay", "", "MOVI.L", MoviString),
                     String.Format("{0,-8}{1,-8}{2}", "", "CALL", "_utils_delay")};
            }
            else
            {
                // The operand writes its own load sequence with R0 as the target, because
                // _utils_delay takes the delay time in R0.
                SourceObject.AddCodeLines(AssemblerLines, "R0", "Delay", Panel, (Panel.Parent as GraphDesignerTabPage).TheDesigner.HostDevice, cg);
                // Call the utility delay function
                AssemblerLines.Add(String.Format("{0,-8}{1,-8}{2}", "", "CALL", "_utils_delay"));      // R0 contains delay time

                return AssemblerLines.ToArray();
            }
        }

        /// <summary>
        /// This is the renderer for the delay diagram element. When it comes to adding new diagram 
        /// elements, here is the place to start, where the new graph representation will be drawn.
        /// </summary>
        /// <param name="g">The graphics to use for drawing.</param>
        /// <param name="pos">Position this delay will be displayed.</param>
        public override void Render(System.Drawing.Graphics g, System.Drawing.Point pos)
        {
            // pos arrives as the top centre of the element; it is turned into the top-left corner
            // and stored as Location. For width 120 and pos.X 300, the left edge is 240.
            int centerX = pos.X;
            pos.X = pos.X - Size.Width / 2;
            int centerY = pos.Y + Size.Height / 2;
            // Location is updated before the null check, so layout stays correct even when nothing
            // is drawn.
            Location = pos;
            // Draw nothing if there is no valid graphics.
            if (g == null) return;

            System.Drawing.Drawing2D.GraphicsPath path = GraphRenderer.CreateRoundedRectangle(Size, Location);
            Brush mybrush = new SolidBrush(Color.LightGray);
            Pen mypen;
            if (State == ElementState.SELECTED)
                mypen = new Pen(Brushes.Red, 2);
            else
                mypen = new Pen(Color.Gray);
            g.FillPath(mybrush, path);
            g.DrawPath(mypen, path);

            Font font = new Font("Verdana", 8);

            // The clock icon is 20x20, placed 4 px from the left edge and centred vertically.
            Point ptiStart = new Point(pos.X + 4, centerY - 10);
            Rectangle ptRect = new Rectangle(ptiStart, new Size(20, 20));
            g.DrawImage(Resources.clock, ptRect);

            string data = "";
            if (SourceObject is ConstantOperand)
            {
                // Constants are shown in milliseconds, for example "500ms"; any other operand is
                // shown as its symbol name in brackets.
                data = String.Format("{0}ms", ((ConstantOperand)SourceObject).Value);
            }
            else
            {
                data = "[" + SourceObject.SymbolName + "]";
            }
            SizeF s = g.MeasureString(data, font);
            ptiStart.X = centerX - (int)s.Width / 2;
            // Text is centred, but it never starts closer than 26 px to the left edge. That keeps
            // it clear of the icon, which spans 4 to 24 px.
            if (ptiStart.X - pos.X < 26) ptiStart.X = pos.X + 26;
            ptiStart.Y = centerY - (int)s.Height / 2;
            g.DrawString(data, font, Brushes.Black, ptiStart);

            // The side label is drawn only for a non-empty description; GetSize reserves extra
            // width under the same condition.
            if (Description != "")
            {
                GraphRenderer.DrawCommentLabel(g, Description, font, Location, Size);
            }
            font.Dispose();
            mypen.Dispose();
            mybrush.Dispose();
            path.Dispose();
            // The base class draws whatever it adds on top, using the adjusted top-left pos.
            base.Render(g, pos);
        }

        public override object GetElement(Point position)
        {
            return base.GetElement(position);
        }

        public override void SaveToXml(XmlWriter writer)
        {
            // The operand is nested inside an object element and read back by LoadFromXml. When
            // the operand is null, an empty object element is still written.
            writer.WriteStartElement("element");
            writer.WriteElementString("type", "delay");
            writer.WriteElementString("description", Description);
            writer.WriteStartElement("object");
            if(SourceObject!=null)
                SourceObject.WriteToXml(writer);
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        /// <summary>
        /// Missing elements leave the current values as they are, and a null node is ignored.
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

                //Read node assignment
                dnode = node["timems"];
                if (dnode != null)
                {
                    SourceObject = new ConstantOperand();
                    ((ConstantOperand)SourceObject).Value = UInt32.Parse(dnode.InnerText);
                }
                XmlNode onode = node["object"];
                if (onode != null)
                {
                    dnode = onode["optype"];
                    if (dnode != null)
                    {
                        // An unrecognised optype keeps the existing operand, and the node is then
                        // read into it.
                        switch (dnode.InnerText)
                        {
                            case "variable":
                                SourceObject = new VariableOperand();
                                break;

                            case "constant":
                                SourceObject = new ConstantOperand();
                                break;
                        }
                    }
                    if (SourceObject != null)
                        SourceObject.ReadFromXmlNode(onode);
                }
            }
        }

        /// <summary>
        /// Widths in px for a 120-wide box. All gives 120, or 230 with a description. Left gives
        /// 60. Right gives 60, or 170 with a description.
        /// </summary>
        public override Size GetSize(Graphics g, enPathWidthSide side)
        {
            // Room reserved for the comment label drawn to the right of the box.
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
