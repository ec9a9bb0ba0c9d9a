using System.Windows.Forms;
using System.Drawing;
namespace DiagramLib.Dialoge
{
    partial class DialogChooseAndEditVar
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPageVars = new System.Windows.Forms.TabPage();
            this.listBoxVars = new System.Windows.Forms.ListBox();
            this.groupBoxNewVar = new System.Windows.Forms.GroupBox();
            this.labelName = new System.Windows.Forms.Label();
            this.textBoxVarName = new System.Windows.Forms.TextBox();
            this.labelType = new System.Windows.Forms.Label();
            this.comboBoxVarType = new System.Windows.Forms.ComboBox();
            this.buttonAddVar = new System.Windows.Forms.Button();
            this.tabPageInputs = new System.Windows.Forms.TabPage();
            this.labelInput = new System.Windows.Forms.Label();
            this.comboBoxInput = new System.Windows.Forms.ComboBox();
            this.checkBoxInputInvert = new System.Windows.Forms.CheckBox();
            this.checkBoxDebounce = new System.Windows.Forms.CheckBox();
            this.tabPageConstants = new System.Windows.Forms.TabPage();
            this.labelConstant = new System.Windows.Forms.Label();
            this.nudConstant = new System.Windows.Forms.NumericUpDown();
            this.labelConstType = new System.Windows.Forms.Label();
            this.comboBoxConstType = new System.Windows.Forms.ComboBox();
            this.tabPageTimers = new System.Windows.Forms.TabPage();
            this.labelTimer = new System.Windows.Forms.Label();
            this.comboBoxTimer = new System.Windows.Forms.ComboBox();
            this.tabPageStates = new System.Windows.Forms.TabPage();
            this.labelDevice = new System.Windows.Forms.Label();
            this.comboBoxDevice = new System.Windows.Forms.ComboBox();
            this.labelState = new System.Windows.Forms.Label();
            this.comboBoxState = new System.Windows.Forms.ComboBox();
            this.checkBoxStateInvert = new System.Windows.Forms.CheckBox();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.tabPageVars.SuspendLayout();
            this.groupBoxNewVar.SuspendLayout();
            this.tabPageInputs.SuspendLayout();
            this.tabPageConstants.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudConstant)).BeginInit();
            this.tabPageTimers.SuspendLayout();
            this.tabPageStates.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPageVars);
            this.tabControl1.Controls.Add(this.tabPageInputs);
            this.tabControl1.Controls.Add(this.tabPageConstants);
            this.tabControl1.Controls.Add(this.tabPageTimers);
            this.tabControl1.Controls.Add(this.tabPageStates);
            this.tabControl1.Location = new System.Drawing.Point(12, 12);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(334, 206);
            this.tabControl1.TabIndex = 0;
            // 
            // tabPageVars
            // 
            this.tabPageVars.Controls.Add(this.listBoxVars);
            this.tabPageVars.Controls.Add(this.groupBoxNewVar);
            this.tabPageVars.Location = new System.Drawing.Point(4, 22);
            this.tabPageVars.Name = "tabPageVars";
            this.tabPageVars.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageVars.Size = new System.Drawing.Size(326, 180);
            this.tabPageVars.TabIndex = 0;
            this.tabPageVars.Text = "Variablen";
            this.tabPageVars.UseVisualStyleBackColor = true;
            // 
            // listBoxVars
            // 
            this.listBoxVars.DisplayMember = "SymbolName";
            this.listBoxVars.FormattingEnabled = true;
            this.listBoxVars.Location = new System.Drawing.Point(6, 6);
            this.listBoxVars.Name = "listBoxVars";
            this.listBoxVars.Size = new System.Drawing.Size(314, 95);
            this.listBoxVars.TabIndex = 0;
            // 
            // groupBoxNewVar
            // 
            this.groupBoxNewVar.Controls.Add(this.labelName);
            this.groupBoxNewVar.Controls.Add(this.textBoxVarName);
            this.groupBoxNewVar.Controls.Add(this.labelType);
            this.groupBoxNewVar.Controls.Add(this.comboBoxVarType);
            this.groupBoxNewVar.Controls.Add(this.buttonAddVar);
            this.groupBoxNewVar.Location = new System.Drawing.Point(6, 108);
            this.groupBoxNewVar.Name = "groupBoxNewVar";
            this.groupBoxNewVar.Size = new System.Drawing.Size(314, 66);
            this.groupBoxNewVar.TabIndex = 1;
            this.groupBoxNewVar.TabStop = false;
            this.groupBoxNewVar.Text = "Neue Variable";
            // 
            // labelName
            // 
            this.labelName.AutoSize = true;
            this.labelName.Location = new System.Drawing.Point(6, 18);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(35, 13);
            this.labelName.TabIndex = 0;
            this.labelName.Text = "Name";
            // 
            // textBoxVarName
            // 
            this.textBoxVarName.Location = new System.Drawing.Point(6, 35);
            this.textBoxVarName.Name = "textBoxVarName";
            this.textBoxVarName.Size = new System.Drawing.Size(130, 20);
            this.textBoxVarName.TabIndex = 1;
            // 
            // labelType
            // 
            this.labelType.AutoSize = true;
            this.labelType.Location = new System.Drawing.Point(142, 18);
            this.labelType.Name = "labelType";
            this.labelType.Size = new System.Drawing.Size(25, 13);
            this.labelType.TabIndex = 2;
            this.labelType.Text = "Typ";
            // 
            // comboBoxVarType
            // 
            this.comboBoxVarType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxVarType.FormattingEnabled = true;
            this.comboBoxVarType.Location = new System.Drawing.Point(142, 34);
            this.comboBoxVarType.Name = "comboBoxVarType";
            this.comboBoxVarType.Size = new System.Drawing.Size(100, 21);
            this.comboBoxVarType.TabIndex = 3;
            // 
            // buttonAddVar
            // 
            this.buttonAddVar.Location = new System.Drawing.Point(248, 33);
            this.buttonAddVar.Name = "buttonAddVar";
            this.buttonAddVar.Size = new System.Drawing.Size(60, 23);
            this.buttonAddVar.TabIndex = 4;
            this.buttonAddVar.Text = "Anlegen";
            this.buttonAddVar.UseVisualStyleBackColor = true;
            this.buttonAddVar.Click += new System.EventHandler(this.buttonAddVar_Click);
            // 
            // tabPageInputs
            // 
            this.tabPageInputs.Controls.Add(this.labelInput);
            this.tabPageInputs.Controls.Add(this.comboBoxInput);
            this.tabPageInputs.Controls.Add(this.checkBoxInputInvert);
            this.tabPageInputs.Controls.Add(this.checkBoxDebounce);
            this.tabPageInputs.Location = new System.Drawing.Point(4, 22);
            this.tabPageInputs.Name = "tabPageInputs";
            this.tabPageInputs.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageInputs.Size = new System.Drawing.Size(326, 180);
            this.tabPageInputs.TabIndex = 1;
            this.tabPageInputs.Text = "Eingänge";
            this.tabPageInputs.UseVisualStyleBackColor = true;
            // 
            // labelInput
            // 
            this.labelInput.AutoSize = true;
            this.labelInput.Location = new System.Drawing.Point(6, 12);
            this.labelInput.Name = "labelInput";
            this.labelInput.Size = new System.Drawing.Size(45, 13);
            this.labelInput.TabIndex = 0;
            this.labelInput.Text = "Eingang";
            // 
            // comboBoxInput
            // 
            this.comboBoxInput.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxInput.FormattingEnabled = true;
            this.comboBoxInput.Items.AddRange(new object[] {
            "Eingang 1",
            "Eingang 2",
            "Eingang 3",
            "Eingang 4",
            "Eingang 5",
            "Eingang 6",
            "Eingang 7",
            "Eingang 8"});
            this.comboBoxInput.Location = new System.Drawing.Point(90, 9);
            this.comboBoxInput.Name = "comboBoxInput";
            this.comboBoxInput.Size = new System.Drawing.Size(140, 21);
            this.comboBoxInput.TabIndex = 1;
            // 
            // checkBoxInputInvert
            // 
            this.checkBoxInputInvert.AutoSize = true;
            this.checkBoxInputInvert.Location = new System.Drawing.Point(90, 42);
            this.checkBoxInputInvert.Name = "checkBoxInputInvert";
            this.checkBoxInputInvert.Size = new System.Drawing.Size(77, 17);
            this.checkBoxInputInvert.TabIndex = 2;
            this.checkBoxInputInvert.Text = "Invertieren";
            this.checkBoxInputInvert.UseVisualStyleBackColor = true;
            // 
            // checkBoxDebounce
            // 
            this.checkBoxDebounce.AutoSize = true;
            this.checkBoxDebounce.Location = new System.Drawing.Point(90, 65);
            this.checkBoxDebounce.Name = "checkBoxDebounce";
            this.checkBoxDebounce.Size = new System.Drawing.Size(77, 17);
            this.checkBoxDebounce.TabIndex = 3;
            this.checkBoxDebounce.Text = "Entprellen";
            this.checkBoxDebounce.UseVisualStyleBackColor = true;
            // 
            // tabPageConstants
            // 
            this.tabPageConstants.Controls.Add(this.labelConstant);
            this.tabPageConstants.Controls.Add(this.nudConstant);
            this.tabPageConstants.Controls.Add(this.labelConstType);
            this.tabPageConstants.Controls.Add(this.comboBoxConstType);
            this.tabPageConstants.Location = new System.Drawing.Point(4, 22);
            this.tabPageConstants.Name = "tabPageConstants";
            this.tabPageConstants.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageConstants.Size = new System.Drawing.Size(326, 180);
            this.tabPageConstants.TabIndex = 2;
            this.tabPageConstants.Text = "Konstante";
            this.tabPageConstants.UseVisualStyleBackColor = true;
            // 
            // labelConstant
            // 
            this.labelConstant.AutoSize = true;
            this.labelConstant.Location = new System.Drawing.Point(6, 12);
            this.labelConstant.Name = "labelConstant";
            this.labelConstant.Size = new System.Drawing.Size(30, 13);
            this.labelConstant.TabIndex = 0;
            this.labelConstant.Text = "Wert";
            // 
            // nudConstant
            // 
            this.nudConstant.Location = new System.Drawing.Point(90, 10);
            this.nudConstant.Maximum = new decimal(new int[] {
            -1,
            0,
            0,
            0});
            this.nudConstant.Name = "nudConstant";
            this.nudConstant.Size = new System.Drawing.Size(140, 20);
            this.nudConstant.TabIndex = 1;
            // 
            // labelConstType
            // 
            this.labelConstType.AutoSize = true;
            this.labelConstType.Location = new System.Drawing.Point(6, 42);
            this.labelConstType.Name = "labelConstType";
            this.labelConstType.Size = new System.Drawing.Size(25, 13);
            this.labelConstType.TabIndex = 2;
            this.labelConstType.Text = "Typ";
            // 
            // comboBoxConstType
            // 
            this.comboBoxConstType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxConstType.FormattingEnabled = true;
            this.comboBoxConstType.Location = new System.Drawing.Point(90, 39);
            this.comboBoxConstType.Name = "comboBoxConstType";
            this.comboBoxConstType.Size = new System.Drawing.Size(140, 21);
            this.comboBoxConstType.TabIndex = 3;
            // 
            // tabPageTimers
            // 
            this.tabPageTimers.Controls.Add(this.labelTimer);
            this.tabPageTimers.Controls.Add(this.comboBoxTimer);
            this.tabPageTimers.Location = new System.Drawing.Point(4, 22);
            this.tabPageTimers.Name = "tabPageTimers";
            this.tabPageTimers.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageTimers.Size = new System.Drawing.Size(326, 180);
            this.tabPageTimers.TabIndex = 3;
            this.tabPageTimers.Text = "Timer";
            this.tabPageTimers.UseVisualStyleBackColor = true;
            // 
            // labelTimer
            // 
            this.labelTimer.AutoSize = true;
            this.labelTimer.Location = new System.Drawing.Point(6, 12);
            this.labelTimer.Name = "labelTimer";
            this.labelTimer.Size = new System.Drawing.Size(33, 13);
            this.labelTimer.TabIndex = 0;
            this.labelTimer.Text = "Timer";
            // 
            // comboBoxTimer
            // 
            this.comboBoxTimer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTimer.FormattingEnabled = true;
            this.comboBoxTimer.Items.AddRange(new object[] {
            "Timer 1",
            "Timer 2",
            "Timer 3",
            "Timer 4"});
            this.comboBoxTimer.Location = new System.Drawing.Point(90, 9);
            this.comboBoxTimer.Name = "comboBoxTimer";
            this.comboBoxTimer.Size = new System.Drawing.Size(140, 21);
            this.comboBoxTimer.TabIndex = 1;
            // 
            // tabPageStates
            // 
            this.tabPageStates.Controls.Add(this.labelDevice);
            this.tabPageStates.Controls.Add(this.comboBoxDevice);
            this.tabPageStates.Controls.Add(this.labelState);
            this.tabPageStates.Controls.Add(this.comboBoxState);
            this.tabPageStates.Controls.Add(this.checkBoxStateInvert);
            this.tabPageStates.Location = new System.Drawing.Point(4, 22);
            this.tabPageStates.Name = "tabPageStates";
            this.tabPageStates.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageStates.Size = new System.Drawing.Size(326, 180);
            this.tabPageStates.TabIndex = 4;
            this.tabPageStates.Text = "Zustand";
            this.tabPageStates.UseVisualStyleBackColor = true;
            // 
            // labelDevice
            // 
            this.labelDevice.AutoSize = true;
            this.labelDevice.Location = new System.Drawing.Point(6, 12);
            this.labelDevice.Name = "labelDevice";
            this.labelDevice.Size = new System.Drawing.Size(62, 13);
            this.labelDevice.TabIndex = 0;
            this.labelDevice.Text = "Steuergerät";
            // 
            // comboBoxDevice
            // 
            this.comboBoxDevice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDevice.FormattingEnabled = true;
            this.comboBoxDevice.Location = new System.Drawing.Point(90, 9);
            this.comboBoxDevice.Name = "comboBoxDevice";
            this.comboBoxDevice.Size = new System.Drawing.Size(200, 21);
            this.comboBoxDevice.TabIndex = 1;
            // 
            // labelState
            // 
            this.labelState.AutoSize = true;
            this.labelState.Location = new System.Drawing.Point(6, 42);
            this.labelState.Name = "labelState";
            this.labelState.Size = new System.Drawing.Size(44, 13);
            this.labelState.TabIndex = 2;
            this.labelState.Text = "Zustand";
            // 
            // comboBoxState
            // 
            this.comboBoxState.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxState.FormattingEnabled = true;
            this.comboBoxState.Location = new System.Drawing.Point(90, 39);
            this.comboBoxState.Name = "comboBoxState";
            this.comboBoxState.Size = new System.Drawing.Size(200, 21);
            this.comboBoxState.TabIndex = 3;
            // 
            // checkBoxStateInvert
            // 
            this.checkBoxStateInvert.AutoSize = true;
            this.checkBoxStateInvert.Location = new System.Drawing.Point(90, 72);
            this.checkBoxStateInvert.Name = "checkBoxStateInvert";
            this.checkBoxStateInvert.Size = new System.Drawing.Size(77, 17);
            this.checkBoxStateInvert.TabIndex = 4;
            this.checkBoxStateInvert.Text = "Invertieren";
            this.checkBoxStateInvert.UseVisualStyleBackColor = true;
            // 
            // button1
            // 
            this.button1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button1.Location = new System.Drawing.Point(190, 230);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 2;
            this.button1.Text = "Abbrechen";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // button2
            // 
            this.button2.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button2.Location = new System.Drawing.Point(271, 230);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 1;
            this.button2.Text = "OK";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // DialogChooseAndEditVar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button1;
            this.ClientSize = new System.Drawing.Size(358, 265);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.tabControl1);
            this.Name = "DialogChooseAndEditVar";
            this.ShowIcon = false;
            this.Text = "Operand wählen";
            this.tabControl1.ResumeLayout(false);
            this.tabPageVars.ResumeLayout(false);
            this.groupBoxNewVar.ResumeLayout(false);
            this.groupBoxNewVar.PerformLayout();
            this.tabPageInputs.ResumeLayout(false);
            this.tabPageInputs.PerformLayout();
            this.tabPageConstants.ResumeLayout(false);
            this.tabPageConstants.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudConstant)).EndInit();
            this.tabPageTimers.ResumeLayout(false);
            this.tabPageTimers.PerformLayout();
            this.tabPageStates.ResumeLayout(false);
            this.tabPageStates.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private TabControl tabControl1;
        private TabPage tabPageVars;
        private ListBox listBoxVars;
        private GroupBox groupBoxNewVar;
        private Label labelName;
        private TextBox textBoxVarName;
        private Label labelType;
        private ComboBox comboBoxVarType;
        private Button buttonAddVar;
        private TabPage tabPageInputs;
        private Label labelInput;
        private ComboBox comboBoxInput;
        private CheckBox checkBoxInputInvert;
        private CheckBox checkBoxDebounce;
        private TabPage tabPageConstants;
        private Label labelConstant;
        private NumericUpDown nudConstant;
        private Label labelConstType;
        private ComboBox comboBoxConstType;
        private TabPage tabPageTimers;
        private Label labelTimer;
        private ComboBox comboBoxTimer;
        private TabPage tabPageStates;
        private Label labelDevice;
        private ComboBox comboBoxDevice;
        private Label labelState;
        private ComboBox comboBoxState;
        private CheckBox checkBoxStateInvert;
        private Button button1;
        private Button button2;
    }
}
