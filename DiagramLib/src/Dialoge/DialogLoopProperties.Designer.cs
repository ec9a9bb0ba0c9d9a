using System.Windows.Forms;
using System.Drawing;
namespace DiagramLib.Dialoge
{
    partial class DialogLoopProperties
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
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.radioButtonTail = new System.Windows.Forms.RadioButton();
            this.radioButtonHead = new System.Windows.Forms.RadioButton();
            this.nudNumberOfLoops = new System.Windows.Forms.NumericUpDown();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.radioButtonCondition = new System.Windows.Forms.RadioButton();
            this.radioButtonInfinit = new System.Windows.Forms.RadioButton();
            this.radioButtonNumberOfLoop = new System.Windows.Forms.RadioButton();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.decisionControl1 = new DiagramLib.DecisionControl();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.tbCommentStart = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tbCommentEnd = new System.Windows.Forms.TextBox();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudNumberOfLoops)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.radioButtonTail);
            this.groupBox1.Controls.Add(this.radioButtonHead);
            this.groupBox1.Location = new System.Drawing.Point(28, 426);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(369, 72);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Position der Abbruchbedingung";
            // 
            // radioButtonTail
            // 
            this.radioButtonTail.AutoSize = true;
            this.radioButtonTail.Location = new System.Drawing.Point(23, 42);
            this.radioButtonTail.Name = "radioButtonTail";
            this.radioButtonTail.Size = new System.Drawing.Size(127, 17);
            this.radioButtonTail.TabIndex = 1;
            this.radioButtonTail.TabStop = true;
            this.radioButtonTail.Text = "Am Ende der Schleife";
            this.radioButtonTail.UseVisualStyleBackColor = true;
            this.radioButtonTail.CheckedChanged += new System.EventHandler(this.radioButtonTail_CheckedChanged);
            // 
            // radioButtonHead
            // 
            this.radioButtonHead.AutoSize = true;
            this.radioButtonHead.Location = new System.Drawing.Point(23, 19);
            this.radioButtonHead.Name = "radioButtonHead";
            this.radioButtonHead.Size = new System.Drawing.Size(136, 17);
            this.radioButtonHead.TabIndex = 0;
            this.radioButtonHead.TabStop = true;
            this.radioButtonHead.Text = "Am Anfang der Schleife";
            this.radioButtonHead.UseVisualStyleBackColor = true;
            this.radioButtonHead.CheckedChanged += new System.EventHandler(this.radioButtonHead_CheckedChanged);
            // 
            // nudNumberOfLoops
            // 
            this.nudNumberOfLoops.Location = new System.Drawing.Point(162, 46);
            this.nudNumberOfLoops.Maximum = new decimal(new int[] {
            -1,
            0,
            0,
            0});
            this.nudNumberOfLoops.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudNumberOfLoops.Name = "nudNumberOfLoops";
            this.nudNumberOfLoops.Size = new System.Drawing.Size(159, 20);
            this.nudNumberOfLoops.TabIndex = 1;
            this.nudNumberOfLoops.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.radioButtonCondition);
            this.groupBox2.Controls.Add(this.radioButtonInfinit);
            this.groupBox2.Controls.Add(this.radioButtonNumberOfLoop);
            this.groupBox2.Controls.Add(this.nudNumberOfLoops);
            this.groupBox2.Location = new System.Drawing.Point(28, 135);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(369, 113);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Modus";
            // 
            // radioButtonCondition
            // 
            this.radioButtonCondition.AutoSize = true;
            this.radioButtonCondition.Location = new System.Drawing.Point(30, 81);
            this.radioButtonCondition.Name = "radioButtonCondition";
            this.radioButtonCondition.Size = new System.Drawing.Size(115, 17);
            this.radioButtonCondition.TabIndex = 4;
            this.radioButtonCondition.TabStop = true;
            this.radioButtonCondition.Text = "Abbruchbedingung";
            this.radioButtonCondition.UseVisualStyleBackColor = true;
            this.radioButtonCondition.CheckedChanged += new System.EventHandler(this.radioButtonCondition_CheckedChanged);
            // 
            // radioButtonInfinit
            // 
            this.radioButtonInfinit.AutoSize = true;
            this.radioButtonInfinit.Location = new System.Drawing.Point(30, 19);
            this.radioButtonInfinit.Name = "radioButtonInfinit";
            this.radioButtonInfinit.Size = new System.Drawing.Size(73, 17);
            this.radioButtonInfinit.TabIndex = 3;
            this.radioButtonInfinit.TabStop = true;
            this.radioButtonInfinit.Text = "Unendlich";
            this.radioButtonInfinit.UseVisualStyleBackColor = true;
            this.radioButtonInfinit.CheckedChanged += new System.EventHandler(this.radioButtonInfinit_CheckedChanged);
            // 
            // radioButtonNumberOfLoop
            // 
            this.radioButtonNumberOfLoop.AutoSize = true;
            this.radioButtonNumberOfLoop.Location = new System.Drawing.Point(30, 49);
            this.radioButtonNumberOfLoop.Name = "radioButtonNumberOfLoop";
            this.radioButtonNumberOfLoop.Size = new System.Drawing.Size(112, 17);
            this.radioButtonNumberOfLoop.TabIndex = 2;
            this.radioButtonNumberOfLoop.TabStop = true;
            this.radioButtonNumberOfLoop.Text = "Anzahl Durchläufe";
            this.radioButtonNumberOfLoop.UseVisualStyleBackColor = true;
            this.radioButtonNumberOfLoop.CheckedChanged += new System.EventHandler(this.radioButtonNumberOfLoop_CheckedChanged);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.decisionControl1);
            this.groupBox3.Location = new System.Drawing.Point(28, 261);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(369, 144);
            this.groupBox3.TabIndex = 3;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Abbruchbedingung";
            // 
            // decisionControl1
            // 
            this.decisionControl1.AllowedOperand1Types = DiagramLib.enDialogChooseEditVarViews.ALL;
            this.decisionControl1.AllowedOperand2Types = DiagramLib.enDialogChooseEditVarViews.ALL;
            this.decisionControl1.DecExpression = null;
            this.decisionControl1.Location = new System.Drawing.Point(39, 19);
            this.decisionControl1.Name = "decisionControl1";
            this.decisionControl1.Size = new System.Drawing.Size(295, 119);
            this.decisionControl1.TabIndex = 2;
            // 
            // button1
            // 
            this.button1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button1.Location = new System.Drawing.Point(89, 527);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 4;
            this.button1.Text = "Abbrechen";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // button2
            // 
            this.button2.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button2.Location = new System.Drawing.Point(231, 526);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 5;
            this.button2.Text = "OK";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(28, 9);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(140, 13);
            this.label3.TabIndex = 13;
            this.label3.Text = "Kommentar Schleifenanfang";
            // 
            // tbCommentStart
            // 
            this.tbCommentStart.Location = new System.Drawing.Point(28, 28);
            this.tbCommentStart.Name = "tbCommentStart";
            this.tbCommentStart.Size = new System.Drawing.Size(299, 20);
            this.tbCommentStart.TabIndex = 12;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(28, 66);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(131, 13);
            this.label1.TabIndex = 15;
            this.label1.Text = "Kommentar Schleifenende";
            // 
            // tbCommentEnd
            // 
            this.tbCommentEnd.Location = new System.Drawing.Point(28, 85);
            this.tbCommentEnd.Name = "tbCommentEnd";
            this.tbCommentEnd.Size = new System.Drawing.Size(299, 20);
            this.tbCommentEnd.TabIndex = 14;
            // 
            // DialogLoopProperties
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(430, 563);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbCommentEnd);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.tbCommentStart);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = "DialogLoopProperties";
            this.ShowIcon = false;
            this.Text = "Schleifen - Parameter";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudNumberOfLoops)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private GroupBox groupBox1;
        private RadioButton radioButtonTail;
        private RadioButton radioButtonHead;
        private NumericUpDown nudNumberOfLoops;
        private GroupBox groupBox2;
        private GroupBox groupBox3;
        private RadioButton radioButtonCondition;
        private RadioButton radioButtonInfinit;
        private RadioButton radioButtonNumberOfLoop;
        private Button button1;
        private Button button2;
        private DecisionControl decisionControl1;
        private Label label3;
        private TextBox tbCommentStart;
        private Label label1;
        private TextBox tbCommentEnd;
    }
}
