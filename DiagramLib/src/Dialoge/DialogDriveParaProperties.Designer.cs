using System.Windows.Forms;
using System.Drawing;
namespace DiagramLib.Dialoge
{
    partial class DialogDriveParaProperties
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
            this.label3 = new System.Windows.Forms.Label();
            this.tbComment = new System.Windows.Forms.TextBox();
            this.groupBoxDevice = new System.Windows.Forms.GroupBox();
            this.comboBoxDevice = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.comboBoxChannel = new System.Windows.Forms.ComboBox();
            this.checkBoxFrequency = new System.Windows.Forms.CheckBox();
            this.selectSourceControlFrequency = new DiagramLib.SelectSourceControl();
            this.checkBoxCurrent = new System.Windows.Forms.CheckBox();
            this.nudCurrent = new System.Windows.Forms.NumericUpDown();
            this.checkBoxDirection = new System.Windows.Forms.CheckBox();
            this.groupBoxDirection = new System.Windows.Forms.GroupBox();
            this.radioButtonLeft = new System.Windows.Forms.RadioButton();
            this.radioButtonRight = new System.Windows.Forms.RadioButton();
            this.checkBoxStage = new System.Windows.Forms.CheckBox();
            this.groupBoxStage = new System.Windows.Forms.GroupBox();
            this.radioButtonStageOn = new System.Windows.Forms.RadioButton();
            this.radioButtonStageOff = new System.Windows.Forms.RadioButton();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.groupBoxDevice.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudCurrent)).BeginInit();
            this.groupBoxDirection.SuspendLayout();
            this.groupBoxStage.SuspendLayout();
            this.SuspendLayout();
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 9);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(60, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "Kommentar";
            // 
            // tbComment
            // 
            this.tbComment.Location = new System.Drawing.Point(12, 28);
            this.tbComment.Name = "tbComment";
            this.tbComment.Size = new System.Drawing.Size(326, 20);
            this.tbComment.TabIndex = 1;
            // 
            // groupBoxDevice
            // 
            this.groupBoxDevice.Controls.Add(this.comboBoxDevice);
            this.groupBoxDevice.Controls.Add(this.label5);
            this.groupBoxDevice.Controls.Add(this.comboBoxChannel);
            this.groupBoxDevice.Location = new System.Drawing.Point(12, 60);
            this.groupBoxDevice.Name = "groupBoxDevice";
            this.groupBoxDevice.Size = new System.Drawing.Size(326, 80);
            this.groupBoxDevice.TabIndex = 2;
            this.groupBoxDevice.TabStop = false;
            this.groupBoxDevice.Text = "Geräteauswahl";
            // 
            // comboBoxDevice
            // 
            this.comboBoxDevice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDevice.FormattingEnabled = true;
            this.comboBoxDevice.Location = new System.Drawing.Point(10, 19);
            this.comboBoxDevice.Name = "comboBoxDevice";
            this.comboBoxDevice.Size = new System.Drawing.Size(306, 21);
            this.comboBoxDevice.TabIndex = 0;
            this.comboBoxDevice.SelectedIndexChanged += new System.EventHandler(this.comboBoxDevice_SelectedIndexChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(10, 52);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(34, 13);
            this.label5.TabIndex = 1;
            this.label5.Text = "Kanal";
            // 
            // comboBoxChannel
            // 
            this.comboBoxChannel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxChannel.FormattingEnabled = true;
            this.comboBoxChannel.Location = new System.Drawing.Point(59, 49);
            this.comboBoxChannel.Name = "comboBoxChannel";
            this.comboBoxChannel.Size = new System.Drawing.Size(94, 21);
            this.comboBoxChannel.TabIndex = 2;
            this.comboBoxChannel.SelectedIndexChanged += new System.EventHandler(this.comboBoxChannel_SelectedIndexChanged);
            // 
            // checkBoxFrequency
            // 
            this.checkBoxFrequency.AutoSize = true;
            this.checkBoxFrequency.Location = new System.Drawing.Point(12, 152);
            this.checkBoxFrequency.Name = "checkBoxFrequency";
            this.checkBoxFrequency.Size = new System.Drawing.Size(101, 17);
            this.checkBoxFrequency.TabIndex = 3;
            this.checkBoxFrequency.Text = "Frequenz setzen";
            this.checkBoxFrequency.UseVisualStyleBackColor = true;
            this.checkBoxFrequency.CheckedChanged += new System.EventHandler(this.checkBoxFrequency_CheckedChanged);
            // 
            // selectSourceControlFrequency
            // 
            this.selectSourceControlFrequency.Location = new System.Drawing.Point(22, 172);
            this.selectSourceControlFrequency.Name = "selectSourceControlFrequency";
            this.selectSourceControlFrequency.Size = new System.Drawing.Size(306, 26);
            this.selectSourceControlFrequency.TabIndex = 4;
            // 
            // checkBoxCurrent
            // 
            this.checkBoxCurrent.AutoSize = true;
            this.checkBoxCurrent.Location = new System.Drawing.Point(12, 208);
            this.checkBoxCurrent.Name = "checkBoxCurrent";
            this.checkBoxCurrent.Size = new System.Drawing.Size(205, 17);
            this.checkBoxCurrent.TabIndex = 5;
            this.checkBoxCurrent.Text = "Strom setzen (% des Maximalstroms)";
            this.checkBoxCurrent.UseVisualStyleBackColor = true;
            this.checkBoxCurrent.CheckedChanged += new System.EventHandler(this.checkBoxCurrent_CheckedChanged);
            // 
            // nudCurrent
            // 
            this.nudCurrent.Location = new System.Drawing.Point(50, 228);
            this.nudCurrent.Name = "nudCurrent";
            this.nudCurrent.Size = new System.Drawing.Size(100, 20);
            this.nudCurrent.TabIndex = 6;
            // 
            // checkBoxDirection
            // 
            this.checkBoxDirection.AutoSize = true;
            this.checkBoxDirection.Location = new System.Drawing.Point(12, 262);
            this.checkBoxDirection.Name = "checkBoxDirection";
            this.checkBoxDirection.Size = new System.Drawing.Size(122, 17);
            this.checkBoxDirection.TabIndex = 7;
            this.checkBoxDirection.Text = "Drehrichtung setzen";
            this.checkBoxDirection.UseVisualStyleBackColor = true;
            this.checkBoxDirection.CheckedChanged += new System.EventHandler(this.checkBoxDirection_CheckedChanged);
            // 
            // groupBoxDirection
            // 
            this.groupBoxDirection.Controls.Add(this.radioButtonLeft);
            this.groupBoxDirection.Controls.Add(this.radioButtonRight);
            this.groupBoxDirection.Location = new System.Drawing.Point(22, 282);
            this.groupBoxDirection.Name = "groupBoxDirection";
            this.groupBoxDirection.Size = new System.Drawing.Size(316, 44);
            this.groupBoxDirection.TabIndex = 8;
            this.groupBoxDirection.TabStop = false;
            this.groupBoxDirection.Text = "Drehrichtung";
            // 
            // radioButtonLeft
            // 
            this.radioButtonLeft.AutoSize = true;
            this.radioButtonLeft.Location = new System.Drawing.Point(16, 18);
            this.radioButtonLeft.Name = "radioButtonLeft";
            this.radioButtonLeft.Size = new System.Drawing.Size(50, 17);
            this.radioButtonLeft.TabIndex = 0;
            this.radioButtonLeft.TabStop = true;
            this.radioButtonLeft.Text = "Links";
            this.radioButtonLeft.UseVisualStyleBackColor = true;
            // 
            // radioButtonRight
            // 
            this.radioButtonRight.AutoSize = true;
            this.radioButtonRight.Location = new System.Drawing.Point(120, 18);
            this.radioButtonRight.Name = "radioButtonRight";
            this.radioButtonRight.Size = new System.Drawing.Size(59, 17);
            this.radioButtonRight.TabIndex = 1;
            this.radioButtonRight.TabStop = true;
            this.radioButtonRight.Text = "Rechts";
            this.radioButtonRight.UseVisualStyleBackColor = true;
            // 
            // checkBoxStage
            // 
            this.checkBoxStage.AutoSize = true;
            this.checkBoxStage.Location = new System.Drawing.Point(12, 336);
            this.checkBoxStage.Name = "checkBoxStage";
            this.checkBoxStage.Size = new System.Drawing.Size(112, 17);
            this.checkBoxStage.TabIndex = 9;
            this.checkBoxStage.Text = "Endstufe schalten";
            this.checkBoxStage.UseVisualStyleBackColor = true;
            this.checkBoxStage.CheckedChanged += new System.EventHandler(this.checkBoxStage_CheckedChanged);
            // 
            // groupBoxStage
            // 
            this.groupBoxStage.Controls.Add(this.radioButtonStageOn);
            this.groupBoxStage.Controls.Add(this.radioButtonStageOff);
            this.groupBoxStage.Location = new System.Drawing.Point(22, 356);
            this.groupBoxStage.Name = "groupBoxStage";
            this.groupBoxStage.Size = new System.Drawing.Size(316, 44);
            this.groupBoxStage.TabIndex = 10;
            this.groupBoxStage.TabStop = false;
            this.groupBoxStage.Text = "Endstufe";
            // 
            // radioButtonStageOn
            // 
            this.radioButtonStageOn.AutoSize = true;
            this.radioButtonStageOn.Location = new System.Drawing.Point(16, 18);
            this.radioButtonStageOn.Name = "radioButtonStageOn";
            this.radioButtonStageOn.Size = new System.Drawing.Size(37, 17);
            this.radioButtonStageOn.TabIndex = 0;
            this.radioButtonStageOn.TabStop = true;
            this.radioButtonStageOn.Text = "Ein";
            this.radioButtonStageOn.UseVisualStyleBackColor = true;
            // 
            // radioButtonStageOff
            // 
            this.radioButtonStageOff.AutoSize = true;
            this.radioButtonStageOff.Location = new System.Drawing.Point(120, 18);
            this.radioButtonStageOff.Name = "radioButtonStageOff";
            this.radioButtonStageOff.Size = new System.Drawing.Size(40, 17);
            this.radioButtonStageOff.TabIndex = 1;
            this.radioButtonStageOff.TabStop = true;
            this.radioButtonStageOff.Text = "Aus";
            this.radioButtonStageOff.UseVisualStyleBackColor = true;
            // 
            // button1
            // 
            this.button1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button1.Location = new System.Drawing.Point(182, 414);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 12;
            this.button1.Text = "Abbrechen";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // button2
            // 
            this.button2.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button2.Location = new System.Drawing.Point(263, 414);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 11;
            this.button2.Text = "OK";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // DialogDriveParaProperties
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button1;
            this.ClientSize = new System.Drawing.Size(350, 449);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.groupBoxStage);
            this.Controls.Add(this.checkBoxStage);
            this.Controls.Add(this.groupBoxDirection);
            this.Controls.Add(this.checkBoxDirection);
            this.Controls.Add(this.nudCurrent);
            this.Controls.Add(this.checkBoxCurrent);
            this.Controls.Add(this.selectSourceControlFrequency);
            this.Controls.Add(this.checkBoxFrequency);
            this.Controls.Add(this.groupBoxDevice);
            this.Controls.Add(this.tbComment);
            this.Controls.Add(this.label3);
            this.Name = "DialogDriveParaProperties";
            this.ShowIcon = false;
            this.Text = "Antriebsparameter";
            this.groupBoxDevice.ResumeLayout(false);
            this.groupBoxDevice.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudCurrent)).EndInit();
            this.groupBoxDirection.ResumeLayout(false);
            this.groupBoxDirection.PerformLayout();
            this.groupBoxStage.ResumeLayout(false);
            this.groupBoxStage.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Label label3;
        private TextBox tbComment;
        private GroupBox groupBoxDevice;
        private ComboBox comboBoxDevice;
        private Label label5;
        private ComboBox comboBoxChannel;
        private CheckBox checkBoxFrequency;
        private SelectSourceControl selectSourceControlFrequency;
        private CheckBox checkBoxCurrent;
        private NumericUpDown nudCurrent;
        private CheckBox checkBoxDirection;
        private GroupBox groupBoxDirection;
        private RadioButton radioButtonLeft;
        private RadioButton radioButtonRight;
        private CheckBox checkBoxStage;
        private GroupBox groupBoxStage;
        private RadioButton radioButtonStageOn;
        private RadioButton radioButtonStageOff;
        private Button button1;
        private Button button2;
    }
}
