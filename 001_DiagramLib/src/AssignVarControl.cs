using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DiagramLib.Dialoge;

namespace DiagramLib
{
    /// <summary>
    /// Control with two pickers. The target must be a variable or timer operand. The object
    /// assigned to it may be any operand type. The events fire only when the user picks through a
    /// dialog, never when the properties are set in code.
    /// </summary>
    public class AssignVarControl : UserControl
    {
        #region control vars

        DecisionOperandBase     _variable;
        DecisionOperandBase     _sourceObject;

        GraphDesignerTabPage    _graphicPage;

        private System.Windows.Forms.PictureBox picboxTypeSymbol;
        private System.Windows.Forms.TextBox tbSourceName;
        private System.Windows.Forms.Button btnSelectSource;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.TextBox textBoxOperand2;
        private System.Windows.Forms.PictureBox picBoxTypeSymbolOp2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion

        #region Constructor

        public AssignVarControl()
        {
            InitializeComponent();
        }

        #endregion

        #region Events

        /// <summary>
        /// Ereignis, welches gefeuert wird, wenn die global variable geändert wird
        /// </summary>
        public event System.Action<DecisionOperandBase> OnVariableChanged;
        /// <summary>
        /// Ereignis, welches gefeuert wird, wenn das SourceObject geändert wird
        /// </summary>
        public event System.Action<DecisionOperandBase> OnSourceObjectChanged;

        #endregion


        #region public properties

        /// <summary>
        /// Die global deklarierte Variable
        /// </summary>
        public DecisionOperandBase Variable
        {
            get { return _variable; }
            // Setting the property updates the display but raises no event.
            set 
            {
                _variable = value;
                // Textbox setzen
                if (_variable != null)
                {
                    tbSourceName.Text = _variable.SymbolName;
                    picboxTypeSymbol.Image = _variable.TypeImage;
                }
            }
        }

        /// <summary>
        /// Das Quellobjekt, welches der global deklarierte Variable später zugewiesen wird
        /// </summary>
        public DecisionOperandBase SourceObject
        {
            get { return _sourceObject; }
            set 
            { 
                _sourceObject = value;
                if (_sourceObject != null)
                {
                    textBoxOperand2.Text = _sourceObject.SymbolName;
                    picBoxTypeSymbolOp2.Image = _sourceObject.TypeImage;
                }
            }
        }




        /// <summary>
        /// Die tabPage in der der Designer liegt
        /// </summary>
        public GraphDesignerTabPage GraphicPage
        {
            get { return _graphicPage; }
            set { _graphicPage = value; }
        }

        #endregion

        #region control events

        private void btnSelectSource_Click(object sender, EventArgs e)
        {
            // The dialog always gets a source: the current target, or a new VariableOperand when
            // none is set.
            DialogChooseAndEditVar dlg = new DialogChooseAndEditVar(enDialogChooseEditVarViews.VARS | enDialogChooseEditVarViews.TIMERS, GraphicPage);
            if(Variable != null)
                dlg.Source = Variable;
            else
                dlg.Source = new VariableOperand();

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                DecisionOperandBase source = dlg.GetSourceObject();

                // Any other operand type returned by the dialog is dropped without an event.
                if (source is VariableOperand || source is TimerOperand)
                {
                    picboxTypeSymbol.Image = source.TypeImage;
                    tbSourceName.Text = source.SymbolName;
                    Variable = source;

                    if (OnVariableChanged != null)
                        OnVariableChanged(Variable);
                }
            }
            dlg.Dispose();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Unlike the target picker, no default operand is supplied, so the dialog receives
            // null until something has been chosen.
            DialogChooseAndEditVar dlg = new DialogChooseAndEditVar(enDialogChooseEditVarViews.ALL, GraphicPage);
            dlg.Source = SourceObject;

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                DecisionOperandBase source = dlg.GetSourceObject();

