using System;
using System.Windows.Forms;

namespace DiagramLib.Dialoge
{
    /// <summary>
    /// Arithmetik/Logik: Ergebnis = Operand 1 &lt;Operator&gt; Operand 2
    /// </summary>
    public partial class DialogMathLogic : DialogElementPropertiesBase
    {
        public DialogMathLogic(GraphDesignerTabPage page)
        {
            InitializeComponent();
            // Die Einträge stehen in der Reihenfolge von enMathLogicOperators, der Index ist also
            // der Operator.
            foreach (enMathLogicOperators op in Enum.GetValues(typeof(enMathLogicOperators)))
                comboBoxOperator.Items.Add(GraphRenderer.getSymbolFromEnMathLogicOperators(op));
            comboBoxOperator.SelectedIndex = 0;

            // DeMathLogic.WriteCode speichert nur in eine Variable oder einen Timer.
            selectSourceControlDest.AllowedViews = enDialogChooseEditVarViews.VARS | enDialogChooseEditVarViews.TIMERS;
            selectSourceControlDest.GraphicPage = page;
            selectSourceControlOp1.AllowedViews = enDialogChooseEditVarViews.VARS | enDialogChooseEditVarViews.CONSTANTS;
            selectSourceControlOp1.GraphicPage = page;
            selectSourceControlOp2.AllowedViews = enDialogChooseEditVarViews.VARS | enDialogChooseEditVarViews.CONSTANTS;
            selectSourceControlOp2.GraphicPage = page;
        }

        /// <summary>
        /// The operand setters hand copies to the controls, which write a typed number straight
        /// into a constant operand; the element's own operands stay untouched until OK.
        /// </summary>
        public DecisionOperandBase DestVariable
        {
            get { return selectSourceControlDest.SourceObject; }
            set
            {
                if (value != null)
                    selectSourceControlDest.SourceObject = (DecisionOperandBase)value.Clone();
            }
        }

        public DecisionOperandBase Operand_1
        {
            get { return selectSourceControlOp1.SourceObject; }
            set
            {
                if (value != null)
                    selectSourceControlOp1.SourceObject = (DecisionOperandBase)value.Clone();
            }
        }

        public DecisionOperandBase Operand_2
        {
            get { return selectSourceControlOp2.SourceObject; }
            set
            {
                if (value != null)
                    selectSourceControlOp2.SourceObject = (DecisionOperandBase)value.Clone();
            }
        }

        public enMathLogicOperators Operator
        {
            get { return (enMathLogicOperators)comboBoxOperator.SelectedIndex; }
            set { comboBoxOperator.SelectedIndex = (int)value; }
        }

        public string Comment
        {
            get { return tbComment.Text; }
            set { tbComment.Text = value; }
        }
    }
}
