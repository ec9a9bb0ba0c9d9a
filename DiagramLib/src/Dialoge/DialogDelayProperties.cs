using System.Windows.Forms;

namespace DiagramLib.Dialoge
{
    /// <summary>
    /// Programmverzögerung: Zeit in Millisekunden als Konstante oder aus einer Variable
    /// </summary>
    public partial class DialogDelayProperties : DialogElementPropertiesBase
    {
        public DialogDelayProperties(GraphDesignerTabPage page)
        {
            InitializeComponent();
            selectSourceControl1.AllowedViews = enDialogChooseEditVarViews.VARS | enDialogChooseEditVarViews.CONSTANTS;
            selectSourceControl1.GraphicPage = page;
            selectSourceControl1.OnShouldCloseWithOk += selectSourceControl1_OnShouldCloseWithOk;
        }

        /// <summary>
        /// The control writes a typed number straight into a constant operand, so it gets a copy:
        /// the element's own operand stays untouched until the caller takes the result on OK.
        /// </summary>
        public DecisionOperandBase SourceObject
        {
            get { return selectSourceControl1.SourceObject; }
            set
            {
                if (value != null)
                    selectSourceControl1.SourceObject = (DecisionOperandBase)value.Clone();
            }
        }

        public string Comment
        {
            get { return tbComment.Text; }
            set { tbComment.Text = value; }
        }

        #region Event Handler

        private void selectSourceControl1_OnShouldCloseWithOk()
        {
            DialogResult = DialogResult.OK;
        }

        #endregion
    }
}
