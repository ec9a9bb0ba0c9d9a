/*
 * Assigns the result of an arithmetic, logic or shift operation on two operands to a variable or
 * timer. The constructor sizes the box to four lines of the panel's font. Render fills those lines
 * with the destination, first operand, operator symbol and second operand. WriteCode loads operand
 * 1 into R1 and operand 2 into R2 or an immediate, applies the operator, and stores R1. XML save
 * and load carry the three operands and the operator by name. Dialog edits become a single undo
 * step.
 */
#define DEBUG
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using DiagramLib.Dialoge;
using System.Windows.Forms;
using System.Xml;
using DejaVu;

namespace DiagramLib
{
    /// <summary>
    /// Flowchart element computing DestVariable = Operand_1 &lt;op&gt; Operand_2 in R1/R2 and
    /// storing R1 back. Operands, operator and description are undo/redo-tracked.
    /// </summary>
    public class DeMathLogic : DiagramElement
    {

        private DejaVu.UndoRedo<string> _description = new DejaVu.UndoRedo<string>("");

        private DiagramPanel _panel;

        /// <summary>
        /// Defaults: variable destination, variable first operand, constant second operand, so a
        /// new element passes IsDefinitionOk at once.
        /// </summary>
        private DejaVu.UndoRedo<DecisionOperandBase> _destVariable = new DejaVu.UndoRedo<DecisionOperandBase>(new VariableOperand());
        private DejaVu.UndoRedo<DecisionOperandBase> _operand_1 = new DejaVu.UndoRedo<DecisionOperandBase>(new VariableOperand());
        private DejaVu.UndoRedo<DecisionOperandBase> _operand_2 = new DejaVu.UndoRedo<DecisionOperandBase>(new ConstantOperand());

        private DejaVu.UndoRedo<enMathLogicOperators> _operator = new DejaVu.UndoRedo<enMathLogicOperators>();

        public DeMathLogic(DiagramPanel dpanel)
        {
            // The height comes from measuring text with the panel's own Graphics, so the panel
            // must be able to create one at construction.
            Font font = new Font("Verdana", 8);
            Graphics g = dpanel.CreateGraphics();
            SizeF defaultFontSize = g.MeasureString("Dummy", font);
            g.Dispose();
            font.Dispose();

            // The height is truncated before multiplying: a measured height of 13.8 becomes 13,
            // giving 13 * 4 + 4 = 56 pixels for four text lines plus margin.
            int iheight = (int)defaultFontSize.Height * 4 + 4;
            Size = new Size(140, iheight);
            // Operand_1 already holds its initial instance here, which the Panel setter needs.
            Panel = dpanel;
        }

        public DiagramPanel Panel
        {
            get { return _panel; }
            set 
            { 
                _panel = value;
                // The parent is cast to GraphDesignerTabPage, so another parent type throws. The
                // page is set only on the operand held at this moment; later Operand_1 assignments
                // in Clone, ShowDialog or LoadFromXml do not pass through here.
                Operand_1.GraphicPage = (GraphDesignerTabPage)_panel.Parent;
            }
        }

        public string Description
        {
            get { return _description.Value; }
            set { _description.Value = value; }
        }

        public DecisionOperandBase DestVariable
        {
            get { return _destVariable.Value; }
            set { _destVariable.Value = value; }
        }

        public DecisionOperandBase Operand_1 
        {
            get { return _operand_1.Value; }
            set { _operand_1.Value = value; }
        }

        public DecisionOperandBase Operand_2
        {
            get { return _operand_2.Value; }
            set { _operand_2.Value = value; }
        }

        public enMathLogicOperators Operator 
        {
            get { return _operator.Value; }
            set { _operator.Value = value; }
        }

        /// <summary>
        /// Operand_2 is not checked here; WriteCode returns null when it is missing.
        /// </summary>
        public override bool IsDefinitionOk()
        {
            if (DestVariable == null || Operand_1 == null)  // Es ist noch keine Source Variale definiert, gebe einen Fehler raus
            {
                return false;
            }
            else
                return true;
        }

