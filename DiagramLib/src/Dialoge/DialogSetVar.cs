namespace DiagramLib.Dialoge
{
    /// <summary>
    /// Variable oder Timer setzen: Ziel und zugewiesenes Objekt
    /// </summary>
    public partial class DialogSetVar : DialogElementPropertiesBase
    {
        public DialogSetVar(GraphDesignerTabPage page)
        {
            InitializeComponent();
            assignVarControl1.GraphicPage = page;
        }

        /// <summary>
        /// Zielvariable oder Timer; die Auswahl im Steuerelement ersetzt das Objekt, statt es zu
        /// ändern.
        /// </summary>
        public DecisionOperandBase Variable
        {
            get { return assignVarControl1.Variable; }
            set { assignVarControl1.Variable = value; }
        }

        public DecisionOperandBase SourceObject
        {
            get { return assignVarControl1.SourceObject; }
            set { assignVarControl1.SourceObject = value; }
        }

        public string Comment
        {
            get { return tbComment.Text; }
            set { tbComment.Text = value; }
        }
    }
}
