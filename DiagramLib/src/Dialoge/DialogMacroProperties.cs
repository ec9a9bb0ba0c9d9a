using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DiagramLib.Dialoge
{
    /// <summary>
    /// Auswahl der Seite, die ein Unterprogrammaufruf aufruft, und dessen Kommentar
    /// </summary>
    public partial class DialogMacroProperties : DialogElementPropertiesBase
    {
        private DeMacro _macro;
        private List<GraphDesignerTabPage> _macros;

        public DialogMacroProperties(DeMacro macro)
        {
            InitializeComponent();
            _macro = macro;
        }

        /// <summary>
        /// Die wählbaren Seiten. Vorgewählt wird die Seite, die das Element schon aufruft, sonst
        /// die erste.
        /// </summary>
        public List<GraphDesignerTabPage> Macros
        {
            get { return _macros; }
            set
            {
                _macros = value;
                listBoxMacros.Items.Clear();
                foreach (GraphDesignerTabPage tp in _macros)
                {
                    listBoxMacros.Items.Add(tp);
                    if (tp.Text == _macro.MacroName)
                        listBoxMacros.SelectedItem = tp;
                }
                if (listBoxMacros.SelectedIndex < 0 && listBoxMacros.Items.Count > 0)
                    listBoxMacros.SelectedIndex = 0;
                button2.Enabled = listBoxMacros.SelectedIndex >= 0;
            }
        }

        public string Comment
        {
            get { return tbComment.Text; }
            set { tbComment.Text = value; }
        }

        public GraphDesignerTabPage GetSelectedTabPage()
        {
            return listBoxMacros.SelectedItem as GraphDesignerTabPage;
        }

        #region Event Handler

        private void listBoxMacros_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ohne gewählte Seite gibt es keinen Namen, den der Aufrufer übernehmen könnte.
            button2.Enabled = listBoxMacros.SelectedIndex >= 0;
        }

        #endregion
    }
}
