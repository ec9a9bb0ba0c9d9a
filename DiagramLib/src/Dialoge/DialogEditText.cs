/*
 * Dialog with one text box: the caller loads a text with SetText, shows the form, then reads the
 * edited text back with GetText.
 */
using System.Windows.Forms;

namespace DiagramLib.Dialoge
{
    /// <summary>
    /// Text eines Textfeldes bearbeiten
    /// </summary>
    public partial class DialogEditText : DialogElementPropertiesBase
    {
        public DialogEditText()
        {
            InitializeComponent();
        }

        public void SetText(string text)
        {
            textBox1.Text = text;
        }

        public string GetText()
        {
            return textBox1.Text;
        }
    }
}
