using System.Windows.Forms;
using DiagramLib.Dialoge;

// GraphicDesigner.cs names this dialog without a using for DiagramLib.Dialoge, so it lives in
// the DiagramLib namespace.
namespace DiagramLib
{
    /// <summary>
    /// Neuer Name für eine Seite des Designers. Der Aufrufer setzt und liest textBox1.
    /// </summary>
    public partial class DialogRename : DialogElementPropertiesBase
    {
        public DialogRename()
        {
            InitializeComponent();
        }
    }
}
