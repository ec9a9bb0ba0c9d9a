namespace DiagramLib
{
    partial class SelectSourceControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        private void InitializeComponent()
        {
            this.button1 = new System.Windows.Forms.Button();
            this.textBoxOperand2 = new System.Windows.Forms.TextBox();
            this.picBoxTypeSymbolOp2 = new System.Windows.Forms.PictureBox();
            this.nudConstant = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxTypeSymbolOp2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudConstant)).BeginInit();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(265, 0);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(25, 24);
            this.button1.TabIndex = 7;
            this.button1.Text = "...";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // textBoxOperand2
            // 
            this.textBoxOperand2.Location = new System.Drawing.Point(28, 3);
            this.textBoxOperand2.Name = "textBoxOperand2";
            this.textBoxOperand2.ReadOnly = true;
            this.textBoxOperand2.Size = new System.Drawing.Size(231, 20);
            this.textBoxOperand2.TabIndex = 6;
            // 
            // picBoxTypeSymbolOp2
            // 
            this.picBoxTypeSymbolOp2.BackColor = System.Drawing.Color.Transparent;
            this.picBoxTypeSymbolOp2.Location = new System.Drawing.Point(6, 5);
            this.picBoxTypeSymbolOp2.Name = "picBoxTypeSymbolOp2";
            this.picBoxTypeSymbolOp2.Size = new System.Drawing.Size(16, 16);
            this.picBoxTypeSymbolOp2.TabIndex = 5;
            this.picBoxTypeSymbolOp2.TabStop = false;
            // 
            // nudConstant
            // 
            this.nudConstant.Location = new System.Drawing.Point(28, 3);
            this.nudConstant.Maximum = new decimal(new int[] { -1, 0, 0, 0 });
            this.nudConstant.Name = "nudConstant";
            this.nudConstant.Size = new System.Drawing.Size(231, 20);
            this.nudConstant.TabIndex = 9;
            this.nudConstant.ValueChanged += new System.EventHandler(this.nudConstant_ValueChanged);
            this.nudConstant.KeyDown += new System.Windows.Forms.KeyEventHandler(this.nudConstant_KeyDown);
            // 
            // SelectSourceControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.nudConstant);
            this.Controls.Add(this.textBoxOperand2);
            this.Controls.Add(this.picBoxTypeSymbolOp2);
            this.Controls.Add(this.button1);
            this.Name = "SelectSourceControl";
            this.Size = new System.Drawing.Size(306, 26);
            ((System.ComponentModel.ISupportInitialize)(this.picBoxTypeSymbolOp2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudConstant)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.TextBox textBoxOperand2;
        private System.Windows.Forms.PictureBox picBoxTypeSymbolOp2;
        private System.Windows.Forms.NumericUpDown nudConstant;
    }
}
