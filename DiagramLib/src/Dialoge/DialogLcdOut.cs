using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DiagramLib.Dialoge
{
    /// <summary>
    /// LCD-Wertausgabe: ein Operand mit Zahlentyp, Basis, Ausrichtung, Feldbreite und führenden
    /// Nullen, wahlweise nach Setzen des Cursors
    /// </summary>
    public partial class DialogLcdOut : DialogElementPropertiesBase
    {
        public DialogLcdOut(GraphDesignerTabPage page)
        {
            InitializeComponent();
            selectSourceControl1.AllowedViews = enDialogChooseEditVarViews.ALL;
            selectSourceControl1.GraphicPage = page;
            selectSourceControl1.OnShouldCloseWithOk += selectSourceControl1_OnShouldCloseWithOk;
            radioButtonUnsigned.Checked = true;
            radioButtonDecimal.Checked = true;
            radioButtonAlignLeft.Checked = true;
            groupBoxPosition.Enabled = false;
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

        public int PositionX
        {
            get { return (int)nudPositionX.Value; }
            set { nudPositionX.Value = value; }
        }

        public int PositionY
        {
            get { return (int)nudPositionY.Value; }
            set { nudPositionY.Value = value; }
        }

        public bool EnablePosition
        {
            get { return checkBoxEnablePosition.Checked; }
            set { checkBoxEnablePosition.Checked = value; }
        }

        /// <summary>
        /// 0..15: the element writes the width into the low four bits of the format byte.
        /// </summary>
        public int FieldWidth
        {
            get { return (int)nudFieldWidth.Value; }
            set { nudFieldWidth.Value = value; }
        }

        public enNumberType NumberType
        {
            get { return radioButtonSigned.Checked ? enNumberType.NtSigned : enNumberType.NtUnsigned; }
            set
            {
                if (value == enNumberType.NtSigned)
                    radioButtonSigned.Checked = true;
                else
                    radioButtonUnsigned.Checked = true;
            }
        }

        public enBase Base
        {
            get { return radioButtonHex.Checked ? enBase.BaseHex : enBase.BaseDecimal; }
            set
            {
                if (value == enBase.BaseHex)
                    radioButtonHex.Checked = true;
                else
                    radioButtonDecimal.Checked = true;
            }
        }

        public enAlign Align
        {
            get { return radioButtonAlignRight.Checked ? enAlign.AlignRight : enAlign.AlignLeft; }
            set
            {
                if (value == enAlign.AlignRight)
                    radioButtonAlignRight.Checked = true;
                else
                    radioButtonAlignLeft.Checked = true;
            }
        }

        public bool ShowLeadingZeros
        {
            get { return checkBoxLeadingZeros.Checked; }
            set { checkBoxLeadingZeros.Checked = value; }
        }

        public List<SmartStepDeviceInfo> Devices
        {
            get { return selectSourceControl1.Devices; }
            set { selectSourceControl1.Devices = value; }
        }

        /// <summary>
        /// The operand picker may change it (a state read from another board); the caller reads it
        /// back on OK.
        /// </summary>
        public SmartStepDeviceInfo SelectedDevice
        {
            get { return selectSourceControl1.SelectedDevice; }
            set { selectSourceControl1.SelectedDevice = value; }
        }

        #region Event Handler

        private void checkBoxEnablePosition_CheckedChanged(object sender, EventArgs e)
        {
            groupBoxPosition.Enabled = checkBoxEnablePosition.Checked;
        }

        private void selectSourceControl1_OnShouldCloseWithOk()
        {
            DialogResult = DialogResult.OK;
        }

        #endregion
    }
}
