using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DiagramLib.Dialoge
{
    /// <summary>
    /// Antriebsparameter: Frequenz, Strom, Drehrichtung und Endstufe, jeweils nur gesetzt wenn
    /// angehakt, für Gerät und Kanal
    /// </summary>
    public partial class DialogDriveParaProperties : DialogElementPropertiesBase
    {
        private List<SmartStepDeviceInfo> _devices;
        private SmartStepDeviceInfo _selectedDevice;
        private int _selectedChannel;

        public DialogDriveParaProperties(GraphDesignerTabPage page)
        {
            InitializeComponent();
            // DeDrivePara.WriteCode kennt nur Konstanten und Variablen.
            selectSourceControlFrequency.AllowedViews = enDialogChooseEditVarViews.VARS | enDialogChooseEditVarViews.CONSTANTS;
            selectSourceControlFrequency.GraphicPage = page;
            selectSourceControlFrequency.OnShouldCloseWithOk += selectSourceControl_OnShouldCloseWithOk;
            radioButtonRight.Checked = true;
            radioButtonStageOn.Checked = true;
            selectSourceControlFrequency.Enabled = false;
            nudCurrent.Enabled = false;
            groupBoxDirection.Enabled = false;
            groupBoxStage.Enabled = false;
        }

        public string Comment
        {
            get { return tbComment.Text; }
            set { tbComment.Text = value; }
        }

        /// <summary>
        /// The control writes a typed number straight into a constant operand, so it gets a copy:
        /// the element's own operand stays untouched until the caller takes the result on OK.
        /// </summary>
        public DecisionOperandBase DriveFrequency
        {
            get { return selectSourceControlFrequency.SourceObject; }
            set
            {
                if (value != null)
                    selectSourceControlFrequency.SourceObject = (DecisionOperandBase)value.Clone();
            }
        }

        public bool SetDriveFrequencyEnable
        {
            get { return checkBoxFrequency.Checked; }
            set { checkBoxFrequency.Checked = value; }
        }

        /// <summary>
        /// 0..100; the element clamps to the same range.
        /// </summary>
        public int DriveCurrentPercent
        {
            get { return (int)nudCurrent.Value; }
            set { nudCurrent.Value = value; }
        }

        public bool SetDriveCurrentEnable
        {
            get { return checkBoxCurrent.Checked; }
            set { checkBoxCurrent.Checked = value; }
        }

        public enDirection Direction
        {
            get { return radioButtonLeft.Checked ? enDirection.Left : enDirection.Right; }
            set
            {
                if (value == enDirection.Left)
                    radioButtonLeft.Checked = true;
                else
                    radioButtonRight.Checked = true;
            }
        }

        public bool DirectionEnable
        {
            get { return checkBoxDirection.Checked; }
            set { checkBoxDirection.Checked = value; }
        }

        public bool OnOffOutputStageEnable
        {
            get { return checkBoxStage.Checked; }
            set { checkBoxStage.Checked = value; }
        }

        /// <summary>
        /// true = Endstufe ein
        /// </summary>
        public bool OnOffOutputStage
        {
            get { return radioButtonStageOn.Checked; }
            set
            {
                if (value)
                    radioButtonStageOn.Checked = true;
                else
                    radioButtonStageOff.Checked = true;
            }
        }

        /// <summary>
        /// Binding the list selects its first device, so a new element gets a device on OK.
        /// </summary>
        public List<SmartStepDeviceInfo> Devices
        {
            get { return _devices; }
            set
            {
                _devices = value;
                selectSourceControlFrequency.Devices = value;
                comboBoxDevice.DataSource = value;
            }
        }

        /// <summary>
        /// The device is looked up by name, because the element may hold another instance of it
        /// than the list just fetched. The shown device is the one returned; without a list the
        /// one set is returned.
        /// </summary>
        public SmartStepDeviceInfo SelectedDevice
        {
            get
            {
                SmartStepDeviceInfo shown = comboBoxDevice.SelectedItem as SmartStepDeviceInfo;
                return shown != null ? shown : _selectedDevice;
            }
            set
            {
                _selectedDevice = value;
                if (value != null)
                {
                    foreach (SmartStepDeviceInfo dev in comboBoxDevice.Items)
                    {
                        if (dev.Name == value.Name)
                        {
                            comboBoxDevice.SelectedItem = dev;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Zero-based channel. A value without a list entry is stored without changing the
        /// selection.
        /// </summary>
        public int SelectedChannel
        {
            get { return _selectedChannel; }
            set
            {
                _selectedChannel = value;
                if (value >= 0 && value < comboBoxChannel.Items.Count)
                    comboBoxChannel.SelectedIndex = value;
            }
        }

        /// <summary>
        /// One drive per board: the local instructions always address drive 1.
        /// </summary>
        private void FillChannelComboBox(int numberOfChannels)
        {
            comboBoxChannel.Items.Clear();
            for (int i = 0; i < numberOfChannels; i++)
            {
                comboBoxChannel.Items.Add((i + 1).ToString());
            }
            comboBoxChannel.SelectedIndex = 0;
            comboBoxChannel.Enabled = numberOfChannels > 1;
        }

        #region Event Handler

        private void comboBoxDevice_SelectedIndexChanged(object sender, EventArgs e)
        {
            SmartStepDeviceInfo dev = comboBoxDevice.SelectedItem as SmartStepDeviceInfo;
            if (dev != null)
            {
                FillChannelComboBox(1);
                selectSourceControlFrequency.SelectedDevice = dev;
            }
        }

        private void comboBoxChannel_SelectedIndexChanged(object sender, EventArgs e)
        {
            _selectedChannel = comboBoxChannel.SelectedIndex;
        }

        private void checkBoxFrequency_CheckedChanged(object sender, EventArgs e)
        {
            selectSourceControlFrequency.Enabled = checkBoxFrequency.Checked;
        }

        private void checkBoxCurrent_CheckedChanged(object sender, EventArgs e)
        {
            nudCurrent.Enabled = checkBoxCurrent.Checked;
        }

        private void checkBoxDirection_CheckedChanged(object sender, EventArgs e)
        {
            groupBoxDirection.Enabled = checkBoxDirection.Checked;
        }

        private void checkBoxStage_CheckedChanged(object sender, EventArgs e)
        {
            groupBoxStage.Enabled = checkBoxStage.Checked;
        }

        private void selectSourceControl_OnShouldCloseWithOk()
        {
            DialogResult = DialogResult.OK;
        }

        #endregion
    }
}
