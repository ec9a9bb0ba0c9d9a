/*
 * Dialog for an LCD init element: Comment and LcdTyp read and write the comment box and a numeric
 * field limited to 0..255.
 */
using System.Windows.Forms;

namespace DiagramLib.Dialoge
{
    /// <summary>
    /// LCD initialisieren: Typnummer des Displays, die LCDINIT übergeben wird
    /// </summary>
    public partial class DialogLcdInit : DialogElementPropertiesBase
    {
        public DialogLcdInit(GraphDesignerTabPage page)
        {
            InitializeComponent();
        }

        public string Comment
        {
            get { return tbComment.Text; }
            set { tbComment.Text = value; }
        }

        public int LcdTyp
        {
            get { return (int)nudLcdTyp.Value; }
            // A value outside 0..255 makes NumericUpDown throw ArgumentOutOfRangeException.
            set { nudLcdTyp.Value = value; }
        }
    }
}
