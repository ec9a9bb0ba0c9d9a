using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;


namespace DiagramLib
{
    /// <summary>
    /// Shape builders for the diagram elements. Every Create* method takes the element's size and
    /// its top-left corner and returns a new GraphicsPath in winding fill mode, which the caller
    /// fills and strokes.
    /// </summary>
    public static class GraphRenderer
    {
        /// <summary>
        /// Erstellt einen abgerundeten Rahmen, wird für die Darstellung des Alwaysblocks verwendet
        /// </summary>
        /// <param name="size">Angabe der Abmessungen</param>
        /// <param name="location">Position</param>
        /// <returns>Pfad</returns>
        public static GraphicsPath CreateRoundedRectangle(SizeF size, PointF location)
        {
            // The arcs are drawn in an 8 x 8 box, so the corner radius is 4 px. A size under 8 px
            // in either direction makes the corner arcs overlap.
            int diameter = 8;

            // Die Maximalwerte um die Mittelachsen herum
            float height = size.Height;
            float width = size.Width;
            float halfWidth = width / 2;
            float halfHeight = height / 2;
            float x = location.X;
            float y = location.Y;
            float right = location.X + width;
            float bottom = location.Y + height;


            GraphicsPath gp = new GraphicsPath(FillMode.Winding);

            // Ecken mit 8-er Durchmesser
            gp.AddArc(x, y, diameter, diameter, 180, 90);
            // Corners are added clockwise from top-left. GraphicsPath joins each arc to the next
            // with a straight segment, which gives the top, right and bottom edges.
            gp.AddArc(right - diameter, y, diameter, diameter, 270, 90);
            gp.AddArc(right - diameter, bottom -diameter, diameter, diameter, 0, 90);
            gp.AddArc(x, bottom - diameter, diameter, diameter, 90, 90);
            // Closing the figure draws the left edge from the last arc back to the first.
            gp.CloseFigure();
            return gp;

          
        }

        /// <summary>
        /// Erstellt einen Kreis, der für den Anfangs- und Endpunkt verwendet wird
        /// </summary>
        /// <param name="size">Abmessungen des Kreises</param>
        /// <param name="location">Position</param>
        /// <returns>Pfad</returns>
        public static GraphicsPath CreateStartEndShape(SizeF size, PointF location)
        {

            // Die Maximalwerte um die Mittelachsen herum
            float height = size.Height;
            float width = size.Width;
            float halfWidth = width / 2;
            float halfHeight = height / 2;

            float x = location.X;
            float y = location.Y;
            float right = location.X + width;
            float bottom = location.Y + height;



            GraphicsPath gp = new GraphicsPath(FillMode.Winding);

            // Two half circles use the height as diameter. The segment between them forms the top
            // edge and CloseFigure the bottom edge. For 120 x 40 the half circles sit in the 40 px
            // boxes starting at x and x + 80. A width below the height makes them overlap.
            gp.AddArc(x, y, height, height, 90, 180);
            gp.AddArc(right - height, y, height, height, 270, 180);
            gp.CloseFigure();
            return gp;

        }

        /// <summary>
        /// Diamond whose two diagonals both equal the height, centred horizontally in the given
        /// width, so the width only sets the centre. For 120 x 40 the corners are (x+60, y), (x+80,
        /// y+20), (x+60, y+40) and (x+40, y+20). The last line ends at the start point, so no
        /// CloseFigure is needed.
        /// </summary>
        public static GraphicsPath CreateDecisionStart(SizeF size, PointF location)
        {
            // Die Maximalwerte um die Mittelachsen herum
            float height = size.Height;
            float width = size.Width;
            float halfWidth = width / 2;
            float halfHeight = height / 2;

            float x = location.X;
            float y = location.Y;
            float right = location.X + width;
            float bottom = location.Y + height;

            GraphicsPath gp = new GraphicsPath(FillMode.Winding);


            // die vier Linien Rauten muessen im Uhrzeigersinn erstellt werden sonst zeigt die diagonale Spitze nach unten
            gp.AddLine(x + halfWidth, y, x + halfWidth + halfHeight, y + halfHeight);   // Punkt 1 - Punkt 2
            gp.AddLine(x + halfWidth + halfHeight, y + halfHeight, x + halfWidth, bottom);  // Punkt 2 - Punkt 3
            gp.AddLine(x + halfWidth, bottom, x + halfWidth - halfHeight, y + halfHeight);  // Punkt 3 - Punkt 4
            gp.AddLine(x + halfWidth - halfHeight, y + halfHeight, x + halfWidth, y);        // Punkt 4 - Punkt 1

            return gp;
        }

