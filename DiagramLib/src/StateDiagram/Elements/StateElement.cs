using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using DejaVu;

namespace DiagramLib.StateDiagram.Elements
{
    /// <summary>
    /// A state, drawn as a circle. Transitions arrive at the input point in the centre (the wire
    /// ends 40 px, the radius, before it) and leave from the output handle below the text.
    /// </summary>
    public class StateElement : DiagramElement
    {
        private UndoRedo<string> _text = new UndoRedo<string>("");
        private UndoRedo<bool> _isStartState = new UndoRedo<bool>(false);

        public StateElement(StateDiagramPanel parentPanel)
            : base(parentPanel)
        {
            int d = GraphConstants.StateDiameter;
            Size = new Size(d, d);

            ConnectionPoint input = new ConnectionPoint();
            input.Name = "In";
            input.Type = enConnectionPointType.CPT_INPUT;
            input.ConnectionPointPosition = enConnectionPointPosition.CENTER;
            input.Size = new Size(12, 12);
            input.Location = new Point(d / 2 - 6, d / 2 - 6);
            input.Parent = this;

            ConnectionPoint output = new ConnectionPoint();
            output.Name = "Out";
            output.Type = enConnectionPointType.CPT_OUTPUT;
            output.ConnectionPointPosition = enConnectionPointPosition.BOTTOM;
            output.Size = new Size(12, 12);
            output.Location = new Point(d / 2 - 6, d - 22);
            output.Parent = this;

            InputConnectionPoints = new ConnectionPoint[] { input };
            OutputConnectionPoints = new ConnectionPoint[] { output };
        }

        public string Text
        {
            get { return _text.Value; }
            set { _text.Value = value; }
        }

        /// <summary>
        /// Start states come first in CodeGenerator.StateElementList and so get state number 0,
        /// the value the state variable starts with.
        /// </summary>
        public bool IsStartState
        {
            get { return _isStartState.Value; }
            set { _isStartState.Value = value; }
        }

        /// <summary>
        /// R0 holds the sheet's state variable. The state's number is its index in
        /// cg.StateElementList; a state that is not current jumps to the next state's label. Each
        /// outgoing transition whose expression holds stores its target's number and leaves the
        /// sheet; a transition without a source operand always fires.
        /// </summary>
        public override string[] WriteCode(CodeGenerator cg)
        {
            List<string> cl = new List<string>();
            string sheet = cg.CorrectLabelName(cg.CurrentTabPage.Text);
            // Macro sheets return to the caller, other sheets end the program, as DeEnd does.
            string leave = string.Format(CodeGenerator.FMT_STRING_0ARGS, "", cg.CurrentTabPage.IsMacroTabPage ? "RETURN" : "EXIT");
            int index = cg.StateElementList.IndexOf(this);
            string nextState = sheet + "_State" + (index + 1);

            cl.Add("");
            cl.Add(string.Format(CodeGenerator.FMT_STRING_0ARGS, sheet + "_State" + index, "// Zustand: " + Text));
            cl.Add(string.Format(CodeGenerator.FMT_STRING_2ARGS, "", "CMPI.L", "R0", index));
            cl.Add(string.Format(CodeGenerator.FMT_STRING_1ARG, "", "JMPNEQ", nextState));

            foreach (Connection connection in OutputConnectionPoints[0].ConnectionList)
            {
                int target = cg.StateElementList.IndexOf(connection.InputConnectionPoint.Parent as StateElement);
                string skip = cg.GetTempLabelName();
                DecisionExpression ex = connection.Expression;
                if (ex.Source != null && !string.IsNullOrEmpty(ex.Source.SymbolName))
                {
                    ex.Source.AddCodeLines(cl, "R0", connection.SignalName, null, null, cg);
                    ex.Operand2.AddCodeLines(cl, "R1", "", null, null, cg);
                    cl.Add(string.Format(CodeGenerator.FMT_STRING_2ARGS, "", "CMP", "R0", "R1"));
                    // The jump skips the transition when the expression does not hold.
                    string jump = "";
                    switch (ex.Operator)
                    {
                        case enDecisionOperator.EQUAL:           jump = "JMPNEQ"; break;
                        case enDecisionOperator.NOT_EQUAL:       jump = "JMPEQ"; break;
                        case enDecisionOperator.LOWER:           jump = "JMPHE"; break;
                        case enDecisionOperator.LOWER_OR_EQUAL:  jump = "JMPH"; break;
                        case enDecisionOperator.HIGHER:          jump = "JMPLE"; break;
                        case enDecisionOperator.HIGHER_OR_EQUAL: jump = "JMPL"; break;
                    }
                    cl.Add(string.Format(CodeGenerator.FMT_STRING_1ARG, "", jump, skip));
                }
                cl.Add(string.Format(CodeGenerator.FMT_STRING_2ARGS, "", "MOVI.L", "R0", target));
                cl.Add(string.Format(CodeGenerator.FMT_STRING_2ARGS, "", "ST.L", sheet + "State", "R0"));
                cl.Add(leave);
                cl.Add(skip);
            }
            cl.Add(leave);

            // The last state writes the label the others jump past to.
            if (index == cg.StateElementList.Count - 1)
            {
                cl.Add(nextState);
                cl.Add(leave);
            }
            return cl.ToArray();
        }

