/*
 * Edits the properties of an LCD text-output element: a comment, the text to print, and an
 * optional cursor position to set first. Callers fill the properties before showing the dialog and
 * read them back afterwards. The checkbox handler keeps the position group enabled only while the
 * checkbox is checked.
 */
using System;
using System.Windows.Forms;

namespace DiagramLib.Dialoge
{
    /// <summary>
    /// LCD-Textausgabe: fester Text, wahlweise nach Setzen des Cursors
    /// </summary>
    public partial class DialogLcdStrOut : DialogElementPropertiesBase
    {
        public DialogLcdStrOut(GraphDesignerTabPage page)
        {
            InitializeComponent();
            // The checkbox starts unchecked, so no CheckedChanged event fires at startup to
            // disable the group; without this line, the position fields would stay editable.
            groupBoxPosition.Enabled = false;
        }

        public string Comment
        {
            get { return tbComment.Text; }
            set { tbComment.Text = value; }
        }

        public string OutText
        {
            get { return tbText.Text; }
            set { tbText.Text = value; }
        }

        public bool EnablePosition
        {
            get { return checkBoxEnablePosition.Checked; }
            set { checkBoxEnablePosition.Checked = value; }
        }

        public int PositionX
        {
            get { return (int)nudPositionX.Value; }
            // Values outside 0 to 255 throw ArgumentOutOfRangeException, because the designer sets
            // Maximum to 255.
            set { nudPositionX.Value = value; }
        }

        public int PositionY
        {
            get { return (int)nudPositionY.Value; }
            set { nudPositionY.Value = value; }
        }

        #region Event Handler

        private void checkBoxEnablePosition_CheckedChanged(object sender, EventArgs e)
        {
            groupBoxPosition.Enabled = checkBoxEnablePosition.Checked;
        }

        #endregion
    }
}
