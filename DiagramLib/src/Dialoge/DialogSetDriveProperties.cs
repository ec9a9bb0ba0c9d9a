using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DiagramLib.Dialoge
{
    /// <summary>
    /// Antrieb fahren: Gerät und Kanal, Schritte bzw. Zielposition, Richtung, Frequenz, Strom,
    /// Referenzfahrt und Warten bis der Antrieb bereit ist
    /// </summary>
    public partial class DialogSetDriveProperties : DialogElementPropertiesBase
    {
        private List<SmartStepDeviceInfo> _devices;
        private SmartStepDeviceInfo _selectedDevice;
        private int _selectedChannel;

        public DialogSetDriveProperties(GraphDesignerTabPage page)
        {
            InitializeComponent();
            // DeDrive.WriteCode kennt nur Konstanten und Variablen.
            selectSourceControlSteps.AllowedViews = enDialogChooseEditVarViews.VARS | enDialogChooseEditVarViews.CONSTANTS;
            selectSourceControlSteps.GraphicPage = page;
            selectSourceControlSteps.OnShouldCloseWithOk += selectSourceControl_OnShouldCloseWithOk;
            selectSourceControlFrequency.AllowedViews = enDialogChooseEditVarViews.VARS | enDialogChooseEditVarViews.CONSTANTS;
            selectSourceControlFrequency.GraphicPage = page;
            selectSourceControlFrequency.OnShouldCloseWithOk += selectSourceControl_OnShouldCloseWithOk;
            selectSourceControlCurrent.AllowedViews = enDialogChooseEditVarViews.VARS | enDialogChooseEditVarViews.CONSTANTS;
            selectSourceControlCurrent.GraphicPage = page;
            selectSourceControlCurrent.OnShouldCloseWithOk += selectSourceControl_OnShouldCloseWithOk;

            // Reihenfolge wie enReferenceMode: None, Initiator, Stallguard, MechanicStop
            comboBoxRefMode.Items.Add("Keine");
            comboBoxRefMode.Items.Add("Initiator");
            comboBoxRefMode.Items.Add("Stallguard");
            comboBoxRefMode.Items.Add("Mechanischer Anschlag");
            comboBoxRefMode.SelectedIndex = 0;
            radioButtonRight.Checked = true;
            selectSourceControlCurrent.Enabled = false;
        }

        public string Comment
        {
            get { return tbComment.Text; }
            set { tbComment.Text = value; }
        }

        /// <summary>
        /// The controls write a typed number straight into a constant operand, so each operand is
        /// copied: the element's own operands stay untouched until the caller takes them on OK.
        /// </summary>
        public DecisionOperandBase NumberOfSteps
        {
            get { return selectSourceControlSteps.SourceObject; }
            set
            {
                if (value != null)
                    selectSourceControlSteps.SourceObject = (DecisionOperandBase)value.Clone();
            }
        }

        public DecisionOperandBase DriveFrequency
        {
            get { return selectSourceControlFrequency.SourceObject; }
            set
            {
                if (value != null)
                    selectSourceControlFrequency.SourceObject = (DecisionOperandBase)value.Clone();
            }
        }

        public DecisionOperandBase DriveCurrent
        {
            get { return selectSourceControlCurrent.SourceObject; }
            set
            {
                if (value != null)
                    selectSourceControlCurrent.SourceObject = (DecisionOperandBase)value.Clone();
            }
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

        public bool WaitUntilDriveready
        {
            get { return checkBoxWaitReady.Checked; }
            set { checkBoxWaitReady.Checked = value; }
        }

        public enReferenceMode ModeRefDrive
        {
            get { return (enReferenceMode)comboBoxRefMode.SelectedIndex; }
            set { comboBoxRefMode.SelectedIndex = (int)value; }
        }

        public bool SetDriveCurrentEnable
        {
            get { return checkBoxCurrentEnable.Checked; }
            set { checkBoxCurrentEnable.Checked = value; }
        }

        public bool IsPosAbsolut
        {
            get { return checkBoxPosAbsolut.Checked; }
            set { checkBoxPosAbsolut.Checked = value; }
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
                selectSourceControlSteps.Devices = value;
                selectSourceControlFrequency.Devices = value;
                selectSourceControlCurrent.Devices = value;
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
                selectSourceControlSteps.SelectedDevice = dev;
                selectSourceControlFrequency.SelectedDevice = dev;
                selectSourceControlCurrent.SelectedDevice = dev;
            }
        }

        private void comboBoxChannel_SelectedIndexChanged(object sender, EventArgs e)
        {
            _selectedChannel = comboBoxChannel.SelectedIndex;
        }

        /// <summary>
        /// An absolute target position has no direction.
        /// </summary>
        private void checkBoxPosAbsolut_CheckedChanged(object sender, EventArgs e)
        {
            groupBoxDirection.Enabled = !checkBoxPosAbsolut.Checked;
        }

        private void checkBoxCurrentEnable_CheckedChanged(object sender, EventArgs e)
        {
            selectSourceControlCurrent.Enabled = checkBoxCurrentEnable.Checked;
        }

        private void selectSourceControl_OnShouldCloseWithOk()
        {
            DialogResult = DialogResult.OK;
        }

        #endregion
    }
}
