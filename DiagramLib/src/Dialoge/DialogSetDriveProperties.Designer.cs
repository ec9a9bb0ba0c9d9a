using System.Windows.Forms;
using System.Drawing;
namespace DiagramLib.Dialoge
{
    partial class DialogSetDriveProperties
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
            this.groupBoxSteps = new System.Windows.Forms.GroupBox();
            this.selectSourceControlSteps = new DiagramLib.SelectSourceControl();
            this.checkBoxPosAbsolut = new System.Windows.Forms.CheckBox();
            this.groupBoxDirection = new System.Windows.Forms.GroupBox();
            this.radioButtonLeft = new System.Windows.Forms.RadioButton();
            this.radioButtonRight = new System.Windows.Forms.RadioButton();
            this.groupBoxFrequency = new System.Windows.Forms.GroupBox();
            this.selectSourceControlFrequency = new DiagramLib.SelectSourceControl();
            this.groupBoxCurrent = new System.Windows.Forms.GroupBox();
            this.checkBoxCurrentEnable = new System.Windows.Forms.CheckBox();
            this.selectSourceControlCurrent = new DiagramLib.SelectSourceControl();
            this.groupBoxOptions = new System.Windows.Forms.GroupBox();
            this.checkBoxWaitReady = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxRefMode = new System.Windows.Forms.ComboBox();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.groupBoxDevice.SuspendLayout();
            this.groupBoxSteps.SuspendLayout();
            this.groupBoxDirection.SuspendLayout();
            this.groupBoxFrequency.SuspendLayout();
            this.groupBoxCurrent.SuspendLayout();
            this.groupBoxOptions.SuspendLayout();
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
            // groupBoxSteps
            // 
            this.groupBoxSteps.Controls.Add(this.selectSourceControlSteps);
            this.groupBoxSteps.Controls.Add(this.checkBoxPosAbsolut);
            this.groupBoxSteps.Location = new System.Drawing.Point(12, 150);
            this.groupBoxSteps.Name = "groupBoxSteps";
            this.groupBoxSteps.Size = new System.Drawing.Size(326, 80);
            this.groupBoxSteps.TabIndex = 3;
            this.groupBoxSteps.TabStop = false;
            this.groupBoxSteps.Text = "Schritte / Zielposition";
            // 
            // selectSourceControlSteps
            // 
            this.selectSourceControlSteps.Location = new System.Drawing.Point(10, 20);
            this.selectSourceControlSteps.Name = "selectSourceControlSteps";
            this.selectSourceControlSteps.Size = new System.Drawing.Size(306, 26);
            this.selectSourceControlSteps.TabIndex = 0;
            // 
            // checkBoxPosAbsolut
            // 
            this.checkBoxPosAbsolut.AutoSize = true;
            this.checkBoxPosAbsolut.Location = new System.Drawing.Point(16, 54);
            this.checkBoxPosAbsolut.Name = "checkBoxPosAbsolut";
            this.checkBoxPosAbsolut.Size = new System.Drawing.Size(153, 17);
            this.checkBoxPosAbsolut.TabIndex = 1;
            this.checkBoxPosAbsolut.Text = "Absolute Position anfahren";
            this.checkBoxPosAbsolut.UseVisualStyleBackColor = true;
            this.checkBoxPosAbsolut.CheckedChanged += new System.EventHandler(this.checkBoxPosAbsolut_CheckedChanged);
            // 
            // groupBoxDirection
            // 
            this.groupBoxDirection.Controls.Add(this.radioButtonLeft);
            this.groupBoxDirection.Controls.Add(this.radioButtonRight);
            this.groupBoxDirection.Location = new System.Drawing.Point(12, 240);
            this.groupBoxDirection.Name = "groupBoxDirection";
            this.groupBoxDirection.Size = new System.Drawing.Size(326, 48);
            this.groupBoxDirection.TabIndex = 4;
            this.groupBoxDirection.TabStop = false;
            this.groupBoxDirection.Text = "Drehrichtung";
            // 
            // radioButtonLeft
            // 
            this.radioButtonLeft.AutoSize = true;
            this.radioButtonLeft.Location = new System.Drawing.Point(16, 20);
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
            this.radioButtonRight.Location = new System.Drawing.Point(120, 20);
            this.radioButtonRight.Name = "radioButtonRight";
            this.radioButtonRight.Size = new System.Drawing.Size(59, 17);
            this.radioButtonRight.TabIndex = 1;
            this.radioButtonRight.TabStop = true;
            this.radioButtonRight.Text = "Rechts";
            this.radioButtonRight.UseVisualStyleBackColor = true;
            // 
            // groupBoxFrequency
            // 
            this.groupBoxFrequency.Controls.Add(this.selectSourceControlFrequency);
            this.groupBoxFrequency.Location = new System.Drawing.Point(12, 298);
            this.groupBoxFrequency.Name = "groupBoxFrequency";
            this.groupBoxFrequency.Size = new System.Drawing.Size(326, 56);
            this.groupBoxFrequency.TabIndex = 5;
            this.groupBoxFrequency.TabStop = false;
            this.groupBoxFrequency.Text = "Frequenz (0 = unverändert)";
            // 
            // selectSourceControlFrequency
            // 
            this.selectSourceControlFrequency.Location = new System.Drawing.Point(10, 20);
            this.selectSourceControlFrequency.Name = "selectSourceControlFrequency";
            this.selectSourceControlFrequency.Size = new System.Drawing.Size(306, 26);
            this.selectSourceControlFrequency.TabIndex = 0;
            // 
            // groupBoxCurrent
            // 
            this.groupBoxCurrent.Controls.Add(this.checkBoxCurrentEnable);
            this.groupBoxCurrent.Controls.Add(this.selectSourceControlCurrent);
            this.groupBoxCurrent.Location = new System.Drawing.Point(12, 364);
            this.groupBoxCurrent.Name = "groupBoxCurrent";
            this.groupBoxCurrent.Size = new System.Drawing.Size(326, 80);
            this.groupBoxCurrent.TabIndex = 6;
            this.groupBoxCurrent.TabStop = false;
            this.groupBoxCurrent.Text = "Strom in % des Maximalstroms";
            // 
            // checkBoxCurrentEnable
            // 
            this.checkBoxCurrentEnable.AutoSize = true;
            this.checkBoxCurrentEnable.Location = new System.Drawing.Point(16, 20);
            this.checkBoxCurrentEnable.Name = "checkBoxCurrentEnable";
            this.checkBoxCurrentEnable.Size = new System.Drawing.Size(86, 17);
            this.checkBoxCurrentEnable.TabIndex = 0;
            this.checkBoxCurrentEnable.Text = "Strom setzen";
            this.checkBoxCurrentEnable.UseVisualStyleBackColor = true;
            this.checkBoxCurrentEnable.CheckedChanged += new System.EventHandler(this.checkBoxCurrentEnable_CheckedChanged);
            // 
            // selectSourceControlCurrent
            // 
            this.selectSourceControlCurrent.Location = new System.Drawing.Point(10, 44);
            this.selectSourceControlCurrent.Name = "selectSourceControlCurrent";
            this.selectSourceControlCurrent.Size = new System.Drawing.Size(306, 26);
            this.selectSourceControlCurrent.TabIndex = 1;
            // 
            // groupBoxOptions
            // 
            this.groupBoxOptions.Controls.Add(this.checkBoxWaitReady);
            this.groupBoxOptions.Controls.Add(this.label1);
            this.groupBoxOptions.Controls.Add(this.comboBoxRefMode);
            this.groupBoxOptions.Location = new System.Drawing.Point(12, 454);
            this.groupBoxOptions.Name = "groupBoxOptions";
            this.groupBoxOptions.Size = new System.Drawing.Size(326, 80);
            this.groupBoxOptions.TabIndex = 7;
            this.groupBoxOptions.TabStop = false;
            this.groupBoxOptions.Text = "Optionen";
            // 
            // checkBoxWaitReady
            // 
            this.checkBoxWaitReady.AutoSize = true;
            this.checkBoxWaitReady.Location = new System.Drawing.Point(16, 20);
            this.checkBoxWaitReady.Name = "checkBoxWaitReady";
            this.checkBoxWaitReady.Size = new System.Drawing.Size(158, 17);
            this.checkBoxWaitReady.TabIndex = 0;
            this.checkBoxWaitReady.Text = "Warten bis Antrieb bereit ist";
            this.checkBoxWaitReady.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 50);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(72, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Referenzfahrt";
            // 
            // comboBoxRefMode
            // 
            this.comboBoxRefMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxRefMode.FormattingEnabled = true;
            this.comboBoxRefMode.Location = new System.Drawing.Point(100, 47);
            this.comboBoxRefMode.Name = "comboBoxRefMode";
            this.comboBoxRefMode.Size = new System.Drawing.Size(200, 21);
            this.comboBoxRefMode.TabIndex = 2;
            // 
            // button1
            // 
            this.button1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button1.Location = new System.Drawing.Point(182, 548);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 9;
            this.button1.Text = "Abbrechen";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // button2
            // 
            this.button2.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button2.Location = new System.Drawing.Point(263, 548);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 8;
            this.button2.Text = "OK";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // DialogSetDriveProperties
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button1;
            this.ClientSize = new System.Drawing.Size(350, 583);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.groupBoxOptions);
            this.Controls.Add(this.groupBoxCurrent);
            this.Controls.Add(this.groupBoxFrequency);
            this.Controls.Add(this.groupBoxDirection);
            this.Controls.Add(this.groupBoxSteps);
            this.Controls.Add(this.groupBoxDevice);
            this.Controls.Add(this.tbComment);
            this.Controls.Add(this.label3);
            this.Name = "DialogSetDriveProperties";
            this.ShowIcon = false;
            this.Text = "Antrieb - Parameter";
            this.groupBoxDevice.ResumeLayout(false);
            this.groupBoxDevice.PerformLayout();
            this.groupBoxSteps.ResumeLayout(false);
            this.groupBoxSteps.PerformLayout();
            this.groupBoxDirection.ResumeLayout(false);
            this.groupBoxDirection.PerformLayout();
            this.groupBoxFrequency.ResumeLayout(false);
            this.groupBoxCurrent.ResumeLayout(false);
            this.groupBoxCurrent.PerformLayout();
            this.groupBoxOptions.ResumeLayout(false);
            this.groupBoxOptions.PerformLayout();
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
        private GroupBox groupBoxSteps;
        private SelectSourceControl selectSourceControlSteps;
        private CheckBox checkBoxPosAbsolut;
        private GroupBox groupBoxDirection;
        private RadioButton radioButtonLeft;
        private RadioButton radioButtonRight;
        private GroupBox groupBoxFrequency;
        private SelectSourceControl selectSourceControlFrequency;
        private GroupBox groupBoxCurrent;
        private CheckBox checkBoxCurrentEnable;
        private SelectSourceControl selectSourceControlCurrent;
        private GroupBox groupBoxOptions;
        private CheckBox checkBoxWaitReady;
        private Label label1;
        private ComboBox comboBoxRefMode;
        private Button button1;
        private Button button2;
    }
}