        public override object Clone()
        {
            // The copy's constructor measures the font again. All three operands are cloned so the
            // copy shares none of them; the operator is a value copy.
            DeMathLogic mathlogic = new DeMathLogic(this.Panel);

            mathlogic.Description = this.Description;
            mathlogic.DestVariable = (DecisionOperandBase)this.DestVariable.Clone();
            mathlogic.Operand_1 = (DecisionOperandBase)this.Operand_1.Clone();
            mathlogic.Operand_2 = (DecisionOperandBase)this.Operand_2.Clone();
            mathlogic.Operator = this.Operator;

            return mathlogic;
        }

        public override DialogResult ShowDialog(GraphDesignerTabPage tabPage)
        {
            // The dialog receives the live operand objects, not copies.
            DialogMathLogic dlg = new DialogMathLogic(tabPage);
            dlg.DestVariable = this.DestVariable;
            dlg.Operand_1 = this.Operand_1;
            dlg.Operand_2 = this.Operand_2;
            dlg.Operator = this.Operator;
            dlg.Comment = this.Description;

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // All five assignments are recorded as one undo step named after the element.
                using (UndoRedoManager.Start("SetParameter DeMathLogic"))
                {
                    this.DestVariable = dlg.DestVariable;
                    this.Operand_1 = dlg.Operand_1;
                    this.Operand_2 = dlg.Operand_2;
                    this.Operator = dlg.Operator;
                    this.Description = dlg.Comment;
                    UndoRedoManager.Commit();
                }
                dlg.Dispose();

                if (this.Panel != null)
                    this.Panel.Invalidate();

                return DialogResult.OK;
            }
            else
            {
                dlg.Dispose();
                return DialogResult.Cancel;
            }
        }

