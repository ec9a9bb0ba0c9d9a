/*
 * Lists autocomplete commands and shows help for the chosen one. Setting Items fills the list view
 * with one row per item and stores the item in the row's Tag, and the selection handler reads that
 * Tag back to build the help text.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FastColoredTextBoxNS;


namespace DiagramLib.Dialoge
{
    /// <summary>
    /// Befehlsübersicht des Quelltexteditors: listet jeden Befehl der Autovervollständigung mit
    /// seinem Hilfetext.
    /// </summary>
    public partial class DialogShowHelp : Form
    {
        private List<AutocompleteItem> _items;

        public DialogShowHelp()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Die Befehle, die der Dialog zeigt; die erste Zeile wird gleich ausgewählt.
        /// </summary>
        public List<AutocompleteItem> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                // Clearing first makes a new assignment replace the rows instead of adding to
                // them.
                listViewCommands.Items.Clear();
                foreach (AutocompleteItem item in _items)
                {
                    ListViewItem lvi = new ListViewItem(item.Text);
                    lvi.SubItems.Add(item.ToolTipTitle);
                    lvi.Tag = item;
                    listViewCommands.Items.Add(lvi);
                }
                // Selecting the first row lets the selection handler fill the help box; an empty
                // list selects nothing.
                if (listViewCommands.Items.Count > 0)
                    listViewCommands.Items[0].Selected = true;
            }
        }

        #region Event Handling

        private void listViewCommands_SelectedIndexChanged(object sender, EventArgs e)
        {
            // MultiSelect is off, so at most one row is selected. When the selection is cleared,
            // the help box is emptied.
            if (listViewCommands.SelectedItems.Count > 0)
            {
                AutocompleteItem item = (AutocompleteItem)listViewCommands.SelectedItems[0].Tag;
                textBoxHelp.Text = item.Text + " - " + item.ToolTipTitle + "\r\n\r\n" + item.ToolTipText;
            }
            else
            {
                textBoxHelp.Text = "";
            }
        }

        #endregion
    }
}
