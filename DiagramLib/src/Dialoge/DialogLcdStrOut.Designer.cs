using System.Windows.Forms;
using System.Drawing;
namespace DiagramLib.Dialoge
{
    partial class DialogLcdStrOut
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
            this.label4 = new System.Windows.Forms.Label();
            this.tbText = new System.Windows.Forms.TextBox();
            this.checkBoxEnablePosition = new System.Windows.Forms.CheckBox();
            this.groupBoxPosition = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.nudPositionX = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.nudPositionY = new System.Windows.Forms.NumericUpDown();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.groupBoxPosition.SuspendLayout();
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
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 60);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(28, 13);
            this.label4.TabIndex = 2;
            this.label4.Text = "Text";
            // 
            // tbText
            // 
            this.tbText.Location = new System.Drawing.Point(12, 78);
            this.tbText.Name = "tbText";
            this.tbText.Size = new System.Drawing.Size(326, 20);
            this.tbText.TabIndex = 3;
            // 
            // checkBoxEnablePosition
            // 
            this.checkBoxEnablePosition.AutoSize = true;
            this.checkBoxEnablePosition.Location = new System.Drawing.Point(12, 112);
            this.checkBoxEnablePosition.Name = "checkBoxEnablePosition";
            this.checkBoxEnablePosition.Size = new System.Drawing.Size(125, 17);
            this.checkBoxEnablePosition.TabIndex = 4;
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
            this.groupBoxPosition.Location = new System.Drawing.Point(12, 134);
            this.groupBoxPosition.Name = "groupBoxPosition";
            this.groupBoxPosition.Size = new System.Drawing.Size(326, 52);
            this.groupBoxPosition.TabIndex = 5;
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
            this.button1.Location = new System.Drawing.Point(182, 200);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 7;
            this.button1.Text = "Abbrechen";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // button2
            // 
            this.button2.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button2.Location = new System.Drawing.Point(263, 200);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 6;
            this.button2.Text = "OK";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // DialogLcdStrOut
            // 
            this.AcceptButton = this.button2;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button1;
            this.ClientSize = new System.Drawing.Size(350, 235);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.groupBoxPosition);
            this.Controls.Add(this.checkBoxEnablePosition);
            this.Controls.Add(this.tbText);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.tbComment);
            this.Controls.Add(this.label3);
            this.Name = "DialogLcdStrOut";
            this.ShowIcon = false;
            this.Text = "LCD Text ausgeben";
            this.groupBoxPosition.ResumeLayout(false);
            this.groupBoxPosition.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPositionX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPositionY)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Label label3;
        private TextBox tbComment;
        private Label label4;
        private TextBox tbText;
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
