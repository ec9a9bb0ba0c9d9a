/*
 * Edits the settings of a loop element in a modal form. The LoopMode and LoopTestPosition setters
 * check a radio button, and that button's CheckedChanged handler enables or disables the matching
 * inputs and writes the field back. The caller sets the properties before showing the form and
 * reads them after it closes. The condition is built in the embedded decision control, which
 * reports changes through OnExpressionChanged into Expression; device choices are passed straight
 * through to that control.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;


namespace DiagramLib.Dialoge
{
    public partial class DialogLoopProperties : DialogElementPropertiesBase
    {
        /// <summary>
        /// Kept in step with the radio buttons by the CheckedChanged handlers, so it holds whatever
        /// the user picked last.
        /// </summary>
        private enLoopMode _loopMode;
        private enLoopTestPosition _loopTestPosition;
        private DecisionExpression _expression;
        private List<SmartStepDeviceInfo> _devices;

        public DialogLoopProperties(GraphDesignerTabPage page)
        {
            InitializeComponent();
            // Subscribed before any property is set, so an expression the control raises later
            // always reaches Expression.
            decisionControl1.OnExpressionChanged += new Action<DecisionExpression>(decisionControl1_OnExpressionChanged);
            decisionControl1.labelHeadline.Text = "Schleife wird abgebrochen, wenn";
            // Narrows the designer's ALL: the left operand may also be a timer, and the right
            // operand may also be a constant.
            decisionControl1.AllowedOperand1Types = enDialogChooseEditVarViews.VARS | enDialogChooseEditVarViews.INPUTS | enDialogChooseEditVarViews.TIMERS | enDialogChooseEditVarViews.STATES;
            decisionControl1.AllowedOperand2Types = enDialogChooseEditVarViews.VARS | enDialogChooseEditVarViews.INPUTS | enDialogChooseEditVarViews.CONSTANTS | enDialogChooseEditVarViews.STATES;
            decisionControl1.GraphicPage = page;
        }

        public string CommentStart
        {
            get { return tbCommentStart.Text; }
            set { tbCommentStart.Text = value; }
        }

        public string CommentEnd
        {
            get { return tbCommentEnd.Text; }
            set { tbCommentEnd.Text = value; }
        }

        public enLoopMode LoopMode
        {
            get
            {
                return _loopMode;
            }
            set
            {
                _loopMode = value;
                // A value with no matching case leaves the radio buttons as they are. If the
                // matching button is already checked, no CheckedChanged fires, so the enabled
                // state of the inputs is not refreshed.
                switch (_loopMode)
                {
                    case enLoopMode.INFINITE:
                        radioButtonInfinit.Checked = true;
                        break;
                    case enLoopMode.CONDITION:
                        radioButtonCondition.Checked = true;
                        break;
                    case enLoopMode.NUMBER_LOOPS:
                        radioButtonNumberOfLoop.Checked = true;
                        break;
                }
            }
        }

        public enLoopTestPosition LoopTestPosition
        {
            get
            {
                return _loopTestPosition;
            }
            set
            {
                _loopTestPosition = value;
                switch (_loopTestPosition)
                {
                    case enLoopTestPosition.HEAD:
                        radioButtonHead.Checked = true;
                        break;
                    case enLoopTestPosition.TAIL:
                        radioButtonTail.Checked = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Setting a value outside the numeric control's Minimum and Maximum makes NumericUpDown
        /// throw ArgumentOutOfRangeException. The getter's cast relies on the control holding whole
        /// numbers.
        /// </summary>
        public uint NumberOfLoops
        {
            get
            {
                return (uint)nudNumberOfLoops.Value;
            }
            set
            {
                nudNumberOfLoops.Value = value;
            }
        }

        public DecisionExpression Expression
        {
            get
            {
                return _expression;
            }
            set
            {
                // Also pushes the value to the decision control. When the control itself raised
                // the change, it gets its own expression back.
                _expression = value;
                decisionControl1.DecExpression = value;
            }
        }

        public SmartStepDeviceInfo SelectedDevice
        {
            get
            {
                return decisionControl1.SelectedDevice;
            }
            set
            {
                decisionControl1.SelectedDevice = value;
            }
        }

        public List<SmartStepDeviceInfo> Devices
        {
            get
            {
                return _devices;
            }
            set
            {
                _devices = value;
                decisionControl1.Devices = value;
            }
        }

        #region Event Handler
        /// <summary>
        /// Runs on every CheckedChanged, both on checking and on unchecking. Infinite mode needs no
        /// condition, position or count, so all three inputs are disabled.
        /// </summary>
        private void radioButtonInfinit_CheckedChanged(object sender, EventArgs e)
        {
            groupBox1.Enabled = false;
            groupBox3.Enabled = false;
            nudNumberOfLoops.Enabled = false;
            _loopMode = enLoopMode.INFINITE;
        }

        private void radioButtonNumberOfLoop_CheckedChanged(object sender, EventArgs e)
        {
            groupBox1.Enabled = false;
            groupBox3.Enabled = false;
            nudNumberOfLoops.Enabled = true;
            _loopMode = enLoopMode.NUMBER_LOOPS;
        }

        /// <summary>
        /// Only condition mode uses the test position and the expression, so it is the only mode
        /// that enables groupBox1 and groupBox3.
        /// </summary>
        private void radioButtonCondition_CheckedChanged(object sender, EventArgs e)
        {
            groupBox1.Enabled = true;
            groupBox3.Enabled = true;
            nudNumberOfLoops.Enabled = false;
            _loopMode = enLoopMode.CONDITION;
        }

        private void radioButtonHead_CheckedChanged(object sender, EventArgs e)
        {
            _loopTestPosition = enLoopTestPosition.HEAD;
        }

        private void radioButtonTail_CheckedChanged(object sender, EventArgs e)
        {
            _loopTestPosition = enLoopTestPosition.TAIL;
        }

        private void decisionControl1_OnExpressionChanged(DecisionExpression expression)
        {
            Expression = expression;
        }

        #endregion

        #region Event Handling

        /// <summary>
        /// Closing with OK comes from the button's DialogResult, not from this handler.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {

        }
        #endregion
    }
}
