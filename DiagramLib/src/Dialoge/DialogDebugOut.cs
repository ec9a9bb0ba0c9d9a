using System.Collections.Generic;
using System.Windows.Forms;

namespace DiagramLib.Dialoge
{
    /// <summary>
    /// Debug-Ausgabe: ein Operand, der mit dem Kommentar als Infotext gemeldet wird
    /// </summary>
    public partial class DialogDebugOut : DialogElementPropertiesBase
    {
        public DialogDebugOut(GraphDesignerTabPage page)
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

        public List<SmartStepDeviceInfo> Devices
        {
            get { return selectSourceControl1.Devices; }
            set { selectSourceControl1.Devices = value; }
        }

        /// <summary>
        /// The operand picker may change it; the caller reads it back on OK.
        /// </summary>
        public SmartStepDeviceInfo SelectedDevice
        {
            get { return selectSourceControl1.SelectedDevice; }
            set { selectSourceControl1.SelectedDevice = value; }
        }

        #region Event Handler

        private void selectSourceControl1_OnShouldCloseWithOk()
        {
            DialogResult = DialogResult.OK;
        }

        #endregion
    }
}
