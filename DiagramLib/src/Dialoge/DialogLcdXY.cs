/*
 * Edits an LCD cursor-set element: a comment plus a column and a row, each limited to 0 to 255 by
 * the designer.
 */
using System.Windows.Forms;

namespace DiagramLib.Dialoge
{
    /// <summary>
    /// LCD-Cursor setzen: Spalte (X) und Zeile (Y), als Byte an LCDXY übergeben
    /// </summary>
    public partial class DialogLcdXY : DialogElementPropertiesBase
    {
        public DialogLcdXY(GraphDesignerTabPage page)
        {
            InitializeComponent();
        }

        public string Comment
        {
            get { return tbComment.Text; }
            set { tbComment.Text = value; }
        }

        public int PositionX
        {
            get { return (int)nudPositionX.Value; }
            // Assigning a value outside 0 to 255 makes NumericUpDown throw
            // ArgumentOutOfRangeException.
            set { nudPositionX.Value = value; }
        }

        public int PositionY
        {
            get { return (int)nudPositionY.Value; }
            set { nudPositionY.Value = value; }
        }
    }
}
