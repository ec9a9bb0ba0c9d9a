// Replacement for the IP.Components toolbox control: only the members DiagramLib calls, written from its callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace IP.Components
{
    /// <summary>
    /// Owner-drawn toolbox: every visible tab is a header line (a click opens or closes it),
    /// an opened tab lists its items below with image and text. Dragging an enabled item starts
    /// a drag and drop with the item itself as data.
    /// </summary>
    public class Toolbox : ScrollableControl
    {
        public enum ColorStyle
        {
            Flat,
            Gradient
        }

        /// <summary>
        /// An entry of a tab.
        /// </summary>
        public class Item
        {
            public Item(string text)
            {
                Text = text;
                Enabled = true;
            }

            public string Text { get; set; }
            public Image Image { get; set; }
            public string Tooltip { get; set; }
            public bool Enabled { get; set; }
        }

        public class ItemCollection : Collection<Item>
        {
            internal Tab Owner;

            protected override void InsertItem(int index, Item item)
            {
                base.InsertItem(index, item);
                Owner.Changed();
            }

            protected override void RemoveItem(int index)
            {
                base.RemoveItem(index);
                Owner.Changed();
            }
        }

        /// <summary>
        /// A category with a header and its items.
        /// </summary>
        public class Tab
        {
            private bool _opened;
            private bool _visible = true;
            internal Toolbox Owner;

            public Tab(string text)
            {
                Text = text;
                Items = new ItemCollection { Owner = this };
                PointerItem = new Item("Zeiger");
            }

            public string Text { get; set; }
            public ItemCollection Items { get; private set; }
            public Item PointerItem { get; private set; }

            public bool Opened
            {
                get { return _opened; }
                set { _opened = value; Changed(); }
            }

            public bool Visible
            {
                get { return _visible; }
                set { _visible = value; Changed(); }
            }

            internal void Changed()
            {
                if (Owner != null)
                    Owner.UpdateLayout();
            }
        }

        public class TabCollection : IEnumerable<Tab>
        {
            private readonly List<Tab> _tabs = new List<Tab>();
            private readonly Toolbox _owner;

            internal TabCollection(Toolbox owner)
            {
                _owner = owner;
            }

            /// <summary>
            /// The tab with this text, null when there is none.
            /// </summary>
            public Tab this[string text]
            {
                get { return _tabs.Find(t => t.Text == text); }
            }

            public int Count
            {
                get { return _tabs.Count; }
            }

            public void Add(Tab tab)
            {
                Insert(_tabs.Count, tab);
            }

            public void Insert(int index, Tab tab)
            {
                tab.Owner = _owner;
                _tabs.Insert(index, tab);
                _owner.UpdateLayout();
            }

            public void Remove(Tab tab)
            {
                _tabs.Remove(tab);
                tab.Owner = null;
                _owner.UpdateLayout();
            }

            public IEnumerator<Tab> GetEnumerator()
            {
                return _tabs.GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return _tabs.GetEnumerator();
            }
        }

        private int _itemHeight = 20;
        private Color _backColorGradientEnd = SystemColors.ControlDark;
        private ColorStyle _tabColorStyle = ColorStyle.Flat;
        private bool _showPointer = true;
        private readonly ToolTip _toolTip = new ToolTip();
        private Item _pressedItem;
        private Rectangle _dragBox = Rectangle.Empty;
        private Item _toolTipItem;

        public Toolbox()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
                ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            Categories = new TabCollection(this);
            AutoScroll = true;
            BackColor = SystemColors.Window;
        }

        public TabCollection Categories { get; private set; }

        public int ItemHeight
        {
            get { return _itemHeight; }
            set { _itemHeight = value; UpdateLayout(); }
        }

        public Color BackColorGradientEnd
        {
            get { return _backColorGradientEnd; }
            set { _backColorGradientEnd = value; Invalidate(); }
        }

        public ColorStyle TabColorStyle
        {
            get { return _tabColorStyle; }
            set { _tabColorStyle = value; Invalidate(); }
        }

        /// <summary>
        /// Shows each opened tab's pointer item above its items.
        /// </summary>
        public bool ShowPointer
        {
            get { return _showPointer; }
            set { _showPointer = value; UpdateLayout(); }
        }

        /// <summary>
        /// Text of the tab last clicked.
        /// </summary>
        public string SelectedCategory { get; set; }

        /// <summary>
        /// Context menu for a right click on an item.
        /// </summary>
        public ContextMenuStrip ItemMenu { get; set; }

        /// <summary>
        /// Context menu for a right click on a tab header.
        /// </summary>
        public ContextMenuStrip TabMenu { get; set; }

        private int TabHeight
        {
            get { return Font.Height + 8; }
        }

        // Header and item rectangles in display order, shifted by the scroll position.
        private List<KeyValuePair<Rectangle, object>> GetLayout()
        {
            List<KeyValuePair<Rectangle, object>> layout = new List<KeyValuePair<Rectangle, object>>();
            int y = AutoScrollPosition.Y;
            int width = ClientSize.Width;
            foreach (Tab tab in Categories)
            {
                if (!tab.Visible)
                    continue;
                layout.Add(new KeyValuePair<Rectangle, object>(new Rectangle(0, y, width, TabHeight), tab));
                y += TabHeight;
                if (!tab.Opened)
                    continue;
                if (ShowPointer)
                {
                    layout.Add(new KeyValuePair<Rectangle, object>(new Rectangle(0, y, width, ItemHeight), tab.PointerItem));
                    y += ItemHeight;
                }
                foreach (Item item in tab.Items)
                {
                    layout.Add(new KeyValuePair<Rectangle, object>(new Rectangle(0, y, width, ItemHeight), item));
                    y += ItemHeight;
                }
            }
            return layout;
        }

        private object HitTest(Point p)
        {
            foreach (KeyValuePair<Rectangle, object> entry in GetLayout())
            {
                if (entry.Key.Contains(p))
                    return entry.Value;
            }
            return null;
        }

        internal void UpdateLayout()
        {
            int height = 0;
            foreach (KeyValuePair<Rectangle, object> entry in GetLayout())
                height = entry.Key.Bottom - AutoScrollPosition.Y;
            AutoScrollMinSize = new Size(0, height);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(BackColor);
            foreach (KeyValuePair<Rectangle, object> entry in GetLayout())
            {
                Rectangle r = entry.Key;
                if (!r.IntersectsWith(e.ClipRectangle))
                    continue;
                Tab tab = entry.Value as Tab;
                if (tab != null)
                {
                    if (TabColorStyle == ColorStyle.Gradient)
                    {
                        using (Brush b = new LinearGradientBrush(r, SystemColors.Control, BackColorGradientEnd, LinearGradientMode.Horizontal))
                            e.Graphics.FillRectangle(b, r);
                    }
                    else
                        e.Graphics.FillRectangle(SystemBrushes.Control, r);
                    e.Graphics.DrawRectangle(SystemPens.ControlDark, r.X, r.Y, r.Width - 1, r.Height - 1);
                    string text = (tab.Opened ? "- " : "+ ") + tab.Text;
                    using (Font bold = new Font(Font, FontStyle.Bold))
                        TextRenderer.DrawText(e.Graphics, text, bold, r, ForeColor,
                            TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
                    continue;
                }
                Item item = (Item)entry.Value;
                int x = r.X + 6;
                if (item.Image != null)
                {
                    int imgY = r.Y + (r.Height - item.Image.Height) / 2;
                    if (item.Enabled)
                        e.Graphics.DrawImage(item.Image, x, imgY, item.Image.Width, item.Image.Height);
                    else
                        ControlPaint.DrawImageDisabled(e.Graphics, item.Image, x, imgY, BackColor);
                    x += item.Image.Width + 4;
                }
                Rectangle textRect = new Rectangle(x, r.Y, r.Right - x, r.Height);
                TextRenderer.DrawText(e.Graphics, item.Text, Font, textRect, item.Enabled ? ForeColor : SystemColors.GrayText,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            _pressedItem = null;
            _dragBox = Rectangle.Empty;
            object hit = HitTest(e.Location);
            Tab tab = hit as Tab;
            if (tab != null)
            {
                SelectedCategory = tab.Text;
                if (e.Button == MouseButtons.Left)
                    tab.Opened = !tab.Opened;
                else if (e.Button == MouseButtons.Right && TabMenu != null)
                    TabMenu.Show(this, e.Location);
                return;
            }
            Item item = hit as Item;
            if (item == null || !item.Enabled)
                return;
            if (e.Button == MouseButtons.Right && ItemMenu != null)
            {
                ItemMenu.Show(this, e.Location);
            }
            else if (e.Button == MouseButtons.Left)
            {
                _pressedItem = item;
                Size dragSize = SystemInformation.DragSize;
                _dragBox = new Rectangle(e.X - dragSize.Width / 2, e.Y - dragSize.Height / 2, dragSize.Width, dragSize.Height);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (e.Button == MouseButtons.Left && _pressedItem != null && !_dragBox.Contains(e.Location))
            {
                Item item = _pressedItem;
                _pressedItem = null;
                // The pointer item only selects, it inserts nothing.
                if (!IsPointerItem(item))
                    DoDragDrop(item, DragDropEffects.Copy | DragDropEffects.Move);
                return;
            }
            Item hovered = HitTest(e.Location) as Item;
            if (hovered != _toolTipItem)
            {
                _toolTipItem = hovered;
                _toolTip.SetToolTip(this, hovered != null ? hovered.Tooltip : null);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            _pressedItem = null;
        }

        protected override void OnScroll(ScrollEventArgs se)
        {
            base.OnScroll(se);
            Invalidate();
        }

        private bool IsPointerItem(Item item)
        {
            foreach (Tab tab in Categories)
            {
                if (tab.PointerItem == item)
                    return true;
            }
            return false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _toolTip.Dispose();
            base.Dispose(disposing);
        }
    }
}
