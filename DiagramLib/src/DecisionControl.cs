/*
 * Edits one comparison of the form "source operator operand2". The source and the second operand
 * are each picked through a DialogChooseAndEditVar, and the operator comes from a fixed drop-down
 * list. The DecExpression setter pushes an expression into the controls; the handlers write
 * changes back into that same object, creating it when none is set. OnExpressionChanged is raised
 * only after an operand dialog ends with OK, while changes to the operator or the constant modify
 * the expression without raising it. Devices, SelectedDevice and GraphicPage must be set before
 * the operand buttons are used, because they are passed straight into each dialog.
 */
namespace DiagramLib
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    using DiagramLib.Dialoge;

    /// <summary>
    /// Control to configure a decision expression. Within a If or case expression
    /// </summary>
    public class DecisionControl : UserControl
    {
        #region Private Fields

        private DecisionExpression _expression;

        /// <summary>
        /// Passed to the dialog opened by the source button, to limit which operand kinds can be
        /// chosen.
        /// </summary>
        private enDialogChooseEditVarViews _allowedOperand1Types;

        /// <summary>
        /// Passed to the dialog opened by the second-operand button, button1.
        /// </summary>
        private enDialogChooseEditVarViews _allowedOperand2Types;

        private List<SmartStepDeviceInfo> _devices;

        /// <summary>
        /// Passed into both dialogs, but updated only when the source dialog ends with OK.
        /// </summary>
        private SmartStepDeviceInfo _selectedDevice;

        private GraphDesignerTabPage _graphicPage;

        private ComboBox cbOperator;

        /// <summary>
        /// Public, so the hosting dialog can set the heading text above the comparison.
        /// </summary>
        public Label labelHeadline;

        private Button button1;

        private TextBox textBoxOperand2;

        private PictureBox picBoxTypeSymbolOp2;

        private Button btnSelectSource;

        private TextBox tbSourceName;

        private PictureBox picboxTypeSymbol;

        /// <summary>
        /// Shares the location (23,80) with textBoxOperand2. The DecExpression setter shows exactly
        /// one of the two: this box when operand2 is a constant, the text box otherwise.
        /// </summary>
        private NumericUpDown nudConstant;

        private System.ComponentModel.IContainer components = null;

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DecisionControl"/> class.
        /// </summary>
        public DecisionControl()
        {
            this.InitializeComponent();
        }

        #endregion Public Constructors

        #region Public Events

        /// <summary>
        /// Event occur when expression is changed
        /// </summary>
        public event Action<DecisionExpression> OnExpressionChanged;

        /// <summary>
        /// Event occur when sourcedevice is changed.
        /// </summary>
        public event Action<SmartStepDeviceInfo> OnDeviceChanged;

        #endregion Public Events

        #region Public Properties

        /// <summary>
        /// Expression configured in this control
        /// </summary>
        public DecisionExpression DecExpression
        {
            get
            {
                return this._expression;
            }

            set
            {
                // With a null value, the controls keep whatever they showed before.
                this._expression = value;
                if (this._expression != null)
                {
                    if (this._expression.Source != null)
                    {
                        this.picboxTypeSymbol.Image = this._expression.Source.TypeImage;
                        this.tbSourceName.Text = this._expression.Source.SymbolName;
                    }

                    // The enum value is used directly as the list index, so the order of the six
                    // items in cbOperator must match enDecisionOperator. Setting the index also
                    // fires cbOperator_SelectedIndexChanged, which writes the same operator back.
                    this.cbOperator.SelectedIndex = (int)this._expression.Operator;

                    if (this._expression.Operand2 != null)
                    {
                        this.picBoxTypeSymbolOp2.Image = this._expression.Operand2.TypeImage;
                        if (this._expression.Operand2 is ConstantOperand)
                        {
                            this.textBoxOperand2.Visible = false;
                            this.nudConstant.Visible = true;
                            // Setting Value fires nudConstant_ValueChanged, which writes the
                            // number into the text box and back into the constant. The next line
                            // then replaces that text with the symbol name.
                            this.nudConstant.Value = (this._expression.Operand2 as ConstantOperand).Value;

                            this.textBoxOperand2.Text = this._expression.Operand2.SymbolName;
                        }
                        else
                        {
                            this.textBoxOperand2.Visible = true;
                            this.nudConstant.Visible = false;
                            this.textBoxOperand2.Text = this._expression.Operand2.SymbolName;
                        }
                    }
                }
            }
        }

        public enDialogChooseEditVarViews AllowedOperand1Types
        {
            get { return this._allowedOperand1Types; }
            set { this._allowedOperand1Types = value; }
        }

        public enDialogChooseEditVarViews AllowedOperand2Types
        {
            get { return this._allowedOperand2Types; }
            set { this._allowedOperand2Types = value; }
        }

        public List<SmartStepDeviceInfo> Devices
        {
            get { return this._devices; }
            set { this._devices = value; }
        }

        public SmartStepDeviceInfo SelectedDevice
        {
            get { return this._selectedDevice; }
            set { this._selectedDevice = value; }
        }

        public GraphDesignerTabPage GraphicPage
        {
            get { return this._graphicPage; }
            set { this._graphicPage = value; }
        }

        #endregion Public Properties

        #region Event Handling

        /// <summary>
        /// Select Source (first Operand to compare)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSelectSource_Click(object sender, EventArgs e)
        {
            DialogChooseAndEditVar dlg = new DialogChooseAndEditVar(this.AllowedOperand1Types, this.GraphicPage);
            dlg.Devices = this.Devices;
            dlg.SelectedDevice = this.SelectedDevice;

            if (this.DecExpression != null)
            {
                dlg.Source = this.DecExpression.Source;
            }
            else
            {
                // When no expression exists yet, the dialog starts from an empty variable operand.
                dlg.Source = new VariableOperand();
            }

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                DecisionOperandBase operand = dlg.GetSourceObject();
                this.picboxTypeSymbol.Image = operand.TypeImage;
                this.tbSourceName.Text = operand.SymbolName;

                // Only this dialog updates SelectedDevice; the second-operand dialog reads it but
                // never changes it.
                this.SelectedDevice = dlg.SelectedDevice;

                if (this._expression == null)
                    this._expression = new DecisionExpression();

                this._expression.Source = operand;

                if (this.OnExpressionChanged != null)
                    this.OnExpressionChanged(this._expression);
            }
            dlg.Dispose();
        }

        /// <summary>
        /// Select Operator
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbOperator_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Choosing an operator before any operand creates the expression, but
            // OnExpressionChanged is not raised for this change.
            if (this._expression == null)
                this._expression = new DecisionExpression();

            this.DecExpression.Operator = (enDecisionOperator)this.cbOperator.SelectedIndex;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            DialogChooseAndEditVar dlg = new DialogChooseAndEditVar(this.AllowedOperand2Types, this.GraphicPage);
            dlg.Devices = this.Devices;
            dlg.SelectedDevice = this.SelectedDevice;

            if (this.DecExpression != null)
            {
                dlg.Source = this.DecExpression.Operand2;
            }
            else
            {
                // When no expression exists yet, the second operand defaults to an empty constant.
                dlg.Source = new ConstantOperand();
            }

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                DecisionOperandBase operand = dlg.GetSourceObject();
                this.picBoxTypeSymbolOp2.Image = operand.TypeImage;
                this.textBoxOperand2.Text = operand.SymbolName;

                if (this._expression == null)
                    this._expression = new DecisionExpression();

                this._expression.Operand2 = operand;
                // The setter switches between text box and number box for the new operand.
                this.DecExpression = this._expression;

                if (this.OnExpressionChanged != null)
                    this.OnExpressionChanged(this._expression);
            }
            dlg.Dispose();
        }

        private void nudConstant_ValueChanged(object sender, EventArgs e)
        {
            this.textBoxOperand2.Text = this.nudConstant.Value.ToString();
            // The new value is written back only when operand2 is a constant; the text box is
            // updated in every case.
            if (this._expression != null && this._expression.Operand2 is ConstantOperand)
            {
                (this._expression.Operand2 as ConstantOperand).Value = (uint)this.nudConstant.Value;
            }
        }

        #endregion Event Handling

        #region Component Designer

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed.</param>
        protected override void Dispose(bool disposing)
        {
            // components is never assigned in InitializeComponent, so only the base disposal
            // normally does any work here.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Both operand text boxes are read-only, so operands can change only through the "..."
        /// buttons. Until DecExpression is set, the numeric box and textBoxOperand2 overlap in the
        /// same place.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelHeadline = new Label();
            this.cbOperator = new ComboBox();
            this.button1 = new Button();
            this.textBoxOperand2 = new TextBox();
            this.picBoxTypeSymbolOp2 = new PictureBox();
            this.btnSelectSource = new Button();
            this.tbSourceName = new TextBox();
            this.picboxTypeSymbol = new PictureBox();
            this.nudConstant = new NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)this.picBoxTypeSymbolOp2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.picboxTypeSymbol).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.nudConstant).BeginInit();
            this.SuspendLayout();

            // labelHeadline
            this.labelHeadline.AutoSize = true;
            this.labelHeadline.Location = new Point(20, 0);
            this.labelHeadline.Name = "labelHeadline";
            this.labelHeadline.Size = new Size(58, 13);
            this.labelHeadline.TabIndex = 3;
            this.labelHeadline.Text = "Überschrift";

            // cbOperator
            this.cbOperator.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbOperator.FlatStyle = FlatStyle.Flat;
            this.cbOperator.FormattingEnabled = true;
            this.cbOperator.Items.AddRange(new object[] { "=", "<>", "<", ">", "<=", ">=" });
            this.cbOperator.Location = new Point(100, 50);
            this.cbOperator.Name = "cbOperator";
            this.cbOperator.Size = new Size(64, 21);
            this.cbOperator.TabIndex = 4;
            this.cbOperator.SelectedIndexChanged += new EventHandler(this.cbOperator_SelectedIndexChanged);

            // button1
            this.button1.Location = new Point(232, 77);
            this.button1.Name = "button1";
            this.button1.Size = new Size(25, 24);
            this.button1.TabIndex = 7;
            this.button1.Text = "...";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);

            // textBoxOperand2
            this.textBoxOperand2.Location = new Point(23, 80);
            this.textBoxOperand2.Name = "textBoxOperand2";
            this.textBoxOperand2.ReadOnly = true;
            this.textBoxOperand2.Size = new Size(203, 20);
            this.textBoxOperand2.TabIndex = 6;

            // picBoxTypeSymbolOp2
            this.picBoxTypeSymbolOp2.BackColor = Color.Transparent;
            this.picBoxTypeSymbolOp2.Location = new Point(1, 82);
            this.picBoxTypeSymbolOp2.Name = "picBoxTypeSymbolOp2";
            this.picBoxTypeSymbolOp2.Size = new Size(16, 16);
            this.picBoxTypeSymbolOp2.TabIndex = 5;
            this.picBoxTypeSymbolOp2.TabStop = false;

            // btnSelectSource
            this.btnSelectSource.Location = new Point(232, 18);
            this.btnSelectSource.Name = "btnSelectSource";
            this.btnSelectSource.Size = new Size(25, 24);
            this.btnSelectSource.TabIndex = 2;
            this.btnSelectSource.Text = "...";
            this.btnSelectSource.UseVisualStyleBackColor = true;
            this.btnSelectSource.Click += new EventHandler(this.btnSelectSource_Click);

            // tbSourceName
            this.tbSourceName.Location = new Point(23, 21);
            this.tbSourceName.Name = "tbSourceName";
            this.tbSourceName.ReadOnly = true;
            this.tbSourceName.Size = new Size(203, 20);
            this.tbSourceName.TabIndex = 1;

            // picboxTypeSymbol
            this.picboxTypeSymbol.BackColor = Color.Transparent;
            this.picboxTypeSymbol.Location = new Point(1, 23);
            this.picboxTypeSymbol.Name = "picboxTypeSymbol";
            this.picboxTypeSymbol.Size = new Size(16, 16);
            this.picboxTypeSymbol.TabIndex = 0;
            this.picboxTypeSymbol.TabStop = false;

            // nudConstant
            this.nudConstant.Location = new Point(23, 80);
            this.nudConstant.Maximum = new decimal(new int[] { -1, 0, 0, 0 });
            this.nudConstant.Name = "nudConstant";
            this.nudConstant.Size = new Size(203, 20);
            this.nudConstant.TabIndex = 10;
            this.nudConstant.ValueChanged += new EventHandler(this.nudConstant_ValueChanged);

            // DecisionControl
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.nudConstant);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.textBoxOperand2);
            this.Controls.Add(this.picBoxTypeSymbolOp2);
            this.Controls.Add(this.cbOperator);
            this.Controls.Add(this.labelHeadline);
            this.Controls.Add(this.btnSelectSource);
            this.Controls.Add(this.tbSourceName);
            this.Controls.Add(this.picboxTypeSymbol);
            this.Name = "DecisionControl";
            this.Size = new Size(284, 115);
            ((System.ComponentModel.ISupportInitialize)this.picBoxTypeSymbolOp2).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.picboxTypeSymbol).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.nudConstant).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion Component Designer
    }
}