        /// <summary>
        /// The result is always left in R1 and then stored. Operand_2 is loaded into R2 unless it
        /// is a constant, which goes into the immediate (…I.L) form instead.
        /// </summary>
        public override string[] WriteCode(CodeGenerator cg)
        {
            List<string> code = new List<string>();

            // If any of the three operands is null, no code is produced and null is returned.
            if(Operand_1 != null && Operand_2 != null && DestVariable != null)
            {
                string operand_2_string = "";
                
                // Quellen der Variable in Register R1 laden
                if (Operand_1 is VariableOperand)
                {
                    // Bei einer Variable werden die Bits von der Hardwareadresse geladen (Hardwareregister)
                    code.Add(String.Format("{0,-8}{1,-8}{2,-34}", "", "LD.L", "R1, " + 
                                Operand_1.SymbolName));
                }
                else if (Operand_1 is ConstantOperand)
                {
                    ConstantOperand constant = Operand_1 as ConstantOperand;
                    // A constant is placed in R1 directly as an immediate value.
                    code.Add(String.Format("{0,-8}{1,-8}{2,-34}", "", "MOVI.L", "R1, " + 
                                constant.Value.ToString()));
                }
                else
                    // Eingang, Timer oder Zustand laden sich selbst, wie bei DeSetVar
                    Operand_1.AddCodeLines(code, "R1", "", Panel, (Panel.Parent as GraphDesignerTabPage).TheDesigner.HostDevice, cg);


                if (Operand_2 is VariableOperand)
                {
                    // Bei einer Variable werden die Bits von der Hardwareadresse geladen (Hardwareregister)
                    code.Add(String.Format("{0,-8}{1,-8}{2,-34}", "", "LD.L", "R2, " + 
                                Operand_2.SymbolName));
                }
                else if (Operand_2 is ConstantOperand)
                {
                    
                    ConstantOperand constant = Operand_2 as ConstantOperand;
                    // A non-empty operand_2_string is what selects the immediate instruction form
                    // below; every other operand type is in R2 for the register form.
                    operand_2_string = constant.Value.ToString();
                }
                else
                    Operand_2.AddCodeLines(code, "R2", "", Panel, (Panel.Parent as GraphDesignerTabPage).TheDesigner.HostDevice, cg);

                // Mathlogik Funktionsanweisung erstellen
                switch(this.Operator)
                {
                    case enMathLogicOperators.Addition:
                        if (operand_2_string == "")
                            code.Add(String.Format("{0,-8}{1,-8}{2,-34}", "", "ADD", "R1, R2"));
                        else
                            code.Add(String.Format("{0,-8}{1,-8}{2,-34}", "", "ADDI.L", "R1, " + operand_2_string));
                        break;
                    case enMathLogicOperators.Subtration:
                        if (operand_2_string == "")
                            code.Add(String.Format("{0,-8}{1,-8}{2,-34}", "", "SUB", "R1, R2"));
                         else
                            code.Add(String.Format("{0,-8}{1,-8}{2,-34}", "", "SUBI.L", "R1, " + operand_2_string));
                        break;
                    case enMathLogicOperators.Multiplikation:
                        if (operand_2_string == "")
                            code.Add(String.Format("{0,-8}{1,-8}{2,-34}", "", "MUL", "R1, R2"));
                        else
                            code.Add(String.Format("{0,-8}{1,-8}{2,-34}", "", "MULI.L", "R1, " + operand_2_string));
                        break;
                    case enMathLogicOperators.Division:
                        if (operand_2_string == "")
                            code.Add(String.Format("{0,-8}{1,-8}{2,-34}", "", "DIV", "R1, R2"));
                        else
                            code.Add(String.Format("{0,-8}{1,-8}{2,-34}", "", "DIVI.L", "R1, " + operand_2_string));
                        break;
                    case enMathLogicOperators.AND:
                        if (operand_2_string == "")
                            code.Add(String.Format("{0,-8}{1,-8}{2,-34}", "", "AND", "R1, R2"));
                        else
                            code.Add(String.Format("{0,-8}{1,-8}{2,-34}", "", "ANDI.L", "R1, " + operand_2_string));
                        break;
                    case enMathLogicOperators.OR:
                        if (operand_2_string == "")
                            code.Add(String.Format("{0,-8}{1,-8}{2,-34}", "", "OR", "R1, R2"));
                        else
                            code.Add(String.Format("{0,-8}{1,-8}{2,-34}", "", "ORI.L", "R1, " + operand_2_string));
                        break;
                    case enMathLogicOperators.EXOR:
                        // EXOR is written with the EOR and EORI.L mnemonics.
                        if (operand_2_string == "")
                            code.Add(String.Format("{0,-8}{1,-8}{2,-34}", "", "EOR", "R1, R2"));
                        else
                            code.Add(String.Format("{0,-8}{1,-8}{2,-34}", "", "EORI.L", "R1, " + operand_2_string));
                        break;
                    case enMathLogicOperators.Shift_Left:
                        if (operand_2_string == "")
                            code.Add(String.Format("{0,-8}{1,-8}{2,-34}", "", "SHL", "R1, R2"));
                        else
                            code.Add(String.Format("{0,-8}{1,-8}{2,-34}", "", "SHLI.L", "R1, " + operand_2_string));
                        break;
                    case enMathLogicOperators.Shift_Right:
                        if (operand_2_string == "")
                            code.Add(String.Format("{0,-8}{1,-8}{2,-34}", "", "SHR", "R1, R2"));
                        else
                            code.Add(String.Format("{0,-8}{1,-8}{2,-34}", "", "SHRI.L", "R1, " + operand_2_string));
                        break;
                }
            }
            else
            {
                return null;
            }

            // A variable is stored to its symbol name and a timer to the name from GetTimerName;
            // in every case R1, holding the result, is written.
            if (DestVariable != null)
            {
                string dest = "";

                if (DestVariable is VariableOperand)
                    dest = DestVariable.SymbolName;
                else if (DestVariable is TimerOperand)
                    dest = (DestVariable as TimerOperand).GetTimerName();
                                code.Add(String.Format("{0,-8}{1,-8}{2,-34}", "", "ST.L", dest + ", R1"));
            }
            else
            {
                return null;
            }
            

            return code.ToArray();;
        }

