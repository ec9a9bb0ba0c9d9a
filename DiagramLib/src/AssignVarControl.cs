/*
 * Provides a two-part editor for an assignment: a target that must be a variable or timer operand,
 * and a source operand of any kind. Each "..." button opens DialogChooseAndEditVar with
 * GraphicPage, stores the operand returned on OK, shows its symbol name and type image in a
 * read-only text box and icon, and then raises the matching change event. Setting Variable or
 * SourceObject from code only refreshes the display and raises no event. Assign GraphicPage before
 * the buttons are used, because it is handed to every dialog.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DiagramLib.Dialoge;

namespace DiagramLib
{
    public class AssignVarControl : UserControl
    {
        #region control vars

        /// <summary>
        /// Target and source operands. The button handlers keep the target limited to
        /// VariableOperand or TimerOperand, but the Variable setter accepts any operand.
        /// </summary>
        DecisionOperandBase     _variable;
        DecisionOperandBase     _sourceObject;

        /// <summary>
        /// Passed to each dialog. It stays null until GraphicPage is assigned.
        /// </summary>
        GraphDesignerTabPage    _graphicPage;

        private System.Windows.Forms.PictureBox picboxVariableType;
        private System.Windows.Forms.TextBox tbVariableName;
        private System.Windows.Forms.Button btnSelectVariable;
        /// <summary>
        /// Opens the source selection; see button1_Click.
        /// </summary>
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.TextBox tbSourceObjectName;
        private System.Windows.Forms.PictureBox picboxSourceObjectType;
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
            // Assigning null clears the field but leaves the previous name and image on screen.
            // Callers that need listeners notified must raise that themselves, since no event
            // fires here.
            set 
            {
                _variable = value;
                // Textbox setzen
                if (_variable != null)
                {
                    tbVariableName.Text = _variable.SymbolName;
                    picboxVariableType.Image = _variable.TypeImage;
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
                    tbSourceObjectName.Text = _sourceObject.SymbolName;
                    picboxSourceObjectType.Image = _sourceObject.TypeImage;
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

        private void btnSelectVariable_Click(object sender, EventArgs e)
        {
            // Only the variable and timer views are offered. If no target is set yet, a new
            // VariableOperand seeds the dialog.
            DialogChooseAndEditVar dlg = new DialogChooseAndEditVar(enDialogChooseEditVarViews.VARS | enDialogChooseEditVarViews.TIMERS, GraphicPage);
            if(Variable != null)
                dlg.Source = Variable;
            else
                dlg.Source = new VariableOperand();

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                DecisionOperandBase chosenVariable = dlg.GetSourceObject();

                // Any other operand type returned by the dialog, including null, is dropped
                // without a change or an event.
                if (chosenVariable is VariableOperand || chosenVariable is TimerOperand)
                {
                    picboxVariableType.Image = chosenVariable.TypeImage;
                    tbVariableName.Text = chosenVariable.SymbolName;
                    // The field is set before the event fires, so handlers reading Variable see
                    // the new choice.
                    Variable = chosenVariable;

                    if (OnVariableChanged != null)
                        OnVariableChanged(Variable);
                }
            }
            // Runs on both OK and cancel, so the dialog is released either way.
            dlg.Dispose();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // All views are offered, and SourceObject is passed as is, even when it is still null.
            DialogChooseAndEditVar dlg = new DialogChooseAndEditVar(enDialogChooseEditVarViews.ALL, GraphicPage);
            dlg.Source = SourceObject;

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                DecisionOperandBase source = dlg.GetSourceObject();

                // A null result leaves the previous source and its display untouched.
                if (source != null)
                {
                    picboxSourceObjectType.Image = source.TypeImage;
                    tbSourceObjectName.Text = source.SymbolName;
                    SourceObject = source;

                    if (OnSourceObjectChanged != null)
                        OnSourceObjectChanged(SourceObject);
                }
            }
            dlg.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            // Only the designer container is released here. The child controls are disposed by
            // base.Dispose through the Controls collection.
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
            this.tbVariableName = new System.Windows.Forms.TextBox();
            this.btnSelectVariable = new System.Windows.Forms.Button();
            this.picboxVariableType = new System.Windows.Forms.PictureBox();
            this.button1 = new System.Windows.Forms.Button();
            this.tbSourceObjectName = new System.Windows.Forms.TextBox();
            this.picboxSourceObjectType = new System.Windows.Forms.PictureBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.picboxVariableType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picboxSourceObjectType)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbVariableName
            // 
            this.tbVariableName.Location = new System.Drawing.Point(29, 19);
            this.tbVariableName.Name = "tbVariableName";
            this.tbVariableName.ReadOnly = true;
            this.tbVariableName.Size = new System.Drawing.Size(203, 20);
            this.tbVariableName.TabIndex = 1;
            // 
            // btnSelectVariable
            // 
            this.btnSelectVariable.Location = new System.Drawing.Point(238, 16);
            this.btnSelectVariable.Name = "btnSelectVariable";
            this.btnSelectVariable.Size = new System.Drawing.Size(25, 24);
            this.btnSelectVariable.TabIndex = 2;
            this.btnSelectVariable.Text = "...";
            this.btnSelectVariable.UseVisualStyleBackColor = true;
            this.btnSelectVariable.Click += new System.EventHandler(this.btnSelectVariable_Click);
            // 
            // picboxVariableType
            // 
            this.picboxVariableType.BackColor = System.Drawing.Color.Transparent;
            this.picboxVariableType.Location = new System.Drawing.Point(7, 21);
            this.picboxVariableType.Name = "picboxVariableType";
            this.picboxVariableType.Size = new System.Drawing.Size(16, 16);
            this.picboxVariableType.TabIndex = 0;
            this.picboxVariableType.TabStop = false;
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
            // tbSourceObjectName
            // 
            this.tbSourceObjectName.Location = new System.Drawing.Point(29, 19);
            this.tbSourceObjectName.Name = "tbSourceObjectName";
            this.tbSourceObjectName.ReadOnly = true;
            this.tbSourceObjectName.Size = new System.Drawing.Size(203, 20);
            this.tbSourceObjectName.TabIndex = 6;
            // 
            // picboxSourceObjectType
            // 
            this.picboxSourceObjectType.BackColor = System.Drawing.Color.Transparent;
            this.picboxSourceObjectType.Location = new System.Drawing.Point(7, 21);
            this.picboxSourceObjectType.Name = "picboxSourceObjectType";
            this.picboxSourceObjectType.Size = new System.Drawing.Size(16, 16);
            this.picboxSourceObjectType.TabIndex = 5;
            this.picboxSourceObjectType.TabStop = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tbVariableName);
            this.groupBox1.Controls.Add(this.picboxVariableType);
            this.groupBox1.Controls.Add(this.btnSelectVariable);
            this.groupBox1.Location = new System.Drawing.Point(3, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(285, 55);
            this.groupBox1.TabIndex = 8;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Zielvariable";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.tbSourceObjectName);
            this.groupBox2.Controls.Add(this.picboxSourceObjectType);
            this.groupBox2.Controls.Add(this.button1);
            this.groupBox2.Location = new System.Drawing.Point(3, 79);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(285, 46);
            this.groupBox2.TabIndex = 9;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Zuzuweisendes Objekt";
            // 
            // AssignVarControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = "AssignVarControl";
            this.Size = new System.Drawing.Size(293, 140);
            ((System.ComponentModel.ISupportInitialize)(this.picboxVariableType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picboxSourceObjectType)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

    }
}
