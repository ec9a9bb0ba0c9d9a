/*
 * Shared window setup for the element property dialogs: each derived dialog gets a fixed border
 * without maximize or minimize buttons, opens centred over its parent and has no taskbar entry.
 */
using System.Windows.Forms;

namespace DiagramLib.Dialoge
{
    /// <summary>
    /// Gemeinsame Basis der Eigenschaftsdialoge der Ablaufelemente
    /// </summary>
    public class DialogElementPropertiesBase : Form
    {
        public DialogElementPropertiesBase()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
        }
    }
}