        /// <summary>
        /// pos carries the horizontal centre; every text line is centred on originalX.
        /// </summary>
        public override void Render(System.Drawing.Graphics g, Point pos)
        {
            int originalX = pos.X;

            // Quadratischen Bereich als Symbol erstellen
            pos.X -= Size.Width / 2;
            int markY = pos.Y + Size.Height / 2;
            Location = pos;

            if (g == null)
                return;

            GraphicsPath path = GraphRenderer.CreateRoundedRectangle(Size, Location);

            // Unlike the compile-mode shading elsewhere, this box always uses opaque colours and a
            // red border when selected.
            Brush brushPath = new SolidBrush(Color.LightGray);
            g.FillPath(brushPath, path);

            Pen path_pen;
            if (State == ElementState.SELECTED)
                path_pen = new Pen(Brushes.Red, 2.0F);
            else
                path_pen = new Pen(Color.Gray);

            g.DrawPath(path_pen, path);

            Font font = new Font("Verdana", 8);
            Point textPoint = new Point();

            // DestVar
            string text = String.Format("{0} =", DestVariable != null ? DestVariable.SymbolName : "Unassigned");
            SizeF textSize = g.MeasureString(text, font);
            textPoint.X = originalX - (int)textSize.Width / 2;
            // The first line sits 2 pixels below the top edge; each following line moves down by
            // its own measured height.
            textPoint.Y = pos.Y + 2;

            g.DrawString(text, font, Brushes.Black, textPoint);

            // Operand_1
            text = String.Format("{0}", Operand_1 != null ? Operand_1.SymbolName : "Unassigned");
            textSize = g.MeasureString(text, font);
            textPoint.X = originalX - (int)textSize.Width / 2;
            textPoint.Y += (int)textSize.Height;

            g.DrawString(text, font, Brushes.Black, textPoint);

            // Operator
            text = GraphRenderer.getSymbolFromEnMathLogicOperators(this.Operator);
            textSize = g.MeasureString(text, font);
            textPoint.X = originalX - (int)textSize.Width / 2;
            textPoint.Y += (int)textSize.Height;

            g.DrawString(text, font, Brushes.Black, textPoint);

            // Operand_2
            text = String.Format("{0}", Operand_2 != null ? Operand_2.SymbolName : "Unassigned");
            textSize = g.MeasureString(text, font);
            textPoint.X = originalX - (int)textSize.Width / 2;
            textPoint.Y += (int)textSize.Height;

            g.DrawString(text, font, Brushes.Black, textPoint);

            if (Description != "")
            {
                // The comment label is drawn with GraphRenderer's default colours.
                GraphRenderer.DrawCommentLabel(g, Description, font, Location, Size);
            }
            font.Dispose();
            path_pen.Dispose();
            brushPath.Dispose();
            path.Dispose();

            base.Render(g, pos);
        }

        public override object GetElement(Point position)
        {
            return base.GetElement(position);
        }

        /// <summary>
        /// Writes element, type mathlogic and description. Then come destvar, operand1 and operand2
        /// nodes, each filled by its operand when present. Last is the operator as its enum name.
        /// </summary>
        public override void SaveToXml(XmlWriter writer)
        {
            writer.WriteStartElement("element");
            writer.WriteElementString("type", "mathlogic");
            writer.WriteElementString("description", Description);

            writer.WriteStartElement("destvar");

            if (DestVariable != null)
                DestVariable.WriteToXml(writer);

            writer.WriteEndElement();   // destVar

            writer.WriteStartElement("operand1");

            if(Operand_1 != null)
                Operand_1.WriteToXml(writer);

            writer.WriteEndElement();

            writer.WriteStartElement("operand2");

            if (Operand_2 != null)
                Operand_2.WriteToXml(writer);

            writer.WriteEndElement();   // operand2
            writer.WriteElementString("operator", Operator.ToString());
            writer.WriteEndElement();   // Element
        }

