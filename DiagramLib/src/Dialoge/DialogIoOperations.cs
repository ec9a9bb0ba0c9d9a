/*
 * Edits one I/O operation in a modal form: a device, then a function (read digital input, read
 * analog input or set digital output), then the input or output and an operand. Choosing a device
 * runs SetGui, which refills the channel, input and output lists for that board type and then
 * rebuilds the function list from them. Choosing a function shows the matching group box and
 * copies that group's selector operand into SourceObject. Devices must be set before the other
 * properties, because their setters select among items that exist only once a device has filled
 * the lists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DiagramLib;

namespace DiagramLib.Dialoge {
    public class DialogIoOperations : DialogElementPropertiesBase {
        public GraphDesignerTabPage tabPage = null;

        private IContainer components = null;

        private DecisionOperandBase _sourceObject;
        private List<SmartStepDeviceInfo> _devices;
        private IoOperationFunction _function;
        private int _output;
        private int _input;
        private int _anaInput;
        private SmartStepDeviceInfo _selectedDevice;
        private Button button1;
        private Button button2;
        private SelectSourceControl selectSourceControlInput;
        private Label label2;
        private TextBox tbComment;
        private Label label3;
        private ComboBox comboBoxDevice;
        private ComboBox comboBoxChannel;
        private Label label5;
        private GroupBox groupBox1;
        private ComboBox comboBoxFunction;
        private Label label4;
        private GroupBox groupBoxInput;
        private Label label6;
        public ComboBox comboBoxDigInputs;
        private GroupBox groupBoxOutput;
        private Label label1;
        public ComboBox comboBoxDigitalOutput;
        private SelectSourceControl selectSourceControlOutput;
        private Label label7;
        private GroupBox groupBoxAnalogInputs;
        private Label label8;
        public ComboBox comboBoxAnaInputs;
        private SelectSourceControl selectSourceControlAnaInput;
        private Label label9;

        /// <summary>
        /// InitializeComponent runs first so the selectors exist, then their designer defaults are
        /// overridden. The two input selectors accept variables and start with a new
        /// VariableOperand. The output selector also accepts inputs, constants and states, and
        /// starts with a ConstantOperand.
        /// </summary>
        public DialogIoOperations(GraphDesignerTabPage page) {
            InitializeComponent();

            selectSourceControlInput.OnSourceObjectChanged += selectSourceControl_OnSourceObjectChanged;
            selectSourceControlInput.AllowedViews = enDialogChooseEditVarViews.VARS;
            selectSourceControlInput.SourceObject = new VariableOperand();
            selectSourceControlInput.GraphicPage = page;

            selectSourceControlAnaInput.OnSourceObjectChanged += selectSourceControl_OnSourceObjectChanged;
            selectSourceControlAnaInput.AllowedViews = enDialogChooseEditVarViews.VARS;
            selectSourceControlAnaInput.SourceObject = new VariableOperand();
            selectSourceControlAnaInput.GraphicPage = page;

            selectSourceControlOutput.OnSourceObjectChanged += selectSourceControlOutput_OnSourceObjectChanged;
            selectSourceControlOutput.AllowedViews = enDialogChooseEditVarViews.VARS | enDialogChooseEditVarViews.INPUTS | enDialogChooseEditVarViews.CONSTANTS | enDialogChooseEditVarViews.STATES;
            selectSourceControlOutput.SourceObject = new ConstantOperand();
            selectSourceControlOutput.GraphicPage = page;

            tabPage = page;
        }

        //
        // Public Properties
        //
        public string Comment {
            get { return tbComment.Text; }
            set { tbComment.Text = value; }
        }

        /// <summary>
        /// Besides storing the operand, writes it into the selector of the current function's
        /// group. While Function is null only the field is set, so when restoring an operation set
        /// Function before SourceObject.
        /// </summary>
        public DecisionOperandBase SourceObject {
            get { return _sourceObject; }
            set {
                _sourceObject = value;
                if (Function != null) {
                    if (Function.Function == enOperationFunction.ofReadDigInput)
                        selectSourceControlInput.SourceObject = SourceObject;
                    else if (Function.Function == enOperationFunction.ofReadAnalogInput)
                        selectSourceControlAnaInput.SourceObject = SourceObject;
                    else if (Function.Function == enOperationFunction.ofSetDigOutput)
                        selectSourceControlOutput.SourceObject = SourceObject;
                }
            }
        }

        /// <summary>
        /// Binding the list and selecting index 0 fires comboBoxDevice_SelectedIndexChanged, which
        /// sets SelectedDevice and fills the dependent lists. Selecting index 0 throws on an empty
        /// list, so value needs at least one device.
        /// </summary>
        public List<SmartStepDeviceInfo> Devices {
            get { return _devices; }
            set {
                _devices = value;
                comboBoxDevice.DataSource = value;
                comboBoxDevice.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Matches combo items by their enum value, since FillFunctionComboBox creates new
        /// IoOperationFunction objects on each rebuild. A null value, or a function not in the
        /// list, leaves the combo selection unchanged. A changed selection fires
        /// comboBoxFunction_SelectedIndexChanged, which swaps the visible group.
        /// </summary>
        public IoOperationFunction Function {
            get { return _function; }
            set {
                _function = value;

                if (_function != null) {
                    foreach (IoOperationFunction function in comboBoxFunction.Items) {
                        if (function.Function == _function.Function) {
                            comboBoxFunction.SelectedItem = function;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Selects by the item's Value, not its position. In the list, "Alle Ausgänge" carries 129,
        /// Ausgang 1 to 4 carry 0 to 3, and the two LEDs carry 127 and 128. A value with no
        /// matching item is stored, but the selection stays as it was.
        /// </summary>
        public int Output {
            get { return _output; }
            set {
                _output = value;

                foreach (ComboBoxOutputItem output in comboBoxDigitalOutput.Items) {
                    if (output.Value == value) {
                        comboBoxDigitalOutput.SelectedItem = output;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// A plain combo index where 0 is the "Alle" entry and n is Eingang n. With eight inputs
        /// the valid range is 0 to 8, and a larger value is stored without changing the selection.
        /// </summary>
        public int Input {
            get { return _input; }
            set { 
                _input = value;
                if (comboBoxDigInputs.Items.Count > value)
                    comboBoxDigInputs.SelectedIndex = value;
            }
        }

        /// <summary>
        /// Also a plain index, but with no "Alle" entry. On a BackPack 0 is Eingang 1; on an HPLP 0
        /// is the 0-10V input and 1 the 0-20mA input.
        /// </summary>
        public int AnaInput {
            get { return _anaInput; }
            set {
                _anaInput = value;
                if (comboBoxAnaInputs.Items.Count > value)
                    comboBoxAnaInputs.SelectedIndex = value;
            }
        }

        /// <summary>
        /// Null is ignored, so clearing the device combo keeps the previous device. Each accepted
        /// device rebuilds every list, which resets Input and AnaInput to 0 and Output to 129.
        /// </summary>
        public SmartStepDeviceInfo SelectedDevice {
            get { return _selectedDevice; }
            set {
                if (value != null) {
                    _selectedDevice = value;
                    comboBoxDevice.SelectedItem = value;
                    SetGui(value.BoardType);
                }
            }
        }

        /// <summary>
        /// Both board types get one disabled channel, eight digital inputs and four outputs; they
        /// differ only in the analog list. FillFunctionComboBox runs last because it offers a
        /// function only when the matching list already has items.
        /// </summary>
        private void SetGui(enBoardType boardType) {
            switch (boardType) {
                case enBoardType.SmartStep_BackPack:
                    FillChannelCombobox(1);
                    comboBoxChannel.Enabled = false;
                    FillInputsComboBox(8);
                    FillAnalogInputsComboBox(8);
                    FillOutputsComboBox(4);
                    FillFunctionComboBox();
                    comboBoxFunction.SelectedIndex = 0;
                    break;

                case enBoardType.SmartStep_HPLP:
                    FillChannelCombobox(1);
                    comboBoxChannel.Enabled = false;
                    FillInputsComboBox(8);
                    FillAnalogInputsComboBox_HPLP();
                    FillOutputsComboBox(4);
                    FillFunctionComboBox();
                    comboBoxFunction.SelectedIndex = 0;
                    break;
            }
        }

        /// <summary>
        /// Both input selectors and the output selector's handler below feed SourceObject, which
        /// writes the operand back into the current function's selector.
        /// </summary>
        private void selectSourceControl_OnSourceObjectChanged(DecisionOperandBase sourceObject)
        {
            SourceObject = sourceObject;
        }

        private void selectSourceControlOutput_OnSourceObjectChanged(DecisionOperandBase sourceObject) {
            SourceObject = sourceObject;
        }

        private void FillChannelCombobox(int numberOfChannels) {
            comboBoxChannel.Items.Clear();

            for (int i = 0; i < numberOfChannels; i++ ) {
                comboBoxChannel.Items.Add((i + 1).ToString());
            }

            comboBoxChannel.SelectedIndex = 0;
        }

        /// <summary>
        /// Index 0 is the "Alle" entry, so input n sits at index n.
        /// </summary>
        private void FillInputsComboBox(int numberOfInputs) {
            comboBoxDigInputs.Items.Clear();
            comboBoxDigInputs.Items.Add("Alle");

            for (int i = 0; i < numberOfInputs; i++ ) {
                comboBoxDigInputs.Items.Add("Eingang " + (i + 1));
            }

            comboBoxDigInputs.SelectedIndex = 0;
        }

        private void FillAnalogInputsComboBox(int numberOfInputs)
        {
            comboBoxAnaInputs.Items.Clear();

            for (int i = 0; i < numberOfInputs; i++)
            {
                comboBoxAnaInputs.Items.Add("Eingang " + (i + 1));
            }

            comboBoxAnaInputs.SelectedIndex = 0;
        }

        private void FillAnalogInputsComboBox_HPLP()
        {
            comboBoxAnaInputs.Items.Clear();
            comboBoxAnaInputs.Items.Add("Eingang 0-10V");
            comboBoxAnaInputs.Items.Add("Eingang 0-20mA");
            comboBoxAnaInputs.SelectedIndex = 0;
        }

        /// <summary>
        /// The list order is "Alle Ausgänge" (129), then Ausgang 1..n (values 0 to n-1), then LED 1
        /// (127) and LED 2 (128). Four outputs give seven entries.
        /// </summary>
        private void FillOutputsComboBox(int numberOfOutputs) {
            comboBoxDigitalOutput.Items.Clear();

            ComboBoxOutputItem item = new ComboBoxOutputItem();
            item.Text = "Alle Ausgänge";
            item.Value = 129;
            comboBoxDigitalOutput.Items.Add(item);

            for (int i = 0; i < numberOfOutputs; i++) {
                ComboBoxOutputItem newitem = new ComboBoxOutputItem();
                newitem.Text = "Ausgang " + (i + 1);
                newitem.Value = i;
                comboBoxDigitalOutput.Items.Add(newitem);
            }

            ComboBoxOutputItem led1 = new ComboBoxOutputItem();
            led1.Text = "LED 1";
            led1.Value = 127;
            comboBoxDigitalOutput.Items.Add(led1);
            ComboBoxOutputItem led2 = new ComboBoxOutputItem();
            led2.Text = "LED 2";
            led2.Value = 128;
            comboBoxDigitalOutput.Items.Add(led2);



            comboBoxDigitalOutput.SelectedIndex = 0;
        }

        /// <summary>
        /// Lists up to three functions in a fixed order, each only when its list is non-empty.
        /// Selecting index 0 fires comboBoxFunction_SelectedIndexChanged; with the lists SetGui
        /// fills, that shows the digital-input group after every rebuild.
        /// </summary>
        private void FillFunctionComboBox() {
            comboBoxFunction.Items.Clear();

            if (comboBoxDigInputs.Items.Count > 0)
                comboBoxFunction.Items.Add(new IoOperationFunction(enOperationFunction.ofReadDigInput));

            if (comboBoxAnaInputs.Items.Count > 0)
                comboBoxFunction.Items.Add(new IoOperationFunction(enOperationFunction.ofReadAnalogInput));

            if (comboBoxDigitalOutput.Items.Count > 0)
                comboBoxFunction.Items.Add(new IoOperationFunction(enOperationFunction.ofSetDigOutput));

            comboBoxFunction.SelectedIndex = 0;
        }

        /// <summary>
        /// Passes null when the selection is cleared, and SelectedDevice ignores it.
        /// </summary>
        private void comboBoxDevice_SelectedIndexChanged(object sender, EventArgs e) {
            SelectedDevice = comboBoxDevice.SelectedItem as SmartStepDeviceInfo;
        }

        /// <summary>
        /// The three group boxes share one position and size, so exactly one is shown and brought
        /// to the front. SourceObject comes from that group's selector, so switching functions
        /// brings in the operand kept for the new function.
        /// </summary>
        private void comboBoxFunction_SelectedIndexChanged(object sender, EventArgs e) {
            Function = comboBoxFunction.SelectedItem as IoOperationFunction;

            switch (Function.Function) {
                case enOperationFunction.ofReadDigInput:
                    groupBoxInput.Visible = true;
                    groupBoxOutput.Visible = false;
                    groupBoxAnalogInputs.Visible = false;
                    groupBoxInput.BringToFront();
                    SourceObject = selectSourceControlInput.SourceObject;
                    break;
                
                case enOperationFunction.ofSetDigOutput:
                    groupBoxInput.Visible = false;
                    groupBoxOutput.Visible = true;
                    groupBoxAnalogInputs.Visible = false;
                    groupBoxOutput.BringToFront();
                    SourceObject = selectSourceControlOutput.SourceObject;
                    break;

                case enOperationFunction.ofReadAnalogInput:
                    groupBoxInput.Visible = false;
                    groupBoxAnalogInputs.Visible = true;
                    groupBoxOutput.Visible = false;
                    groupBoxAnalogInputs.BringToFront();
                    SourceObject = selectSourceControlAnaInput.SourceObject;
                    break;
            }

        }

        private void comboBoxDigInputs_SelectedIndexChanged(object sender, EventArgs e) {
            Input = comboBoxDigInputs.SelectedIndex;
        }

        private void comboBoxAnaInputs_SelectedIndexChanged(object sender, EventArgs e)
        {
            AnaInput = comboBoxAnaInputs.SelectedIndex;
        }

        /// <summary>
        /// The null check covers a cleared selection; in that case Output keeps its last value.
        /// </summary>
        private void comboBoxDigitalOutput_SelectedIndexChanged(object sender, EventArgs e) {
            ComboBoxOutputItem item = comboBoxDigitalOutput.SelectedItem as ComboBoxOutputItem;
            if (item != null)
                Output = item.Value;
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Cancel and OK hand their DialogResult to ShowDialog, and the
        /// constructor replaces the selector defaults set here.
        /// </summary>
        private void InitializeComponent() {
            ConstantOperand constantOperandInput = new ConstantOperand();
            ConstantOperand constantOperandAnaInput = new ConstantOperand();
            ConstantOperand constantOperandOutput = new ConstantOperand();
            this.button1 = new Button();
            this.button2 = new Button();
            this.selectSourceControlInput = new SelectSourceControl();
            this.label2 = new Label();
            this.tbComment = new TextBox();
            this.label3 = new Label();
            this.comboBoxDevice = new ComboBox();
            this.comboBoxChannel = new ComboBox();
            this.label5 = new Label();
            this.groupBox1 = new GroupBox();
            this.comboBoxFunction = new ComboBox();
            this.label4 = new Label();
            this.groupBoxInput = new GroupBox();
            this.label6 = new Label();
            this.comboBoxDigInputs = new ComboBox();
            this.groupBoxAnalogInputs = new GroupBox();
            this.label8 = new Label();
            this.comboBoxAnaInputs = new ComboBox();
            this.selectSourceControlAnaInput = new SelectSourceControl();
            this.label9 = new Label();
            this.groupBoxOutput = new GroupBox();
            this.label1 = new Label();
            this.comboBoxDigitalOutput = new ComboBox();
            this.selectSourceControlOutput = new SelectSourceControl();
            this.label7 = new Label();
            this.groupBox1.SuspendLayout();
            this.groupBoxInput.SuspendLayout();
            this.groupBoxAnalogInputs.SuspendLayout();
            this.groupBoxOutput.SuspendLayout();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.DialogResult = DialogResult.Cancel;
            this.button1.Location = new Point(31, 413);
            this.button1.Name = "button1";
            this.button1.Size = new Size(75, 23);
            this.button1.TabIndex = 0;
            this.button1.Text = "Abbrechen";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // button2
            // 
            this.button2.DialogResult = DialogResult.OK;
            this.button2.Location = new Point(189, 413);
            this.button2.Name = "button2";
            this.button2.Size = new Size(75, 23);
            this.button2.TabIndex = 1;
            this.button2.Text = "OK";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // selectSourceControlInput
            // 
            this.selectSourceControlInput.AllowedViews = enDialogChooseEditVarViews.VARS;
            this.selectSourceControlInput.GraphicPage = null;
            this.selectSourceControlInput.Location = new Point(12, 83);
            this.selectSourceControlInput.Name = "selectSourceControlInput";
            this.selectSourceControlInput.Size = new Size(300, 31);
            constantOperandInput.ConstType = enVariableType.BOOL;
            constantOperandInput.GraphicPage = null;
            constantOperandInput.SymbolName = "0";
            constantOperandInput.Value = 0u;
            this.selectSourceControlInput.SourceObject = constantOperandInput;
            this.selectSourceControlInput.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(36, 67);
            this.label2.Name = "label2";
            this.label2.Size = new Size(48, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "Operand";
            // 
            // tbComment
            // 
            this.tbComment.Location = new Point(15, 37);
            this.tbComment.Name = "tbComment";
            this.tbComment.Size = new Size(299, 20);
            this.tbComment.TabIndex = 6;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(15, 18);
            this.label3.Name = "label3";
            this.label3.Size = new Size(60, 13);
            this.label3.TabIndex = 7;
            this.label3.Text = "Kommentar";
            // 
            // comboBoxDevice
            // 
            this.comboBoxDevice.FormattingEnabled = true;
            this.comboBoxDevice.Location = new Point(6, 19);
            this.comboBoxDevice.Name = "comboBoxDevice";
            this.comboBoxDevice.Size = new Size(288, 21);
            this.comboBoxDevice.TabIndex = 8;
            this.comboBoxDevice.SelectedIndexChanged += new EventHandler(this.comboBoxDevice_SelectedIndexChanged);
            // 
            // comboBoxChannel
            // 
            this.comboBoxChannel.FormattingEnabled = true;
            this.comboBoxChannel.Location = new Point(55, 49);
            this.comboBoxChannel.Name = "comboBoxChannel";
            this.comboBoxChannel.Size = new Size(94, 21);
            this.comboBoxChannel.TabIndex = 10;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new Point(6, 52);
            this.label5.Name = "label5";
            this.label5.Size = new Size(34, 13);
            this.label5.TabIndex = 11;
            this.label5.Text = "Kanal";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.comboBoxDevice);
            this.groupBox1.Controls.Add(this.comboBoxChannel);
            this.groupBox1.Location = new Point(15, 72);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(300, 88);
            this.groupBox1.TabIndex = 12;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Geräteauswahl";
            // 
            // comboBoxFunction
            // 
            this.comboBoxFunction.FormattingEnabled = true;
            this.comboBoxFunction.Location = new Point(21, 191);
            this.comboBoxFunction.Name = "comboBoxFunction";
            this.comboBoxFunction.Size = new Size(288, 21);
            this.comboBoxFunction.TabIndex = 13;
            this.comboBoxFunction.SelectedIndexChanged += new EventHandler(this.comboBoxFunction_SelectedIndexChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(21, 175);
            this.label4.Name = "label4";
            this.label4.Size = new Size(48, 13);
            this.label4.TabIndex = 14;
            this.label4.Text = "Funktion";
            // 
            // groupBoxInput
            // 
            this.groupBoxInput.Controls.Add(this.label6);
            this.groupBoxInput.Controls.Add(this.comboBoxDigInputs);
            this.groupBoxInput.Controls.Add(this.selectSourceControlInput);
            this.groupBoxInput.Controls.Add(this.label2);
            this.groupBoxInput.Location = new Point(12, 233);
            this.groupBoxInput.Name = "groupBoxInput";
            this.groupBoxInput.Size = new Size(325, 132);
            this.groupBoxInput.TabIndex = 15;
            this.groupBoxInput.TabStop = false;
            this.groupBoxInput.Text = "Digitalen Eingang lesen";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new Point(36, 19);
            this.label6.Name = "label6";
            this.label6.Size = new Size(46, 13);
            this.label6.TabIndex = 17;
            this.label6.Text = "Eingang";
            // 
            // comboBoxDigInputs
            // 
            this.comboBoxDigInputs.FormattingEnabled = true;
            this.comboBoxDigInputs.Location = new Point(39, 35);
            this.comboBoxDigInputs.Name = "comboBoxDigInputs";
            this.comboBoxDigInputs.Size = new Size(197, 21);
            this.comboBoxDigInputs.TabIndex = 16;
            this.comboBoxDigInputs.SelectedIndexChanged += new EventHandler(this.comboBoxDigInputs_SelectedIndexChanged);
            // 
            // groupBoxAnalogInputs
            // 
            this.groupBoxAnalogInputs.Controls.Add(this.label8);
            this.groupBoxAnalogInputs.Controls.Add(this.comboBoxAnaInputs);
            this.groupBoxAnalogInputs.Controls.Add(this.selectSourceControlAnaInput);
            this.groupBoxAnalogInputs.Controls.Add(this.label9);
            this.groupBoxAnalogInputs.Location = new Point(12, 233);
            this.groupBoxAnalogInputs.Name = "groupBoxAnalogInputs";
            this.groupBoxAnalogInputs.Size = new Size(325, 132);
            this.groupBoxAnalogInputs.TabIndex = 18;
            this.groupBoxAnalogInputs.TabStop = false;
            this.groupBoxAnalogInputs.Text = "Analogen Eingang lesen";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new Point(36, 19);
            this.label8.Name = "label8";
            this.label8.Size = new Size(46, 13);
            this.label8.TabIndex = 17;
            this.label8.Text = "Eingang";
            // 
            // comboBoxAnaInputs
            // 
            this.comboBoxAnaInputs.FormattingEnabled = true;
            this.comboBoxAnaInputs.Location = new Point(39, 35);
            this.comboBoxAnaInputs.Name = "comboBoxAnaInputs";
            this.comboBoxAnaInputs.Size = new Size(197, 21);
            this.comboBoxAnaInputs.TabIndex = 16;
            this.comboBoxAnaInputs.SelectedIndexChanged += new EventHandler(this.comboBoxAnaInputs_SelectedIndexChanged);
            // 
            // selectSourceControlAnaInput
            // 
            this.selectSourceControlAnaInput.AllowedViews = enDialogChooseEditVarViews.VARS;
            this.selectSourceControlAnaInput.GraphicPage = null;
            this.selectSourceControlAnaInput.Location = new Point(12, 83);
            this.selectSourceControlAnaInput.Name = "selectSourceControlAnaInput";
            this.selectSourceControlAnaInput.Size = new Size(300, 31);
            constantOperandAnaInput.ConstType = enVariableType.BOOL;
            constantOperandAnaInput.GraphicPage = null;
            constantOperandAnaInput.SymbolName = "0";
            constantOperandAnaInput.Value = 0u;
            this.selectSourceControlAnaInput.SourceObject = constantOperandAnaInput;
            this.selectSourceControlAnaInput.TabIndex = 3;
            this.selectSourceControlAnaInput.OnSourceObjectChanged += new Action<DecisionOperandBase>(this.selectSourceControl_OnSourceObjectChanged);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new Point(36, 67);
            this.label9.Name = "label9";
            this.label9.Size = new Size(48, 13);
            this.label9.TabIndex = 5;
            this.label9.Text = "Operand";
            // 
            // groupBoxOutput
            // 
            this.groupBoxOutput.Controls.Add(this.label1);
            this.groupBoxOutput.Controls.Add(this.comboBoxDigitalOutput);
            this.groupBoxOutput.Controls.Add(this.selectSourceControlOutput);
            this.groupBoxOutput.Controls.Add(this.label7);
            this.groupBoxOutput.Location = new Point(12, 233);
            this.groupBoxOutput.Name = "groupBoxOutput";
            this.groupBoxOutput.Size = new Size(325, 132);
            this.groupBoxOutput.TabIndex = 18;
            this.groupBoxOutput.TabStop = false;
            this.groupBoxOutput.Text = "Digitalen Ausgang setzen";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(36, 19);
            this.label1.Name = "label1";
            this.label1.Size = new Size(49, 13);
            this.label1.TabIndex = 21;
            this.label1.Text = "Ausgang";
            // 
            // comboBoxDigitalOutput
            // 
            this.comboBoxDigitalOutput.FormattingEnabled = true;
            this.comboBoxDigitalOutput.Location = new Point(39, 35);
            this.comboBoxDigitalOutput.Name = "comboBoxDigitalOutput";
            this.comboBoxDigitalOutput.Size = new Size(197, 21);
            this.comboBoxDigitalOutput.TabIndex = 20;
            this.comboBoxDigitalOutput.SelectedIndexChanged += new EventHandler(this.comboBoxDigitalOutput_SelectedIndexChanged);
            // 
            // selectSourceControlOutput
            // 
            this.selectSourceControlOutput.AllowedViews = enDialogChooseEditVarViews.VARS;
            this.selectSourceControlOutput.GraphicPage = null;
            this.selectSourceControlOutput.Location = new Point(12, 83);
            this.selectSourceControlOutput.Name = "selectSourceControlOutput";
            this.selectSourceControlOutput.Size = new Size(300, 31);
            constantOperandOutput.ConstType = enVariableType.BOOL;
            constantOperandOutput.GraphicPage = null;
            constantOperandOutput.SymbolName = "0";
            constantOperandOutput.Value = 0u;
            this.selectSourceControlOutput.SourceObject = constantOperandOutput;
            this.selectSourceControlOutput.TabIndex = 18;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new Point(36, 67);
            this.label7.Name = "label7";
            this.label7.Size = new Size(48, 13);
            this.label7.TabIndex = 19;
            this.label7.Text = "Operand";
            // 
            // DialogIoOperations
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(368, 460);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.comboBoxFunction);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.tbComment);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.groupBoxAnalogInputs);
            this.Controls.Add(this.groupBoxInput);
            this.Controls.Add(this.groupBoxOutput);
            this.Name = "DialogIoOperations";
            this.Text = "I/O Operationen";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBoxInput.ResumeLayout(false);
            this.groupBoxInput.PerformLayout();
            this.groupBoxAnalogInputs.ResumeLayout(false);
            this.groupBoxAnalogInputs.PerformLayout();
            this.groupBoxOutput.ResumeLayout(false);
            this.groupBoxOutput.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

    /// <summary>
    /// Pairs a label with an output code. ToString returns Text, so the combo shows the label while
    /// Output reads Value.
    /// </summary>
    public class ComboBoxOutputItem {
        private string _text;
        private int _value;

        public string Text {
            get {
                return _text;
            }
            set {
                _text = value;
            }
        }

        public int Value {
            get {
                return _value;
            }
            set {
                _value = value;
            }
        }

        public override string ToString() {
            return Text;
        }
    }
}
