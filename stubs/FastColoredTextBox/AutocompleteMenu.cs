// Replacement for the FastColoredTextBox library: only the members DiagramLib calls, written from its callers.
// A list below the caret that offers the items starting with the word being typed. It is a child
// of the editor control (not a ToolStripDropDown, which under Mono captures the keyboard), so the
// keys keep going to the text box.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace FastColoredTextBoxNS
{
    public class AutocompleteItem
    {
        public AutocompleteItem(string text, int imageIndex, string menuText, string toolTipTitle, string toolTipText)
        {
            Text = text;
            ImageIndex = imageIndex;
            MenuText = menuText;
            ToolTipTitle = toolTipTitle;
            ToolTipText = toolTipText;
        }

        /// <summary>
        /// The text inserted into the editor.
        /// </summary>
        public string Text { get; set; }

        public int ImageIndex { get; set; }

        /// <summary>
        /// The text shown in the list.
        /// </summary>
        public string MenuText { get; set; }

        public string ToolTipTitle { get; set; }

        public string ToolTipText { get; set; }
    }

    /// <summary>
    /// The list inside the menu; it holds all items and shows those matching the typed fragment.
    /// </summary>
    public class AutocompleteListView : ListView
    {
        private List<AutocompleteItem> allItems = new List<AutocompleteItem>();

        public AutocompleteListView()
        {
            View = View.Details;
            HeaderStyle = ColumnHeaderStyle.None;
            FullRowSelect = true;
            MultiSelect = false;
            HideSelection = false;
            Columns.Add("", 180);
            Size = new Size(200, 150);
        }

        public void SetAutocompleteItems(IEnumerable<AutocompleteItem> items)
        {
            allItems = new List<AutocompleteItem>(items);
        }

        /// <summary>
        /// Lists the items whose text starts with the fragment (case ignored); returns their count.
        /// </summary>
        internal int Filter(string fragment)
        {
            BeginUpdate();
            Items.Clear();
            foreach (AutocompleteItem item in allItems)
            {
                if (item.Text.StartsWith(fragment, StringComparison.OrdinalIgnoreCase))
                {
                    ListViewItem lvi = new ListViewItem(item.MenuText, item.ImageIndex);
                    lvi.Tag = item;
                    Items.Add(lvi);
                }
            }
            if (Items.Count > 0)
                Items[0].Selected = true;
            EndUpdate();
            return Items.Count;
        }

        internal AutocompleteItem SelectedItem
        {
            get { return SelectedItems.Count > 0 ? (AutocompleteItem)SelectedItems[0].Tag : null; }
        }

        internal void MoveSelection(int step)
        {
            if (Items.Count == 0)
                return;
            int index = SelectedIndices.Count > 0 ? SelectedIndices[0] : 0;
            index = Math.Max(0, Math.Min(Items.Count - 1, index + step));
            Items[index].Selected = true;
            Items[index].EnsureVisible();
        }
    }

    public class AutocompleteMenu : IDisposable
    {
        private readonly FastColoredTextBox fctb;
        private readonly AutocompleteListView listView = new AutocompleteListView();
        private readonly ToolTip toolTip = new ToolTip();
        private bool inserting;

        public AutocompleteMenu(FastColoredTextBox fctb)
        {
            this.fctb = fctb;
            fctb.autocompleteMenu = this;

            MinFragmentLength = 2;
            ToolTipDuration = 3000;

            // The focus stays in the editor, which passes the navigation keys on (ProcessKey).
            listView.Visible = false;
            listView.TabStop = false;
            fctb.Controls.Add(listView);

            listView.SelectedIndexChanged += new EventHandler(listView_SelectedIndexChanged);
            listView.ItemActivate += new EventHandler(listView_ItemActivate);
            fctb.TextBox.MouseDown += new MouseEventHandler(TextBox_MouseDown);
            fctb.TextBox.LostFocus += new EventHandler(TextBox_LostFocus);
        }

        /// <summary>
        /// Number of typed characters from which the menu opens by itself.
        /// </summary>
        public int MinFragmentLength { get; set; }

        /// <summary>
        /// Milliseconds an item's tooltip stays up.
        /// </summary>
        public int ToolTipDuration { get; set; }

        public bool ShowItemToolTips { get; set; }

        public ImageList ImageList
        {
            get { return listView.SmallImageList; }
            set { listView.SmallImageList = value; }
        }

        public AutocompleteListView Items
        {
            get { return listView; }
        }

        internal bool Visible
        {
            get { return listView.Visible; }
        }

        /// <summary>
        /// Opens the menu for the word before the caret; forced opens it even for a shorter word.
        /// </summary>
        public void Show(bool forced)
        {
            string fragment = GetFragment();
            if ((!forced && fragment.Length < MinFragmentLength) || listView.Filter(fragment) == 0)
            {
                Close();
                return;
            }

            RichTextBox rtb = fctb.TextBox;
            Point p = fctb.PointToClient(rtb.PointToScreen(rtb.GetPositionFromCharIndex(rtb.SelectionStart)));
            p.Y += rtb.Font.Height + 2;
            // Near the bottom the list opens above the line.
            if (p.Y + listView.Height > fctb.ClientSize.Height)
                p.Y -= listView.Height + rtb.Font.Height + 4;
            listView.Location = p;
            listView.Visible = true;
            listView.BringToFront();
            ShowToolTip();
        }

        internal void Close()
        {
            toolTip.Hide(fctb);
            listView.Visible = false;
        }

        /// <summary>
        /// Called by the editor after the user changed the text.
        /// </summary>
        internal void TextTyped()
        {
            if (!inserting)
                Show(false);
        }

        /// <summary>
        /// Handles a key while the menu is open; returns true when the key was used.
        /// </summary>
        internal bool ProcessKey(Keys keyData)
        {
            if (!listView.Visible)
                return false;

            switch (keyData)
            {
                case Keys.Up:
                    listView.MoveSelection(-1);
                    return true;
                case Keys.Down:
                    listView.MoveSelection(1);
                    return true;
                case Keys.PageUp:
                    listView.MoveSelection(-10);
                    return true;
                case Keys.PageDown:
                    listView.MoveSelection(10);
                    return true;
                case Keys.Enter:
                case Keys.Tab:
                    InsertSelected();
                    return true;
                case Keys.Escape:
                    Close();
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The letters, digits, '_' and '.' directly before the caret.
        /// </summary>
        private string GetFragment()
        {
            RichTextBox rtb = fctb.TextBox;
            string text = rtb.Text;
            int end = Math.Min(rtb.SelectionStart, text.Length);
            int start = end;
            while (start > 0 && (char.IsLetterOrDigit(text[start - 1]) || text[start - 1] == '_' || text[start - 1] == '.'))
                start--;
            return text.Substring(start, end - start);
        }

        private void InsertSelected()
        {
            AutocompleteItem item = listView.SelectedItem;
            if (item != null)
            {
                RichTextBox rtb = fctb.TextBox;
                int length = GetFragment().Length;
                inserting = true;
                rtb.Select(rtb.SelectionStart - length, length);
                rtb.SelectedText = item.Text;
                inserting = false;
            }
            Close();
            fctb.TextBox.Focus();
        }

        private void ShowToolTip()
        {
            AutocompleteItem item = listView.SelectedItem;
            if (!ShowItemToolTips || item == null || string.IsNullOrEmpty(item.ToolTipText))
            {
                toolTip.Hide(fctb);
                return;
            }
            toolTip.ToolTipTitle = item.ToolTipTitle;
            // Shown on the editor (which sits in a form) right beside the list.
            Point p = fctb.PointToClient(listView.PointToScreen(new Point(listView.Width + 3, 0)));
            toolTip.Show(item.ToolTipText, fctb, p, ToolTipDuration);
        }

        private void listView_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listView.Visible)
                ShowToolTip();
        }

        private void listView_ItemActivate(object sender, EventArgs e)
        {
            InsertSelected();
        }

        private void TextBox_MouseDown(object sender, MouseEventArgs e)
        {
            // A click into the text moves the caret away from the word, so the menu closes.
            Close();
        }

        private void TextBox_LostFocus(object sender, EventArgs e)
        {
            // Another control took the focus (e.g. another sheet was chosen), so the list and its
            // tooltip close; a click into the list keeps them. Checked once the focus has moved.
            fctb.BeginInvoke(new MethodInvoker(delegate
            {
                if (!listView.Focused && !fctb.TextBox.Focused)
                    Close();
            }));
        }

        public void Dispose()
        {
            toolTip.Dispose();
        }
    }
}
