/*
 * Lets the user pick one operand on one of up to five tab pages and turns that choice into a new
 * operand object. The constructor removes the pages whose view flag is not allowed and fills the
 * lists and combo boxes. Source must be set after that, because its setter selects a page only
 * while that page is still present. GetSourceObject reads the selected page and builds the result,
 * and the OK handler calls it as a check. Variables added in the dialog are kept in _newVariables
 * and join the designer's global list only when OK succeeds. Devices and SelectedDevice both run
 * selectDevice, so they can be set in either order.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace DiagramLib.Dialoge
{
    /// <summary>
    /// Operand auswählen: eine Seite je erlaubter Sicht (Variablen, Eingänge, Konstanten, Timer,
    /// Zustände). GetSourceObject liefert nach OK einen neuen Operanden der gewählten Seite.
    /// </summary>
    public partial class DialogChooseAndEditVar : DialogElementPropertiesBase
    {
        /// <summary>
        /// Flag set of the pages to keep. isAllowed reads it only in the constructor, so changing
        /// it later has no effect.
        /// </summary>
        private enDialogChooseEditVarViews _views;
        private GraphDesignerTabPage _page;
        private DecisionOperandBase _source;
        private List<SmartStepDeviceInfo> _devices;
        /// <summary>
        /// Device given by the caller. It is matched to a combo entry by Name and returned by the
        /// getter only while the combo has no selection.
        /// </summary>
        private SmartStepDeviceInfo _selectedDevice;
        /// <summary>
        /// Variables created in this dialog; they reach the designer's list only on OK.
        /// </summary>
        private List<VariableOperand> _newVariables = new List<VariableOperand>();

        /// <summary>
        /// Anzeigenamen der Zustände in der Reihenfolge von enSystemAndDriveState
        /// </summary>
        private static readonly string[] stateNames = { "Referenzfahrt OK", "Antrieb bereit", "Zähler intern", "Zähler extern" };

        public DialogChooseAndEditVar(enDialogChooseEditVarViews views, GraphDesignerTabPage page)
        {
            InitializeComponent();
            _views = views;
            _page = page;

            // ALL ist 0 und erlaubt jede Sicht.
            if (!isAllowed(enDialogChooseEditVarViews.VARS)) tabControl1.TabPages.Remove(tabPageVars);
            if (!isAllowed(enDialogChooseEditVarViews.INPUTS)) tabControl1.TabPages.Remove(tabPageInputs);
            if (!isAllowed(enDialogChooseEditVarViews.CONSTANTS)) tabControl1.TabPages.Remove(tabPageConstants);
            if (!isAllowed(enDialogChooseEditVarViews.TIMERS)) tabControl1.TabPages.Remove(tabPageTimers);
            if (!isAllowed(enDialogChooseEditVarViews.STATES)) tabControl1.TabPages.Remove(tabPageStates);

            // The list box holds the designer's own VariableOperand objects, not copies, which is
            // why GetSourceObject clones the selected one.
            if (isAllowed(enDialogChooseEditVarViews.VARS))
            {
                foreach (VariableOperand v in _page.TheDesigner.GlobalVariableList)
                    listBoxVars.Items.Add(v);
            }
            foreach (enVariableType t in Enum.GetValues(typeof(enVariableType)))
            {
                comboBoxVarType.Items.Add(t);
                comboBoxConstType.Items.Add(t);
            }
            comboBoxVarType.SelectedItem = enVariableType.UNSIGNED_32;
            comboBoxConstType.SelectedItem = enVariableType.UNSIGNED_32;
            // Each combo's SelectedIndex is cast straight to enDigitalInput or enTimers in
            // GetSourceObject and back in Source. The item order must therefore match the enum
            // order.
            comboBoxInput.SelectedIndex = 0;
            comboBoxTimer.SelectedIndex = 0;
            // The index doubles as the state value. For example, index 1 becomes State 1 with
            // SymbolName "Antrieb bereit".
            comboBoxState.Items.AddRange(stateNames);
            comboBoxState.SelectedIndex = 0;
        }

        /// <summary>
        /// Der Operand, mit dem der Dialog startet: seine Seite wird gewählt und mit seinen Werten
        /// gefüllt. Er selbst wird nicht verändert.
        /// </summary>
        public DecisionOperandBase Source
        {
            get { return _source; }
            set
            {
                _source = value;
                // A branch runs only if both the operand type and its page are present. Otherwise
                // nothing is selected or filled, but _source is still stored.
                if (_source is VariableOperand && tabControl1.TabPages.Contains(tabPageVars))
                {
                    tabControl1.SelectedTab = tabPageVars;
                    // Variables are matched by SymbolName. If none matches, the list selection is
                    // left as it was. If several match, the last one wins.
                    foreach (VariableOperand v in listBoxVars.Items)
                    {
                        if (v.SymbolName == _source.SymbolName)
                            listBoxVars.SelectedItem = v;
                    }
                }
                else if (_source is DigitalInputOperand && tabControl1.TabPages.Contains(tabPageInputs))
                {
                    DigitalInputOperand input = (DigitalInputOperand)_source;
                    tabControl1.SelectedTab = tabPageInputs;
                    comboBoxInput.SelectedIndex = (int)input.Input;
                    checkBoxInputInvert.Checked = input.Invert;
                    checkBoxDebounce.Checked = input.Debounce;
                }
                else if (_source is ConstantOperand && tabControl1.TabPages.Contains(tabPageConstants))
                {
                    ConstantOperand constant = (ConstantOperand)_source;
                    tabControl1.SelectedTab = tabPageConstants;
                    // NumericUpDown throws if the value lies outside its Minimum..Maximum range.
                    nudConstant.Value = constant.Value;
                    comboBoxConstType.SelectedItem = constant.ConstType;
                }
                else if (_source is TimerOperand && tabControl1.TabPages.Contains(tabPageTimers))
                {
                    tabControl1.SelectedTab = tabPageTimers;
                    comboBoxTimer.SelectedIndex = (int)((TimerOperand)_source).Timer;
                }
                else if (_source is StateOperand && tabControl1.TabPages.Contains(tabPageStates))
                {
                    StateOperand state = (StateOperand)_source;
                    tabControl1.SelectedTab = tabPageStates;
                    comboBoxState.SelectedIndex = (int)state.State;
                    checkBoxStateInvert.Checked = state.Invert;
                }
            }
        }

        public List<SmartStepDeviceInfo> Devices
        {
            get { return _devices; }
            set
            {
                _devices = value;
                // A null list leaves the combo empty, and selectDevice then has nothing to choose
                // from.
                comboBoxDevice.Items.Clear();
                if (_devices != null)
                {
                    foreach (SmartStepDeviceInfo d in _devices)
                        comboBoxDevice.Items.Add(d);
                }
                selectDevice();
            }
        }

        /// <summary>
        /// Das Steuergerät, dessen Zustand abgefragt wird. Ohne Geräteliste bleibt es, wie es
        /// gesetzt wurde.
        /// </summary>
        public SmartStepDeviceInfo SelectedDevice
        {
            get
            {
                // Once a list is loaded, the user's combo choice takes precedence over the device
                // the caller set.
                if (comboBoxDevice.SelectedItem != null)
                    return (SmartStepDeviceInfo)comboBoxDevice.SelectedItem;
                return _selectedDevice;
            }
            set
            {
                _selectedDevice = value;
                selectDevice();
            }
        }

        /// <summary>
        /// Builds a new operand from the selected page. Returns null when the variables page has
        /// no variable selected.
        /// </summary>
        public DecisionOperandBase GetSourceObject()
        {
            // Every branch except the variables one creates a fresh operand, so the Source operand
            // is never changed. Null comes back only from an empty variable selection or when no
            // known page is selected.
            TabPage tp = tabControl1.SelectedTab;
            if (tp == tabPageVars)
            {
                VariableOperand v = listBoxVars.SelectedItem as VariableOperand;
                if (v == null)
                    return null;
                return (VariableOperand)v.Clone();
            }
            if (tp == tabPageInputs)
            {
                DigitalInputOperand input = new DigitalInputOperand();
                input.Input = (enDigitalInput)comboBoxInput.SelectedIndex;
                input.Invert = checkBoxInputInvert.Checked;
                input.Debounce = checkBoxDebounce.Checked;
                // Combo index 0 gives "In1".
                input.SymbolName = "In" + (comboBoxInput.SelectedIndex + 1);
                return input;
            }
            if (tp == tabPageConstants)
            {
                ConstantOperand constant = new ConstantOperand();
                constant.ConstType = (enVariableType)comboBoxConstType.SelectedItem;
                // The explicit decimal-to-uint conversion drops any fraction, so 3.7 becomes 3.
                constant.Value = (uint)nudConstant.Value;
                return constant;
            }
            if (tp == tabPageTimers)
            {
                // TimerOperand rebuilds Timer from this name on load.
                TimerOperand timer = new TimerOperand();
                timer.Timer = (enTimers)comboBoxTimer.SelectedIndex;
                timer.SymbolName = timer.Timer.ToString();
                return timer;
            }
            if (tp == tabPageStates)
            {
                StateOperand state = new StateOperand();
                state.State = (enSystemAndDriveState)comboBoxState.SelectedIndex;
                state.Invert = checkBoxStateInvert.Checked;
                state.SymbolName = stateNames[comboBoxState.SelectedIndex];
                return state;
            }
            return null;
        }

        #region private methods

        private bool isAllowed(enDialogChooseEditVarViews view)
        {
            // ALL is tested by equality before the flag test. For example, with _views = VARS |
            // TIMERS, INPUTS gives (_views & INPUTS) == 0 and is refused, while TIMERS is
            // accepted.
            return _views == enDialogChooseEditVarViews.ALL || (_views & view) != 0;
        }

        private void selectDevice()
        {
            // The selection is cleared first so that a stale choice from an earlier list cannot
            // survive. Afterwards a non-empty list always has a selection, because the first item
            // is used when no Name matches. An empty list stays at -1.
            comboBoxDevice.SelectedIndex = -1;
            foreach (SmartStepDeviceInfo d in comboBoxDevice.Items)
            {
                if (_selectedDevice != null && d.Name == _selectedDevice.Name)
                    comboBoxDevice.SelectedItem = d;
            }
            if (comboBoxDevice.SelectedIndex < 0 && comboBoxDevice.Items.Count > 0)
                comboBoxDevice.SelectedIndex = 0;
        }

        #endregion

        #region Event Handler

        private void buttonAddVar_Click(object sender, EventArgs e)
        {
            // Surrounding spaces are trimmed before the pattern check, so " x1 " is accepted as
            // "x1".
            string name = textBoxVarName.Text.Trim();
            // Der Name wird im Assembler als Symbol definiert.
            if (!Regex.IsMatch(name, "^[A-Za-z_][A-Za-z0-9_]*$"))
            {
                MessageBox.Show("Ungültiger Name. Erlaubt sind Buchstaben, Ziffern und '_', am Anfang keine Ziffer.", "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The duplicate check covers every listed variable: the global ones, if the page shows
            // them, and those added in this dialog. The comparison is case-sensitive.
            foreach (VariableOperand v in listBoxVars.Items)
            {
                if (v.SymbolName == name)
                {
                    MessageBox.Show("Name " + name + " schon vorhanden.", "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            VariableOperand newVar = new VariableOperand();
            newVar.SymbolName = name;
            newVar.VarType = (enVariableType)comboBoxVarType.SelectedItem;
            // The new variable is held only in the dialog for now. Cancel discards it along with
            // the rest of _newVariables.
            _newVariables.Add(newVar);
            listBoxVars.Items.Add(newVar);
            listBoxVars.SelectedItem = newVar;
            textBoxVarName.Text = "";
        }

        /// <summary>
        /// GetSourceObject is called here only as a test, and the caller must call it again to get
        /// its operand. Setting DialogResult to None cancels the close that the button would
        /// otherwise trigger.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            if (GetSourceObject() == null)
            {
                MessageBox.Show("Bitte eine Variable wählen oder anlegen.", "Hinweis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // Der Dialog bleibt offen.
                DialogResult = DialogResult.None;
                return;
            }
            // Every variable added in this dialog is appended here, including ones the user added
            // but did not finally select.
            _page.TheDesigner.GlobalVariableList.AddRange(_newVariables);
        }

        #endregion
    }
}