        /// <summary>
        /// Each operand node's optype picks a new instance, which then reads its own data from that
        /// node. An unknown optype keeps the current object and still reads the node into it.
        /// </summary>
        public override void LoadFromXml(XmlNode node)
        {
            if (node != null)
            {
                XmlElement descrNode = node["description"];
                if (descrNode != null)
                {
                    Description = descrNode.InnerText;
                }

                XmlNode destvarNode = node["destvar"];
                if (destvarNode != null)
                {
                    // A destination can only be re-created as a variable or a timer, matching the
                    // two kinds WriteCode can store to.
                    XmlElement typeElement = destvarNode["optype"];
                    if (typeElement != null)
                    {
                        switch (typeElement.InnerText)
                        {
                            case "variable":
                                DestVariable = new VariableOperand();
                                break;
                            case "timer":
                                DestVariable = new TimerOperand();
                                break;
                        }
                    }

                    if (DestVariable != null)
                        DestVariable.ReadFromXmlNode(destvarNode);
                }

                XmlNode op1Node = node["operand1"];
                if (op1Node != null)
                {
                    XmlElement typeElement = op1Node["optype"];
                    if (typeElement != null)
                    {
                        switch (typeElement.InnerText)
                        {
                            case "variable":
                                Operand_1 = new VariableOperand();
                                break;
                            case "input":
                                Operand_1 = new DigitalInputOperand();
                                break;
                            case "constant":
                                Operand_1 = new ConstantOperand();
                                break;
                            case "timer":
                                Operand_1 = new TimerOperand();
                                break;
                            case "state":
                                Operand_1 = new StateOperand();
                                break;
                        }
                    }

                    if (Operand_1 != null)
                        Operand_1.ReadFromXmlNode(op1Node);
                }

                XmlNode op2Node = node["operand2"];
                if (op2Node != null)
                {
                    XmlElement typeElement = op2Node["optype"];
                    if (typeElement != null)
                    {
                        switch (typeElement.InnerText)
                        {
                            case "variable":
                                Operand_2 = new VariableOperand();
                                break;
                            case "input":
                                Operand_2 = new DigitalInputOperand();
                                break;
                            case "constant":
                                Operand_2 = new ConstantOperand();
                                break;
                            case "timer":
                                Operand_2 = new TimerOperand();
                                break;
                            case "state":
                                Operand_2 = new StateOperand();
                                break;
                        }
                    }

                    if (Operand_2 != null)
                        Operand_2.ReadFromXmlNode(op2Node);
                }

                XmlElement operatorNode = node["operator"];
                if (operatorNode != null)
                {
                    enMathLogicOperators myOperator;
                    // If the name does not parse, TryParse leaves myOperator at the enum's zero
                    // value, and that value is still assigned.
                    Enum.TryParse(operatorNode.InnerText, out myOperator);
                    Operator = myOperator;
                }
            }
        }

        /// <summary>
        /// Same width rule as the other elements: 140 wide, 250 for All with a description, 70 for
        /// Left, 180 for Right with a description; the height is the one set in the constructor.
        /// </summary>
        public override Size GetSize(Graphics g, enPathWidthSide side)
        {
            int descWidth = 110;

            int width = Size.Width;

            switch(side)
            {
                case enPathWidthSide.All:
                    if (Description != "")
                        width += descWidth;
                    break;
                case enPathWidthSide.Left:
                    width = width / 2;
                    break;
                case enPathWidthSide.Right:
                    if (Description != "")
                        width = width / 2 + descWidth;
                    else
                        width = width / 2;
                    break;
            }

            return new Size(width, Size.Height);
        }
    }
}
