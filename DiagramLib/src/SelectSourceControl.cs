/*
 * Shows and edits one decision operand. A constant is edited inline in a numeric spinner; any
 * other operand is shown read-only in a text box beside its type icon and is picked through a
 * dialog opened by the "..." button. The dialog receives the allowed views, graphic page, device
 * list, selected device and current operand, and on OK it hands back the device and the chosen
 * operand, which raises OnSourceObjectChanged. Assigning SourceObject switches which of the
 * spinner and text box is visible. Pressing Return in the spinner raises OnShouldCloseWithOk so a
 * hosting dialog can close.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using DiagramLib.Dialoge;

namespace DiagramLib
{
    public partial class SelectSourceControl : UserControl
    {
        public event Action<DecisionOperandBase> OnSourceObjectChanged;
        public event Action OnShouldCloseWithOk;
            
        private GraphDesignerTabPage _graphicPage;
        private List<SmartStepDeviceInfo> _devices;
        private SmartStepDeviceInfo _selectedDevice;
        private enDialogChooseEditVarViews _views = enDialogChooseEditVarViews.ALL;
        /// <summary>
        /// Default operand until a caller assigns SourceObject; because the setter ignores null,
        /// the getter never returns null.
        /// </summary>
        private DecisionOperandBase _sourceObject = new ConstantOperand();

        public SelectSourceControl()
        {
            InitializeComponent();            
        }

        public enDialogChooseEditVarViews AllowedViews
        {
            get { return _views; }
            set { _views = value; }                
        }

        public DecisionOperandBase SourceObject
        {
            get { return _sourceObject; }

            set
            {
                // A null assignment is ignored and leaves the previous operand and display
                // unchanged.
                if (value != null)
                {
                    _sourceObject = value;

                    if (_sourceObject is ConstantOperand)
                    {
                        textBoxOperand2.Visible = false;
                        nudConstant.Visible = true;

                        // When the new value differs from the spinner's current one, this raises
                        // nudConstant_ValueChanged, which writes the same number back into this
                        // ConstantOperand and the text box.
                        nudConstant.Value = (_sourceObject as ConstantOperand).Value;
                        textBoxOperand2.Text = _sourceObject.SymbolName;
                    }
                    else
                    {
                        textBoxOperand2.Visible = true;
                        nudConstant.Visible = false;
                        
                        textBoxOperand2.Text = _sourceObject.SymbolName;
                    }

                    // The icon is updated for every accepted operand, constant or not.
                    picBoxTypeSymbolOp2.Image = _sourceObject.TypeImage;                    
                }
            }
        }

        public GraphDesignerTabPage GraphicPage
        {
            get { return _graphicPage; }
            set { _graphicPage = value; }     
        }

        public List<SmartStepDeviceInfo> Devices
        {
            get { return _devices; }
            set { _devices = value; }
        }

        public SmartStepDeviceInfo SelectedDevice
        {
            get { return _selectedDevice; }
            set { _selectedDevice = value; }
        }

        #region Event Handler

        private void button1_Click(object sender, EventArgs e)
        {       
            // The dialog starts from this control's current state; its device and operand are
            // copied back only when it closes with OK.
            DialogChooseAndEditVar dialog = new DialogChooseAndEditVar(AllowedViews, GraphicPage);
            dialog.Devices = Devices;
            dialog.SelectedDevice = SelectedDevice;
            dialog.Source = SourceObject;
            
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // The device is taken over even when the dialog returns no valid operand.
                SelectedDevice = dialog.SelectedDevice;
                
                DecisionOperandBase chosenOperand = dialog.GetSourceObject();
                if (chosenOperand != null)
                {
                    picBoxTypeSymbolOp2.Image = chosenOperand.TypeImage;
                    textBoxOperand2.Text = chosenOperand.SymbolName;

                    // Going through the property also switches spinner and text box visibility,
                    // repeating the icon and text update just above.
                    SourceObject = chosenOperand;

                    // Raised only for a non-null chosen operand; Cancel or an invalid operand
                    // raises nothing.
                    if (OnSourceObjectChanged != null)
                        OnSourceObjectChanged(SourceObject);
                }
                else
                {
                    MessageBox.Show("Der Operand ist ungültig");
                }
            }
            dialog.Dispose();
        }

        private void nudConstant_ValueChanged(object sender, EventArgs e)
        {
            textBoxOperand2.Text = nudConstant.Value.ToString();
            // Only a constant operand follows the spinner; for other operands the spinner change
            // reaches the text box alone.
            if (_sourceObject is ConstantOperand)
            {
               (SourceObject as ConstantOperand).Value = (uint)nudConstant.Value;
            }
        }

        private void nudConstant_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        private void nudConstant_KeyDown(object sender, KeyEventArgs e)
        {
            // Marking Return as handled stops the spinner's own handling of the key before the
            // close request is raised.
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                if (OnShouldCloseWithOk != null)
                    OnShouldCloseWithOk();
            }
        }

        #endregion
    }
}