        protected override string GetIdentifier()
        {
            return "State";
        }

        protected override void WriteParametersToXml(XmlWriter writer)
        {
            writer.WriteElementString("text", Text);
            writer.WriteElementString("isstartstate", IsStartState.ToString());
        }

        public override void ReadFromXml(XmlNode node)
        {
            base.ReadFromXml(node);
            XmlElement el = node["text"];
            if (el != null)
                Text = el.InnerText;
            el = node["isstartstate"];
            if (el != null)
                IsStartState = bool.Parse(el.InnerText);
        }

        public override void ShowPropertyDialog(GraphDesignerTabPage tabPage)
        {
            DiagramLib.Dialoge.DialogEditText dlg = new DiagramLib.Dialoge.DialogEditText();
            dlg.SetText(Text);
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                using (UndoRedoManager.Start("SetParameter State"))
                {
                    Text = dlg.GetText();
                    UndoRedoManager.Commit();
                }
                ParentPanel.Invalidate();
            }
            dlg.Dispose();
        }

        public override void Render(Graphics g, bool showDetails)
        {
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            Rectangle r = Bounds;
            ConnectionPoint input = InputConnectionPoints[0];
            ConnectionPoint output = OutputConnectionPoints[0];

            Pen pen;
            if (input.State == enConnectionPointState.IsMatching)
                pen = new Pen(Color.Green, 2);
            else if (State == ElementState.SELECTED)
                pen = new Pen(Color.Red, 2);
            else
                pen = new Pen(Color.Gray);

            g.FillEllipse(Brushes.LightGray, r);
            g.DrawEllipse(pen, r);
            // The start state gets a second, inner ring.
            if (IsStartState)
            {
                r.Inflate(-4, -4);
                g.DrawEllipse(pen, r);
            }

            if (!string.IsNullOrEmpty(Text))
            {
                Font font = new Font("Verdana", 8);
                SizeF s = g.MeasureString(Text, font);
                g.DrawString(Text, font, Brushes.Black, Location.X + (Size.Width - s.Width) / 2, Location.Y + (Size.Height - s.Height) / 2);
                font.Dispose();
            }

            // The output handle, where new transitions are dragged from.
            Rectangle handle = new Rectangle(Location.X + output.Location.X, Location.Y + output.Location.Y, output.Size.Width, output.Size.Height);
            g.FillRectangle(output.State == enConnectionPointState.IsSelected ? Brushes.Red : Brushes.Black, handle);

            if (showDetails)
                g.DrawRectangle(Pens.Blue, Location.X + input.Location.X, Location.Y + input.Location.Y, input.Size.Width, input.Size.Height);
            pen.Dispose();
        }
    }
}
