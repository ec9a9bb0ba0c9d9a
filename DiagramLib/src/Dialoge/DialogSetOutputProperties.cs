using System.Windows.Forms;

namespace DiagramLib.Dialoge
{
    /// <summary>
    /// Digitalen Ausgang setzen. Der Aufrufer liest und setzt den Ausgang über comboBoxOutput
    /// (Index = Ausgang - 1).
    /// </summary>
    public partial class DialogSetOutputProperties : DialogElementPropertiesBase
    {
        public DialogSetOutputProperties(GraphDesignerTabPage page)
        {
            InitializeComponent();
            selectSourceControl1.AllowedViews = enDialogChooseEditVarViews.ALL;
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
