/*
 * Closes a loop in the diagram. It has no settings of its own and hands dialog, validation, code
 * output and display text to its paired DeLoopStart. WriteCode emits assembler-style lines that
 * end the loop according to the start's mode: an unconditional jump back, a decrement-and-branch
 * on R15, or for condition loops either a jump back plus an exit label or a tail comparison of R0
 * with R1. Render and GetSize place and size the shape from the same start settings. Only the type
 * is saved, so LoopStart must be set before WriteCode, Render, GetSize or IsDefinitionOk, which
 * use it without a null check.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml;

namespace DiagramLib
{
    /// <summary>
    /// Xml-Beschreibung:
    /// <element>
    ///     <type>loopend</type>
    /// </element>
    /// </summary>
    public class DeLoopEnd : DiagramElement
    {
        /// <summary>
        /// The paired loop start whose mode, label, expression and end description drive everything
        /// this element outputs.
        /// </summary>
        private DeLoopStart _loopStart;


        /// <summary>
        /// Default box of 120x30; Render centres on it and GetSize widens it.
        /// </summary>
        public DeLoopEnd()
        {
            Size = new Size(120,30);
        }


        public DeLoopStart LoopStart
        {
            get
            {
                return _loopStart;
            }
            set
            {
                _loopStart = value;
            }
        }


        /// <summary>
        /// Dialogbox anzeigen
        /// </summary>
        /// <returns></returns>
        public override DialogResult ShowDialog(GraphDesignerTabPage tabPage)
        {
            // An unpaired end has nothing to edit and reports Cancel; otherwise the start's dialog
            // edits the loop as a whole.
            if (LoopStart != null)
            {
                return LoopStart.ShowDialog(tabPage);
            }
            return DialogResult.Cancel;
        }


        /// <summary>
        /// Code erzeugen
        /// </summary>
        /// <returns></returns>
        public override string[] WriteCode(CodeGenerator cg)
        {
            List<string> list = new List<string>();

            // Every branch written below targets this head label defined by the start element.
            string labelToLoopHead = LoopStart.LoopLabel;

            switch (LoopStart.LoopMode)
            {
                case enLoopMode.INFINITE:

                    // Columns are an empty 8-wide label field, an 8-wide opcode, a 34-wide operand
                    // and then the comment; an infinite loop only ever jumps back.
                    list.Add(String.Format("{0,-8}{1,-8}{2,-34}{3}", "", "JUMP", labelToLoopHead, "// LoopEnd"));
                    list.Add("");
                    break;

                case enLoopMode.NUMBER_LOOPS:

                    list.Add("");
                    // R15 is the counter: DEC then JMPNEQ back to the head, and POP R15 follows
                    // the branch, so it runs once when the loop falls through.
                    list.Add(String.Format("{0,-8}{1,-8}{2,-34}{3}", "", "DEC", "R15", "// LoopEnd"));
                    list.Add(String.Format("{0,-8}{1,-8}{2,-34}", "", "JMPNEQ", labelToLoopHead));
                    list.Add(String.Format("{0,-8}{1,-8}{2,-34}", "", "POP", "R15"));
                    break;

                case enLoopMode.CONDITION:

                    if (LoopStart.LoopTestPosition == enLoopTestPosition.HEAD)
                    {
                        // The exit label is the head label plus "_e" (for example "L3" gives
                        // "L3_e") and is placed after the back-jump, marking the point just past
                        // the loop.
                        string labelLoopEnd = labelToLoopHead + "_e";

                        list.Add(String.Format("{0,-8}{1,-8}{2,-34}{3}", "", "JUMP", labelToLoopHead, "// LoopEnd"));
                        list.Add("");
                        // Padded to 50 columns so the label stands in the first column, unlike the
                        // indented instructions.
                        list.Add(String.Format("{0,-50}", labelLoopEnd));
                    }
                    else
                    {
                        // LoopTestPosition == TAIL

                        // get Source and Operand Code
                        LoopStart.Expression.Source.AddCodeLines(list, "R0", "LoopEnd", LoopStart.Panel, LoopStart.SelectedDevice, cg);
                        // Tail test: the source operand is loaded into R0 and the second operand
                        // into R1, both tagged "LoopEnd", before the CMP below.
                        LoopStart.Expression.Operand2.AddCodeLines(list, "R1", "LoopEnd", LoopStart.Panel, LoopStart.SelectedDevice, cg);

                        // CMP
                        list.Add(String.Format("{0,-8}{1,-8}{2,-34}", "", "CMP", "R0, R1"));

                        // jump
                        string opCode = "";
                        // Each opcode is the negation of the operator, because the expression is
                        // an exit condition (drawn as "Exit: ..."); for EQUAL, JMPNEQ jumps back
                        // while R0 differs from R1 and falls out once they are equal.
                        switch (LoopStart.Expression.Operator)
                        {
                            case enDecisionOperator.EQUAL: opCode = "JMPNEQ"; break;
                            case enDecisionOperator.NOT_EQUAL: opCode = "JMPEQ"; break;
                            case enDecisionOperator.LOWER: opCode = "JMPHE"; break;
                            case enDecisionOperator.LOWER_OR_EQUAL: opCode = "JMPH"; break;
                            case enDecisionOperator.HIGHER: opCode = "JMPLE"; break;
                            case enDecisionOperator.HIGHER_OR_EQUAL: opCode = "JMPL"; break;
                        }
                        list.Add(String.Format("{0,-8}{1,-8}{2,-34}", "", opCode, labelToLoopHead));
                        list.Add("");
                    }

                    break;
            }

            // Lines are returned in emission order for the code generator to insert at the loop's
            // end.
            return list.ToArray();
        }


        /// <summary>
        /// Validity is entirely that of the start element, so a LoopStart must be set.
        /// </summary>
        public override bool IsDefinitionOk()
        {
            return LoopStart.IsDefinitionOk();
        }


        /// <summary>
        /// Element zeichnen
        /// </summary>
        /// <param name="g"></param>
        public override void Render(Graphics g, Point pos)
        {
            // x becomes the horizontal centre, pos the left edge and y the vertical centre; with
            // pos (200,50) and width 120, Location is (140,50), x 200 and y 65.
            int x = pos.X;
            pos.X = pos.X - Size.Width / 2;
            int y = pos.Y + Size.Height / 2;

            // Location is stored before the null-graphics return, so layout passes can run without
            // drawing.
            Location = pos;

            if (g == null)
                return;

            // create GraphicsPath
            GraphicsPath path = GraphRenderer.CreateLoopEnd(Size, Location);

            // Background
            Brush brush = new SolidBrush(Color.LightGray);
            g.FillPath(brush, path);


            // Linie
            Pen pen;
            // Selected elements get a 2-pixel red outline, others a thin gray one.
            if (State == ElementState.SELECTED)
                pen = new Pen(Brushes.Red, 2);
            else
                pen = new Pen(Color.Gray);
            g.DrawPath(pen, path);


            // schreibe Displaytext
            Font font = new Font("Verdana", 8);
            // Only tail-tested loops show their mode text inside the end shape.
            if (LoopStart.LoopTestPosition == enLoopTestPosition.TAIL)
            {
                string str = "";
                switch(LoopStart.LoopMode)
                {
                    case enLoopMode.INFINITE:
                        str = "n=∞";
                        break;
                    case enLoopMode.NUMBER_LOOPS:
                        str = String.Format("n={0}", LoopStart.NumberOfLoops);
                        break;
                    case enLoopMode.CONDITION:
                        str = "condition";
                        break;
                }

                Point p = new Point();
                SizeF size = g.MeasureString(str, font);

                // Subtracting half the measured text size centres the string on (x, y).
                p.X = x - (int)size.Width / 2;
                p.Y = y - (int)size.Height / 2;
                g.DrawString(str,
                    font, Brushes.Black, p);

                // ausserdem den Condition-String malen, falls es einer ist
                if (str == "condition")
                {
                    bool errorFound;
                    // The condition label starts just right of centre and one text height above
                    // the top edge.
                    p.X = x+2;
                    p.Y = pos.Y-(int)size.Height;
                    string condition = "Exit: " + GraphRenderer.createStringFromExpression(LoopStart.Expression, out errorFound);
                    Color color = Color.DarkOrange;
                    // Red marks an expression that createStringFromExpression reported as faulty.
                    if (errorFound) color = Color.Red;

                    GraphRenderer.DrawTextLabel(g, condition, font, p, color);
                }
            }

            // description end
            if (LoopStart.DescriptionEnd != "")
            {
                // The start's end description is drawn as a comment beside this shape.
                GraphRenderer.DrawCommentLabel(g, LoopStart.DescriptionEnd, font, Location, Size);
            }
            // The GDI objects created in this method are released here.
            font.Dispose();
            pen.Dispose();
            brush.Dispose();
            path.Dispose();

            // Base rendering runs after this element's own drawing.
            base.Render(g, pos);
        }

        
        /// <summary>
        /// Errechne die Größe des Elements
        /// dies ist die Mindestgröße.
        /// </summary>
        /// <param name="g"></param>
        /// <returns></returns>
        public override Size GetSize(Graphics g, enPathWidthSide side)
        {
            // Only tail-tested condition loops draw the "Exit:" label, so only they reserve width
            // for it.
            int expressionWidth = 0;
            if (LoopStart.LoopMode == enLoopMode.CONDITION && LoopStart.LoopTestPosition == enLoopTestPosition.TAIL)
            {
                bool errorFound;
                string str = "Exit: " + GraphRenderer.createStringFromExpression(LoopStart.Expression, out errorFound);
                using (Font font = new Font("Verdana", 8))
                    expressionWidth = (int)g.MeasureString(str, font).Width;

                // runden
                expressionWidth /= 10;
                // Integer division then multiplication rounds the width down to a multiple of 10,
                // e.g. 137 becomes 130.
                expressionWidth *= 10;
            }

            int max = 0;
            // A non-empty end description reserves a fixed 110 pixels.
            if (LoopStart.DescriptionEnd != "")
                max = 110;

            // Reserved extra width is the larger of expression width and description width.
            max = (expressionWidth > max ? expressionWidth : max);

            int width = Size.Width;

            switch (side)
            {
                // With width 120 and max 130: All gives 250, Left 60, Right 130 (the larger of
                // half width and max).
                case enPathWidthSide.All:
                    width += max;
                    break;
                case enPathWidthSide.Left:
                    width /= 2;
                    break;
                case enPathWidthSide.Right:
                    width = (width / 2 > max ? width / 2 : max);
                    break;
            }

            return new Size(width, Size.Height);
        }


        /// <summary>
        /// Gib das Element unter dem Cursor zurück
        /// </summary>
        /// <returns></returns>
        public override object GetElement(Point position)
        {
            return base.GetElement(position);
        }


        /// <summary>
        /// Only the type is written; the link to the start element is not part of the saved data.
        /// </summary>
        public override void SaveToXml(XmlWriter writer)
        {            
            writer.WriteStartElement("element");

            writer.WriteElementString("type", "loopend");

            writer.WriteEndElement();
        }


        /// <summary>
        /// Nothing is read back, matching SaveToXml, which stores no settings.
        /// </summary>
        public override void LoadFromXml(XmlNode node)
        {
            if (node != null)
            {
            }
        }
    } 
}
