/*
 * Emits code that sets a numbered output from a source operand, which can be a constant, a digital
 * input, a variable, a timer or a state. Output is a zero-based index that appears as Output + 1
 * both in the caption and in the generated OUTI or OUT instruction. The caption is cached in
 * renderString and rebuilt whenever Output or SourceObject is assigned and after loading, and
 * Render sizes the shape to fit it. Settings live in UndoRedo fields, so dialog edits made inside
 * a transaction can be undone.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml;
using DiagramLib.Dialoge;
using IP.Components;
using DejaVu;

namespace DiagramLib
{
    public class DeSetOutput : DiagramElement
    {
        #region private variables

        private DiagramPanel _panel;
        private UndoRedo<string> _description = new UndoRedo<string>("");
        private UndoRedo<int> _output = new UndoRedo<int>();
        /// <summary>
        /// A new element starts with a ConstantOperand as its source.
        /// </summary>
        private UndoRedo<DecisionOperandBase> _sourceObject = new UndoRedo<DecisionOperandBase>(new ConstantOperand());
        private const int standardWidth = 140;
        /// <summary>
        /// Holds the caption that Render draws; the constructor replaces the initial value at once.
        /// </summary>
        private string renderString = "Undefined";

        #endregion


        #region constructor / destructor

        public DeSetOutput(DiagramPanel dpanel)
        {
            Size = new Size(standardWidth, 40);
            Panel = dpanel;
            createRenderString();
        }

        #endregion


        #region public properties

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

        public int Output
        {
            get { return _output.Value; }
            set
            {
                _output.Value = value;
                createRenderString();
            }
        }

        public DecisionOperandBase SourceObject
        {
            get { return _sourceObject.Value; }
            set
            {
                _sourceObject.Value = value;
                createRenderString();
            }
        }
        #endregion


        #region private methods

        /// <summary>
        /// A constant shows only 0 or 1, with any non-zero value shown as 1. A digital input gets a
        /// leading ! when inverted, so Output 2 with an inverted input named IN3 gives Out3 = !IN3.
        /// Any other type, or a null source, shows undefined.
        /// </summary>
        private void createRenderString()
        {
            if (SourceObject is ConstantOperand)
            {
                renderString = string.Format("Out{0} = {1}", Output + 1, (SourceObject as ConstantOperand).Value == 0 ? "0" : "1");
            }
            else if (SourceObject is DigitalInputOperand)
            {
                renderString = string.Format("Out{0} = {2}{1}", Output + 1, SourceObject.SymbolName,
                                    (SourceObject as DigitalInputOperand).Invert ? "!" : "");
            }
            else if (SourceObject is VariableOperand || SourceObject is TimerOperand || SourceObject is StateOperand)
            {
                renderString = string.Format("Out{0} = {1}", Output + 1, SourceObject.SymbolName);
            }
            else
                renderString = string.Format("Out{0} = {1}", Output + 1, "undefined");
        }
        #endregion

        /// <summary>
        /// Only a missing source operand makes the definition invalid.
        /// </summary>
        public override bool IsDefinitionOk()
        {
            if (SourceObject == null) return false;
            else return true;
        }

        /// <summary>
        /// Output is assigned before SourceObject, and each setter rebuilds the caption, so the
        /// clone's caption ends up matching its final settings. The operand goes through its own
        /// Clone. A null source leaves the clone's default ConstantOperand in place.
        /// </summary>
        public override object Clone()
        {
            DeSetOutput o = new DeSetOutput(Panel);
            o.Description = Description;
            o.Output = Output;
            if (SourceObject != null)
                o.SourceObject = (DecisionOperandBase)SourceObject.Clone();
            return o;
        }

        /// <summary>
        /// gets called by double clicking this element in the designer
        /// </summary>
        public override DialogResult ShowDialog(GraphDesignerTabPage tabPage)
        {
            // The combo box index maps straight to the zero-based Output. On OK all three values
            // are written back in one transaction, and the dialog is disposed on both paths.
            DialogSetOutputProperties dlg = new DialogSetOutputProperties(tabPage);
            dlg.comboBoxOutput.SelectedIndex = Output;
            dlg.SourceObject = SourceObject;
            dlg.Comment = Description;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // we have changed an UndoRedoValue in a transaction...
                using (UndoRedoManager.Start("SetParameter DeSetOutput"))
                {
                    Output = dlg.comboBoxOutput.SelectedIndex;
                    SourceObject = dlg.SourceObject;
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

        /// <summary>
        /// A null source emits no lines. A constant becomes one OUTI with 0 or 1, so Output 0 with
        /// constant 5 gives OUTI 1, 1. Any other operand first adds its own lines that load R0,
        /// then OUT copies R0 to the output. This path needs Panel set and its Parent to be a
        /// GraphDesignerTabPage, because the host device comes from that page's designer. The
        /// columns here are 8, 8 and 34 characters wide.
        /// </summary>
        public override string[] WriteCode(CodeGenerator cg)
        {
            List<string> lines = new List<string>();
            if (SourceObject != null)
            {
                if (SourceObject is ConstantOperand)
                {
                    uint cv = (SourceObject as ConstantOperand).Value;
                    string s = string.Format("{0}, {1}", Output + 1, cv == 0 ? 0 : 1);
                    lines.Add(string.Format("{0,-8}{1,-8}{2,-34}// SetOutput", "", "OUTI", s));
                }
                else
                {
                    SourceObject.AddCodeLines(lines, "R0", "SetOutput", Panel, (Panel.Parent as GraphDesignerTabPage).TheDesigner.HostDevice, cg);

                    lines.Add(string.Format("{0,-8}{1,-8}{2,-34}", "", "OUT", (Output + 1).ToString() + ", R0"));
                }
            }
            return lines.ToArray();
        }

        /// <summary>
        /// Measuring the caption needs g, so a null g returns before Location is set. A caption
        /// wider than 100 pixels widens the shape to the text width plus 40, so a 130-pixel caption
        /// gives 170. A narrower caption restores the standard width of 140.
        /// </summary>
        public override void Render(Graphics g, Point pos)
        {
            if (g == null) return;
            Font font = new Font("Verdana", 8);
            SizeF strSize = g.MeasureString(renderString, font);
            if (strSize.Width > 100) Size = new Size((int)strSize.Width + 40, this.Size.Height);
            else if (Size.Width != standardWidth) Size = new Size(standardWidth, this.Size.Height);

            int centerX = pos.X;
            pos.X = pos.X - Size.Width / 2;
            int centerY = pos.Y + Size.Height / 2;
            Location = pos;
            if (g == null)
            {
                return;
            }
            GraphicsPath path = GraphRenderer.CreateInOut(Size, Location);
            Brush brush = new SolidBrush(Color.LightGray);
            g.FillPath(brush, path);
            Pen pen;
            if (State == ElementState.SELECTED)
                pen = new Pen(Brushes.Red, 2);
            else
                pen = new Pen(Color.Gray);
            g.DrawPath(pen, path);
            Point textPos = new Point();
            textPos.X = centerX - (int)strSize.Width / 2;
            textPos.Y = centerY - (int)strSize.Height / 2;
            g.DrawString(renderString, font, Brushes.Black, textPos);

            if (Description != "")
            {
                // This DrawCommentLabel overload takes no colours, unlike the violet call in
                // DeLcdStrOut.
                GraphRenderer.DrawCommentLabel(g, Description, font, Location, Size);
            }
            font.Dispose();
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
        /// The object element is always written, empty when there is no source, so LoadFromXml
        /// finds the same nesting.
        /// </summary>
        public override void SaveToXml(XmlWriter writer)
        {
            writer.WriteStartElement("element");
            writer.WriteElementString("type", "setoutput");
            writer.WriteElementString("description", Description);
            writer.WriteElementString("output", Output.ToString());
            writer.WriteStartElement("object");
            if (SourceObject != null)
                SourceObject.WriteToXml(writer);
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        public override void LoadFromXml(XmlNode node)
        {
            if (node != null)
            {
                XmlElement elem = node["description"];
                if (elem != null)
                {
                    Description = elem.InnerText;
                }
                elem = node["output"];
                if (elem != null)
                {
                    Output = int.Parse(elem.InnerText);
                }
                // optype picks a fresh operand type before its fields are read from the object
                // element. An unknown optype keeps the current operand and reads the fields into
                // it.
                XmlNode objectNode = node["object"];
                if (objectNode != null)
                {
                    elem = objectNode["optype"];
                    if (elem != null)
                    {
                        switch (elem.InnerText)
                        {
                            case "variable":
                                SourceObject = new VariableOperand();
                                break;
                            case "input":
                                SourceObject = new DigitalInputOperand();
                                break;
                            case "constant":
                                SourceObject = new ConstantOperand();
                                break;
                            case "timer":
                                SourceObject = new TimerOperand();
                                break;
                            case "state":
                                SourceObject = new StateOperand();
                                break;
                        }
                    }
                    if (SourceObject != null)
                        SourceObject.ReadFromXmlNode(objectNode);
                }
                // Rebuilds the caption once everything is read, so it reflects all loaded values
                // together.
                createRenderString();
            }
        }

        /// <summary>
        /// Uses the same width rules as DeLcdStrOut, with the comment column taken from
        /// GraphConstants. Size.Width already reflects the caption width set by the last Render.
        /// </summary>
        public override Size GetSize(Graphics g, enPathWidthSide side)
        {
            int colWidth = GraphConstants.COMMENT_LABEL_WIDTH + GraphConstants.COMMENT_LABEL_SPACING;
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
