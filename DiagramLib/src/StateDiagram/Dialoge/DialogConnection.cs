using System;
using System.Windows.Forms;

namespace DiagramLib.StateDiagram.Dialoge
{
    /// <summary>
    /// Eigenschaften eines Übergangs: Bedingung, Beschriftung und deren Lage am Griff
    /// </summary>
    public partial class DialogConnection : DiagramLib.Dialoge.DialogElementPropertiesBase
    {
        private DecisionExpression _expression;

        public DialogConnection(GraphDesignerTabPage page)
        {
            InitializeComponent();
            // Keeps Expression in step with edits made inside the decision control, so the caller
            // reads the edited expression back.
            decisionControl1.OnExpressionChanged += new Action<DecisionExpression>(decisionControl1_OnExpressionChanged);
            decisionControl1.labelHeadline.Text = "Übergang, wenn";
            // No drive states: a transition has no device and its code is made without a flowchart
            // panel, which the state operand needs.
            decisionControl1.AllowedOperand1Types = enDialogChooseEditVarViews.VARS | enDialogChooseEditVarViews.INPUTS | enDialogChooseEditVarViews.TIMERS;
            decisionControl1.AllowedOperand2Types = enDialogChooseEditVarViews.VARS | enDialogChooseEditVarViews.INPUTS | enDialogChooseEditVarViews.CONSTANTS;
            decisionControl1.GraphicPage = page;
        }

        public DecisionExpression Expression
        {
            get { return _expression; }
            set
            {
                // The dialog edits a copy, so Abbrechen leaves the transition's condition as it was.
                _expression = (DecisionExpression)value.Clone();
                decisionControl1.DecExpression = _expression;
            }
        }

        public string Label
        {
            get { return tbLabel.Text; }
            set { tbLabel.Text = value; }
        }

        /// <summary>
        /// The combo items are listed in the order of enAlign, so the index is the value.
        /// </summary>
        public enAlign Align
        {
            get { return (enAlign)comboBoxAlign.SelectedIndex; }
            set { comboBoxAlign.SelectedIndex = (int)value; }
        }

        #region Event Handler

        private void decisionControl1_OnExpressionChanged(DecisionExpression expression)
        {
            _expression = expression;
        }

        #endregion
    }
}
