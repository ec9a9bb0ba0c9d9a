using System.Collections.Generic;

namespace DiagramLib.Dialoge
{
    /// <summary>
    /// Verzweigung: Ausdruck, Steuergerät und Kommentar
    /// </summary>
    public partial class DialogDecisionProperties : DialogElementPropertiesBase
    {
        public DialogDecisionProperties(GraphDesignerTabPage page)
        {
            InitializeComponent();
            decisionControl1.labelHeadline.Text = "Verzweigung, wenn";
            // Wie bei der Schleife: nur der linke Operand darf ein Timer sein, nur der rechte
            // eine Konstante.
            decisionControl1.AllowedOperand1Types = enDialogChooseEditVarViews.VARS | enDialogChooseEditVarViews.INPUTS | enDialogChooseEditVarViews.TIMERS | enDialogChooseEditVarViews.STATES;
            decisionControl1.AllowedOperand2Types = enDialogChooseEditVarViews.VARS | enDialogChooseEditVarViews.INPUTS | enDialogChooseEditVarViews.CONSTANTS | enDialogChooseEditVarViews.STATES;
            decisionControl1.GraphicPage = page;
        }

        /// <summary>
        /// The decision control edits its expression in place, so it gets a copy: the element's
        /// own expression stays untouched until the caller takes the result on OK.
        /// </summary>
        public DecisionExpression Expression
        {
            get { return decisionControl1.DecExpression; }
            set { decisionControl1.DecExpression = value != null ? (DecisionExpression)value.Clone() : null; }
        }

        public string Comment
        {
            get { return tbComment.Text; }
            set { tbComment.Text = value; }
        }

        public List<SmartStepDeviceInfo> Devices
        {
            get { return decisionControl1.Devices; }
            set { decisionControl1.Devices = value; }
        }

        /// <summary>
        /// The operand picker may change it; the caller reads it back on OK.
        /// </summary>
        public virtual SmartStepDeviceInfo SelectedDevice
        {
            get { return decisionControl1.SelectedDevice; }
            set { decisionControl1.SelectedDevice = value; }
        }
    }
}