        /// <summary>
        /// Full circle with the height as diameter, centred horizontally. For 120 x 40 it spans x +
        /// 40 to x + 80.
        /// </summary>
        public static GraphicsPath CreateDecisionEnd(SizeF size, PointF location)
        {
            // Die Maximalwerte um die Mittelachsen herum
            float height = size.Height;
            float width = size.Width;
            float halfWidth = width / 2;
            float halfHeight = height / 2;

            float x = location.X;
            float y = location.Y;
            float right = location.X + width;
            float bottom = location.Y + height;

            GraphicsPath gp = new GraphicsPath(FillMode.Winding);

            gp.AddArc(x + halfWidth - height / 2, y, height, height, 0, 360);

            return gp;
        }


        /// <summary>
        /// Erstellt einen Pfad für Start-Loop Grafiken, möglichst Parallelogramm
        /// </summary>
        /// <param name="size">Abmessungen</param>
        /// <param name="location">Position</param>
        /// <returns>Resultierender Pfad</returns>
        public static GraphicsPath CreateLoopStart(SizeF size, PointF location)
        {
            // Die Maximalwerte um die Mittelachsen herum
            float height = size.Height;
            // The outline is a trapezoid: full width at the bottom, with the top edge inset by a
            // quarter of the width on each side. For width 120 the top runs from x + 30 to x + 90.
            float width = size.Width;
            float halfWidth = width / 2;
            float halfHeight = height / 2;

            float x = location.X;
            float y = location.Y;
            float right = location.X + width;
            float bottom = location.Y + height;

            GraphicsPath gp = new GraphicsPath(FillMode.Winding);

            // four lines are needed
            Point[] points = { new Point((int)x, (int)bottom),
                               new Point((int)right, (int)bottom),
                               new Point((int)(right - width / 4), (int)y),// X-Punkt verkleinert wegen Hilfslinien, damit die Parallelogramme nicht überlappend sind
                               new Point((int)(x + width / 4), (int)y),
                               new Point((int)x, (int)bottom)
            };
            // Points are truncated to int, so fractional positions lose up to one pixel. The fifth
            // point repeats the first to close the outline.
            gp.AddLines(points);


            return gp;
        }

        /// <summary>
        /// Erstellt einen Pfad für Ende-Loop Grafiken
        /// </summary>
        /// <param name="size">Abmessungen</param>
        /// <param name="location">Position</param>
        /// <returns>Resultierender Pfad</returns>
        public static GraphicsPath CreateLoopEnd(SizeF size, PointF location)
        {
            // Die Maximalwerte um die Mittelachsen herum
            float height = size.Height;
            // Mirror of the loop-start outline: full width at the top, with the bottom edge inset
            // by a quarter of the width on each side.
            float width = size.Width;
            float halfWidth = width / 2;
            float halfHeight = height / 2;

            float x = location.X;
            float y = location.Y;
            float right = location.X + width;
            float bottom = location.Y + height;

            GraphicsPath gp = new GraphicsPath(FillMode.Winding);
            // four lines are needed
            Point[] points = { new Point((int)(x + width / 4), (int)bottom),
                               new Point((int)(right - width / 4), (int)bottom),
                               new Point((int)right, (int)y),
                               new Point((int)x, (int)y),
                               new Point((int)(x + width / 4), (int)bottom)};
            gp.AddLines(points);

            
            return gp;
        }