                // A null result leaves the current source and its display unchanged.
                if (source != null)
                {
                    picBoxTypeSymbolOp2.Image = source.TypeImage;
                    textBoxOperand2.Text = source.SymbolName;
                    SourceObject = source;

                    if (OnSourceObjectChanged != null)
                        OnSourceObjectChanged(SourceObject);
                }
            }
            dlg.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tbSourceName = new System.Windows.Forms.TextBox();
            this.btnSelectSource = new System.Windows.Forms.Button();
            this.picboxTypeSymbol = new System.Windows.Forms.PictureBox();
            this.button1 = new System.Windows.Forms.Button();
            this.textBoxOperand2 = new System.Windows.Forms.TextBox();
            this.picBoxTypeSymbolOp2 = new System.Windows.Forms.PictureBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.picboxTypeSymbol)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxTypeSymbolOp2)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbSourceName
            // 
            this.tbSourceName.Location = new System.Drawing.Point(29, 19);
            this.tbSourceName.Name = "tbSourceName";
            this.tbSourceName.ReadOnly = true;
            this.tbSourceName.Size = new System.Drawing.Size(203, 20);
            this.tbSourceName.TabIndex = 1;
            // 
            // btnSelectSource
            // 
            this.btnSelectSource.Location = new System.Drawing.Point(238, 16);
            this.btnSelectSource.Name = "btnSelectSource";
            this.btnSelectSource.Size = new System.Drawing.Size(25, 24);
            this.btnSelectSource.TabIndex = 2;
            this.btnSelectSource.Text = "...";
            this.btnSelectSource.UseVisualStyleBackColor = true;
            this.btnSelectSource.Click += new System.EventHandler(this.btnSelectSource_Click);
            // 
            // picboxTypeSymbol
            // 
            this.picboxTypeSymbol.BackColor = System.Drawing.Color.Transparent;
            this.picboxTypeSymbol.Location = new System.Drawing.Point(7, 21);
            this.picboxTypeSymbol.Name = "picboxTypeSymbol";
            this.picboxTypeSymbol.Size = new System.Drawing.Size(16, 16);
            this.picboxTypeSymbol.TabIndex = 0;
            this.picboxTypeSymbol.TabStop = false;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(238, 16);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(25, 24);
            this.button1.TabIndex = 7;
            this.button1.Text = "...";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // textBoxOperand2
            // 
            this.textBoxOperand2.Location = new System.Drawing.Point(29, 19);
            this.textBoxOperand2.Name = "textBoxOperand2";
            this.textBoxOperand2.ReadOnly = true;
            this.textBoxOperand2.Size = new System.Drawing.Size(203, 20);
            this.textBoxOperand2.TabIndex = 6;
            // 
            // picBoxTypeSymbolOp2
            // 
            this.picBoxTypeSymbolOp2.BackColor = System.Drawing.Color.Transparent;
            this.picBoxTypeSymbolOp2.Location = new System.Drawing.Point(7, 21);
            this.picBoxTypeSymbolOp2.Name = "picBoxTypeSymbolOp2";
            this.picBoxTypeSymbolOp2.Size = new System.Drawing.Size(16, 16);
            this.picBoxTypeSymbolOp2.TabIndex = 5;
            this.picBoxTypeSymbolOp2.TabStop = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tbSourceName);
            this.groupBox1.Controls.Add(this.picboxTypeSymbol);
            this.groupBox1.Controls.Add(this.btnSelectSource);
            this.groupBox1.Location = new System.Drawing.Point(3, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(285, 55);
            this.groupBox1.TabIndex = 8;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Zielvariable";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.textBoxOperand2);
            this.groupBox2.Controls.Add(this.picBoxTypeSymbolOp2);
            this.groupBox2.Controls.Add(this.button1);
            this.groupBox2.Location = new System.Drawing.Point(3, 79);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(285, 46);
            this.groupBox2.TabIndex = 9;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Zuzuweisendes Objekt";
            // 
            // DecisionControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = "DecisionControl";
            this.Size = new System.Drawing.Size(293, 140);
            ((System.ComponentModel.ISupportInitialize)(this.picboxTypeSymbol)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxTypeSymbolOp2)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

    }
}
