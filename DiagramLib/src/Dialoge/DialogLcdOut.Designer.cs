using System.Windows.Forms;
using System.Drawing;
namespace DiagramLib.Dialoge
{
    partial class DialogLcdOut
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
            this.groupBoxValue = new System.Windows.Forms.GroupBox();
            this.selectSourceControl1 = new DiagramLib.SelectSourceControl();
            this.groupBoxNumberType = new System.Windows.Forms.GroupBox();
            this.radioButtonUnsigned = new System.Windows.Forms.RadioButton();
            this.radioButtonSigned = new System.Windows.Forms.RadioButton();
            this.groupBoxBase = new System.Windows.Forms.GroupBox();
            this.radioButtonDecimal = new System.Windows.Forms.RadioButton();
            this.radioButtonHex = new System.Windows.Forms.RadioButton();
            this.groupBoxAlign = new System.Windows.Forms.GroupBox();
            this.radioButtonAlignLeft = new System.Windows.Forms.RadioButton();
            this.radioButtonAlignRight = new System.Windows.Forms.RadioButton();
            this.label4 = new System.Windows.Forms.Label();
            this.nudFieldWidth = new System.Windows.Forms.NumericUpDown();
            this.checkBoxLeadingZeros = new System.Windows.Forms.CheckBox();
            this.checkBoxEnablePosition = new System.Windows.Forms.CheckBox();
            this.groupBoxPosition = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.nudPositionX = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.nudPositionY = new System.Windows.Forms.NumericUpDown();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.groupBoxValue.SuspendLayout();
            this.groupBoxNumberType.SuspendLayout();
            this.groupBoxBase.SuspendLayout();
            this.groupBoxAlign.SuspendLayout();
            this.groupBoxPosition.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudFieldWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPositionX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPositionY)).BeginInit();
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
            // groupBoxValue
            // 
            this.groupBoxValue.Controls.Add(this.selectSourceControl1);
            this.groupBoxValue.Location = new System.Drawing.Point(12, 60);
            this.groupBoxValue.Name = "groupBoxValue";
            this.groupBoxValue.Size = new System.Drawing.Size(326, 56);
            this.groupBoxValue.TabIndex = 2;
            this.groupBoxValue.TabStop = false;
            this.groupBoxValue.Text = "Auszugebender Wert";
            // 
            // selectSourceControl1
            // 
            this.selectSourceControl1.Location = new System.Drawing.Point(10, 20);
            this.selectSourceControl1.Name = "selectSourceControl1";
            this.selectSourceControl1.Size = new System.Drawing.Size(306, 26);
            this.selectSourceControl1.TabIndex = 0;
            // 
            // groupBoxNumberType
            // 
            this.groupBoxNumberType.Controls.Add(this.radioButtonUnsigned);
            this.groupBoxNumberType.Controls.Add(this.radioButtonSigned);
            this.groupBoxNumberType.Location = new System.Drawing.Point(12, 126);
            this.groupBoxNumberType.Name = "groupBoxNumberType";
            this.groupBoxNumberType.Size = new System.Drawing.Size(326, 44);
            this.groupBoxNumberType.TabIndex = 3;
            this.groupBoxNumberType.TabStop = false;
            this.groupBoxNumberType.Text = "Zahlentyp";
            // 
            // radioButtonUnsigned
            // 
            this.radioButtonUnsigned.AutoSize = true;
            this.radioButtonUnsigned.Location = new System.Drawing.Point(16, 18);
            this.radioButtonUnsigned.Name = "radioButtonUnsigned";
            this.radioButtonUnsigned.Size = new System.Drawing.Size(103, 17);
            this.radioButtonUnsigned.TabIndex = 0;
            this.radioButtonUnsigned.TabStop = true;
            this.radioButtonUnsigned.Text = "Ohne Vorzeichen";
            this.radioButtonUnsigned.UseVisualStyleBackColor = true;
            // 
            // radioButtonSigned
            // 
            this.radioButtonSigned.AutoSize = true;
            this.radioButtonSigned.Location = new System.Drawing.Point(170, 18);
            this.radioButtonSigned.Name = "radioButtonSigned";
            this.radioButtonSigned.Size = new System.Drawing.Size(97, 17);
            this.radioButtonSigned.TabIndex = 1;
            this.radioButtonSigned.TabStop = true;
            this.radioButtonSigned.Text = "Mit Vorzeichen";
            this.radioButtonSigned.UseVisualStyleBackColor = true;
            // 
            // groupBoxBase
            // 
            this.groupBoxBase.Controls.Add(this.radioButtonDecimal);
            this.groupBoxBase.Controls.Add(this.radioButtonHex);
            this.groupBoxBase.Location = new System.Drawing.Point(12, 178);
            this.groupBoxBase.Name = "groupBoxBase";
            this.groupBoxBase.Size = new System.Drawing.Size(326, 44);
            this.groupBoxBase.TabIndex = 4;
            this.groupBoxBase.TabStop = false;
            this.groupBoxBase.Text = "Zahlenbasis";
            // 
            // radioButtonDecimal
            // 
            this.radioButtonDecimal.AutoSize = true;
            this.radioButtonDecimal.Location = new System.Drawing.Point(16, 18);
            this.radioButtonDecimal.Name = "radioButtonDecimal";
            this.radioButtonDecimal.Size = new System.Drawing.Size(63, 17);
            this.radioButtonDecimal.TabIndex = 0;
            this.radioButtonDecimal.TabStop = true;
            this.radioButtonDecimal.Text = "Dezimal";
            this.radioButtonDecimal.UseVisualStyleBackColor = true;
            // 
            // radioButtonHex
            // 
            this.radioButtonHex.AutoSize = true;
            this.radioButtonHex.Location = new System.Drawing.Point(170, 18);
            this.radioButtonHex.Name = "radioButtonHex";
            this.radioButtonHex.Size = new System.Drawing.Size(86, 17);
            this.radioButtonHex.TabIndex = 1;
            this.radioButtonHex.TabStop = true;
            this.radioButtonHex.Text = "Hexadezimal";
            this.radioButtonHex.UseVisualStyleBackColor = true;
            // 
            // groupBoxAlign
            // 
            this.groupBoxAlign.Controls.Add(this.radioButtonAlignLeft);
            this.groupBoxAlign.Controls.Add(this.radioButtonAlignRight);
            this.groupBoxAlign.Location = new System.Drawing.Point(12, 230);
            this.groupBoxAlign.Name = "groupBoxAlign";
            this.groupBoxAlign.Size = new System.Drawing.Size(326, 44);
            this.groupBoxAlign.TabIndex = 5;
            this.groupBoxAlign.TabStop = false;
            this.groupBoxAlign.Text = "Ausrichtung im Feld";
            // 
            // radioButtonAlignLeft
            // 
            this.radioButtonAlignLeft.AutoSize = true;
            this.radioButtonAlignLeft.Location = new System.Drawing.Point(16, 18);
            this.radioButtonAlignLeft.Name = "radioButtonAlignLeft";
            this.radioButtonAlignLeft.Size = new System.Drawing.Size(80, 17);
            this.radioButtonAlignLeft.TabIndex = 0;
            this.radioButtonAlignLeft.TabStop = true;
            this.radioButtonAlignLeft.Text = "Linksbündig";
            this.radioButtonAlignLeft.UseVisualStyleBackColor = true;
            // 
            // radioButtonAlignRight
            // 
            this.radioButtonAlignRight.AutoSize = true;
            this.radioButtonAlignRight.Location = new System.Drawing.Point(170, 18);
            this.radioButtonAlignRight.Name = "radioButtonAlignRight";
            this.radioButtonAlignRight.Size = new System.Drawing.Size(86, 17);
            this.radioButtonAlignRight.TabIndex = 1;
            this.radioButtonAlignRight.TabStop = true;
            this.radioButtonAlignRight.Text = "Rechtsbündig";
            this.radioButtonAlignRight.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 288);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(57, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "Feldbreite";
            // 
            // nudFieldWidth
            // 
            this.nudFieldWidth.Location = new System.Drawing.Point(100, 286);
            this.nudFieldWidth.Maximum = new decimal(new int[] {
            15,
            0,
            0,
            0});
            this.nudFieldWidth.Name = "nudFieldWidth";
            this.nudFieldWidth.Size = new System.Drawing.Size(60, 20);
            this.nudFieldWidth.TabIndex = 7;
            // 
            // checkBoxLeadingZeros
            // 
            this.checkBoxLeadingZeros.AutoSize = true;
            this.checkBoxLeadingZeros.Location = new System.Drawing.Point(190, 287);
            this.checkBoxLeadingZeros.Name = "checkBoxLeadingZeros";
            this.checkBoxLeadingZeros.Size = new System.Drawing.Size(103, 17);
            this.checkBoxLeadingZeros.TabIndex = 8;
            this.checkBoxLeadingZeros.Text = "Führende Nullen";
            this.checkBoxLeadingZeros.UseVisualStyleBackColor = true;
            // 
            // checkBoxEnablePosition
            // 
            this.checkBoxEnablePosition.AutoSize = true;
            this.checkBoxEnablePosition.Location = new System.Drawing.Point(12, 320);
            this.checkBoxEnablePosition.Name = "checkBoxEnablePosition";
            this.checkBoxEnablePosition.Size = new System.Drawing.Size(125, 17);
            this.checkBoxEnablePosition.TabIndex = 9;
            this.checkBoxEnablePosition.Text = "Cursor vorher setzen";
            this.checkBoxEnablePosition.UseVisualStyleBackColor = true;
            this.checkBoxEnablePosition.CheckedChanged += new System.EventHandler(this.checkBoxEnablePosition_CheckedChanged);
            // 
            // groupBoxPosition
            // 
            this.groupBoxPosition.Controls.Add(this.label1);
            this.groupBoxPosition.Controls.Add(this.nudPositionX);
            this.groupBoxPosition.Controls.Add(this.label2);
            this.groupBoxPosition.Controls.Add(this.nudPositionY);
            this.groupBoxPosition.Location = new System.Drawing.Point(12, 342);
            this.groupBoxPosition.Name = "groupBoxPosition";
            this.groupBoxPosition.Size = new System.Drawing.Size(326, 52);
            this.groupBoxPosition.TabIndex = 10;
            this.groupBoxPosition.TabStop = false;
            this.groupBoxPosition.Text = "Cursorposition";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(57, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Spalte (X)";
            // 
            // nudPositionX
            // 
            this.nudPositionX.Location = new System.Drawing.Point(80, 20);
            this.nudPositionX.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nudPositionX.Name = "nudPositionX";
            this.nudPositionX.Size = new System.Drawing.Size(60, 20);
            this.nudPositionX.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(170, 22);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(51, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Zeile (Y)";
            // 
            // nudPositionY
            // 
            this.nudPositionY.Location = new System.Drawing.Point(240, 20);
            this.nudPositionY.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nudPositionY.Name = "nudPositionY";
            this.nudPositionY.Size = new System.Drawing.Size(60, 20);
            this.nudPositionY.TabIndex = 3;
            // 
            // button1
            // 
            this.button1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button1.Location = new System.Drawing.Point(182, 408);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 12;
            this.button1.Text = "Abbrechen";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // button2
            // 
            this.button2.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button2.Location = new System.Drawing.Point(263, 408);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 11;
            this.button2.Text = "OK";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // DialogLcdOut
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button1;
            this.ClientSize = new System.Drawing.Size(350, 443);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.groupBoxPosition);
            this.Controls.Add(this.checkBoxEnablePosition);
            this.Controls.Add(this.checkBoxLeadingZeros);
            this.Controls.Add(this.nudFieldWidth);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.groupBoxAlign);
            this.Controls.Add(this.groupBoxBase);
            this.Controls.Add(this.groupBoxNumberType);
            this.Controls.Add(this.groupBoxValue);
            this.Controls.Add(this.tbComment);
            this.Controls.Add(this.label3);
            this.Name = "DialogLcdOut";
            this.ShowIcon = false;
            this.Text = "LCD Wert ausgeben";
            this.groupBoxValue.ResumeLayout(false);
            this.groupBoxNumberType.ResumeLayout(false);
            this.groupBoxNumberType.PerformLayout();
            this.groupBoxBase.ResumeLayout(false);
            this.groupBoxBase.PerformLayout();
            this.groupBoxAlign.ResumeLayout(false);
            this.groupBoxAlign.PerformLayout();
            this.groupBoxPosition.ResumeLayout(false);
            this.groupBoxPosition.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudFieldWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPositionX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPositionY)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Label label3;
        private TextBox tbComment;
        private GroupBox groupBoxValue;
        private SelectSourceControl selectSourceControl1;
        private GroupBox groupBoxNumberType;
        private RadioButton radioButtonUnsigned;
        private RadioButton radioButtonSigned;
        private GroupBox groupBoxBase;
        private RadioButton radioButtonDecimal;
        private RadioButton radioButtonHex;
        private GroupBox groupBoxAlign;
        private RadioButton radioButtonAlignLeft;
        private RadioButton radioButtonAlignRight;
        private Label label4;
        private NumericUpDown nudFieldWidth;
        private CheckBox checkBoxLeadingZeros;
        private CheckBox checkBoxEnablePosition;
        private GroupBox groupBoxPosition;
        private Label label1;
        private NumericUpDown nudPositionX;
        private Label label2;
        private NumericUpDown nudPositionY;
        private Button button1;
        private Button button2;
    }
}