        /// <summary>
        /// Erstellt eine einfache Linie für einen leeren Kasten
        /// </summary>
        /// <param name="size">Gibt die Länge der Linie vor</param>
        /// <param name="location">Position</param>
        /// <returns>Resultierender Pfad</returns>
        public static GraphicsPath CreateEmptyLine(SizeF size, PointF location)
        {
            // Die Maximalwerte um die Mittelachsen herum
            float height = size.Height;
            // Only a vertical line through the horizontal centre, from top to bottom. halfWidth is
            // half of size.Width. The path encloses no area, so filling it draws nothing.
            float width = size.Width;
            float halfWidth = width / 2;

            float x = location.X;
            float y = location.Y;
            float bottom = location.Y + height;


            GraphicsPath gp = new GraphicsPath(FillMode.Winding);

            // der Gruen-Kasten nimmt die Basis-Maße an
            gp.AddLine(x + halfWidth, y, x + halfWidth, bottom);   // Punkt 1 - Punkt 2



            return gp;
        }

        /// <summary>
        /// Erstellt einen Pfad in Form eines Parallelogramms
        /// </summary>
        /// <param name="size">Abmessungen</param>
        /// <param name="location">Position</param>
        /// <returns>Resultierender Pfad</returns>
        public static GraphicsPath CreateInOut(SizeF size, PointF location)
        {
            // Die Maximalwerte um die Mittelachsen herum
            float height = size.Height;
            // Parallelogram slanted by a fixed 20 px, independent of the size. For 120 x 40 the
            // top runs from x + 20 to x + 120 and the bottom from x to x + 100. Widths under 20 px
            // make the sides cross.
            float width = size.Width;
            float halfWidth = width / 2;
            float halfHeight = height / 2;

            float x = location.X;
            float y = location.Y;
            float right = location.X + width;
            float bottom = location.Y + height;

            GraphicsPath gp = new GraphicsPath(FillMode.Winding);
            // four lines are needed
            Point[] points = { new Point((int)(x + 20), (int)y),
                               new Point((int)right, (int)y),
                               new Point((int)(right - 20), (int)bottom),
                               new Point((int)x, (int)bottom),
                               new Point((int)(x + 20), (int)y)};
            gp.AddLines(points);

            
            return gp;
        }

        #region Hilfsfunktionen

        /// <summary>
        /// Hilsfunktion zur Erstellung eines Sring aus der Operand-Struktur
        /// </summary>
        /// <param name="operand">Die Operandstruktur</param>
        /// <returns>Den erstellten String</returns>
        public static string createStringFromOperand(DecisionOperandBase operand)
        {
            // Null, or an operand type not listed here, yields the empty string, which
            // createStringFromExpression counts as an error. Inverted digital inputs and inverted
            // state operands get the prefix "Nicht ".
            string result = "";
            if (operand is VariableOperand)
            {
                result = operand.SymbolName;
            }
            else if (operand is DigitalInputOperand)
            {
                // Fall Digitaler Eingang einer Schrittkette
                if (((DigitalInputOperand)operand).Invert)
                    result = "Nicht ";
                // Appends, so the name follows the optional prefix.
                result += operand.SymbolName;
            }
            else if (operand is ConstantOperand)
            {
                // Fall Konstante
                result = ((ConstantOperand)operand).Value.ToString();
            }
            else if (operand is TimerOperand)
            {
                // Fall Den Namen des Timers übernehmen
                result = operand.SymbolName;
            }
            else if (operand is StateOperand)
            {
                // Fall Digitaler Ausgang für Status eines Antriebs oder der Klemme
                if (((StateOperand)operand).Invert)
                    result = "Nicht ";
                result += operand.SymbolName;
            }


            return result;
        }

        /// <summary>
        /// Erstellt ein Entscheida-Symbol aus dem mann Enum 
        /// </summary>
        /// <param name="op">das Enum-Objekt</param>
        /// <returns>das Entscheidungssymbol</returns>
        public static string getSymbolFromEnDecisionOperator(enDecisionOperator op)
        {
            // Values without a case return the empty string. createStringFromExpression does not
            // treat that as an error.
            string result = "";
            switch (op)
            {
                case enDecisionOperator.EQUAL:
                    result = "=";
                    break;
                case enDecisionOperator.NOT_EQUAL:
                    result = "<>";
                    break;
                case enDecisionOperator.LOWER:
                    result = "<";
                    break;
                case enDecisionOperator.LOWER_OR_EQUAL:
                    result = "<=";
                    break;
                case enDecisionOperator.HIGHER:
                    result = ">";
                    break;
                case enDecisionOperator.HIGHER_OR_EQUAL:
                    result = ">=";
                    break;
            }
            return result;
        }
        /// <summary>
        /// Generiert das Symbol als String aus einem Enum Math- Logic - Operator
        /// </summary>
        /// <param name="op">Das MathLogic Operator Enum</param>
        /// <returns>gibt den entsprechendend Operator als String zurueck</returns>
        public static string getSymbolFromEnMathLogicOperators(enMathLogicOperators op)
        {
            // Values without a case return the empty string. Logic operators come back as words,
            // arithmetic and shift operators as symbols.
            string result = "";
            switch (op)
            {
                case enMathLogicOperators.Addition:
                    result = "+";
                    break;
                case enMathLogicOperators.Subtration:
                    result = "-";
                    break;
                case enMathLogicOperators.Multiplikation:
                    result = "*";
                    break;
                case enMathLogicOperators.Division:
                    result = "/";
                    break;
                case enMathLogicOperators.AND:
                    result = "AND";
                    break;
                case enMathLogicOperators.OR:
                    result = "OR";
                    break;
                case enMathLogicOperators.EXOR:
                    result = "EXOR";
                    break;
                case enMathLogicOperators.Shift_Left:
                    result = "<<";
                    break;
                case enMathLogicOperators.Shift_Right:
                    result = ">>";
                    break;
            }
            return result;
        }

        /// <summary>
        /// Erstellt einen String aus den einzelnen Operanden für die Ausgabe im Graph
        /// </summary>
        /// <param name="exp">Gibt die Operanden vor</param>
        /// <param name="error">Checkt Fehler ab desto weniger Fehler, desto weniger Rotung und Kommentare in die Datei</param>
        public static string createStringFromExpression(DecisionExpression exp, out bool error)
        {
            // Any error replaces the whole text with "Undefiniert" at the end, so the intermediate
            // "undefined" texts never reach the caller. A valid expression reads as source,
            // operator and second operand separated by single spaces, for example "A >= 10".
            string result = "";
            error = false;

            if (exp != null)
            {
                if (exp.Source != null)
                {
                    result = createStringFromOperand(exp.Source);
                    // An operand that renders as empty text counts as undefined.
                    if (result == "")
                    {
                        error = true;
                    }
                }
                else
                {
                    result = "operand1 undefined";
                    error = true;
                }

                result += " " + getSymbolFromEnDecisionOperator(exp.Operator);

                if (exp.Operand2 != null)
                {
                    string operand2Text = createStringFromOperand(exp.Operand2);
                    if (operand2Text == "")
                        error = true;
                    else
                        result += " " + operand2Text;
                }
                else
                {
                    result += " operand2 undefined";
                    error = true;
                }
            }
            else
            {
                result = "Expression undefined";
                error = true;
            }

            if (error)
                result = "Undefiniert";

            return result;
        }

        /// <summary>
        /// Für das Rendern
        /// Blendet TExtLabels beim Rendern ein mit Hintergrundfarbwahl
        /// </summary>
        public static void DrawTextLabel(Graphics g, string text, Font f, Point location, Color backColor)
        {
            // TEXT
            SizeF size = g.MeasureString(text, f);

            //Hintergrund
            Brush backBrush = new SolidBrush(Color.FromArgb(180, backColor));
            // The background is backColor at alpha 180 and exactly the size of the measured text.
            // The text is always white, whatever the background.
            g.FillRectangle(backBrush, location.X, location.Y, size.Width, size.Height);
            backBrush.Dispose();

            //Text ausgabe
            g.DrawString(text, f, Brushes.White, location);
        }




        /// <summary>
        /// Blendet den Kommentar-Überschriften-Text im Graph-Designer-Program ein
        /// </summary>
        /// <param name="g">Object das an das Graph-Designer-Panel übergeben wird</param>
        /// <param name="comment">Kommentar für die Überschrift</param>
        /// <param name="f">Schriftart-Variable</param>
        /// <param name="Location">die Position auf dem Bildschirm</param>
        /// <param name="size">Größenangabe</param>
        public static void DrawCommentLabel(Graphics g, string comment, Font f, Point Location, Size size)
        {
            // Defaults to a yellow background.
            DrawCommentLabel(g, comment, f, Location, size, Color.Yellow);
        }




        /// <summary>
        /// Blendet Kommentar-Label im Graph-Designer-Program ein
        /// </summary>
        /// <param name="g">Übergebene Variable</param>
        /// <param name="comment">Übergebene Variable</param>
        /// <param name="f">Übergebende Variable</param>
        /// <param name="Location">Öbergebende Variable</param>
        /// <param name="size">Übergebende Variable</param>
        /// <param name="color">Übergebende Variable</param>
        public static void DrawCommentLabel(Graphics g, string comment, Font f, Point Location, Size size, Color color)
        {
            // Defaults to black text.
            DrawCommentLabel(g, comment, f, Location, size, color, Color.Black);
        }




        /// <summary>
        /// Blendet Kommentar-Label aus Position richtig im Graph-Designer-Program ein
        /// </summary>
        /// <param name="g">Übergebene Variable</param>
        /// <param name="comment">Übergebene Variable</param>
        /// <param name="f">Übergebende Variable</param>
        /// <param name="Location">Öbergebende Variable</param>
        /// <param name="size">Übergebende Variable</param>
        /// <param name="backColor">Übergebende Variable</param>
        /// <param name="textColor">Übergebende Variable</param>
        public static void DrawCommentLabel(Graphics g, string comment, Font f, Point Location, Size size, Color backColor, Color textColor)
        {
            // TEXT
            // position ist immer 10 pixel vom Kasten weg
            Point p = new Point(Location.X + size.Width + GraphConstants.COMMENT_LABEL_SPACING, Location.Y);
            // The label box starts 10 px right of the element's right edge, is a fixed 100 px wide
            // and is as tall as the element. DeMacro.GetSize reserves 110 px for it: the gap plus
            // the box. Text wraps inside the box instead of widening it.
            Rectangle r = new Rectangle(p, new Size(GraphConstants.COMMENT_LABEL_WIDTH, size.Height));

            //Hintergrund
            Brush backBrush = new SolidBrush(Color.FromArgb(150, backColor));
            Brush textBrush = new SolidBrush(textColor);
            // The background is backColor at alpha 150, so lines behind the label stay visible.
            g.FillRectangle(backBrush, r);

            //Text ausgabe in rechteckige für Format zentriert
            StringFormat sf = new StringFormat();
            // Only the vertical alignment is set. Horizontally the text starts at the left edge of
            // the box.
            sf.LineAlignment = StringAlignment.Center;

            g.DrawString(comment, f, textBrush, r, sf);
            sf.Dispose();
            textBrush.Dispose();
            backBrush.Dispose();

            
        }
        #endregion
    }





}
