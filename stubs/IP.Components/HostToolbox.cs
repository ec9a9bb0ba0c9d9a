// Replacement for the IP.Components toolbox control: only the members DiagramLib calls, written from its callers.
using System.Drawing.Design;

namespace IP.Components
{
    /// <summary>
    /// Toolbox whose items carry a designer ToolboxItem; with CreateGeneralCategory it holds a
    /// general category as its first tab.
    /// </summary>
    public class HostToolbox : Toolbox
    {
        /// <summary>
        /// An item showing a ToolboxItem: its bitmap, display name and description as tooltip.
        /// </summary>
        public class HostItem : Item
        {
            public HostItem(ToolboxItem toolboxItem)
                : base(toolboxItem.DisplayName)
            {
                ToolboxItem = toolboxItem;
                Image = toolboxItem.Bitmap;
                Tooltip = toolboxItem.Description;
            }

            public ToolboxItem ToolboxItem { get; private set; }
        }

        private Tab _generalCategory;

        public HostToolbox(bool createGeneralCategory)
        {
            CreateGeneralCategory = createGeneralCategory;
        }

        /// <summary>
        /// The general category, null while CreateGeneralCategory is false.
        /// </summary>
        public Tab GeneralCategory
        {
            get { return _generalCategory; }
        }

        public bool CreateGeneralCategory
        {
            get { return _generalCategory != null; }
            set
            {
                if (value && _generalCategory == null)
                {
                    _generalCategory = new Tab("Allgemein");
                    Categories.Insert(0, _generalCategory);
                }
                else if (!value && _generalCategory != null)
                {
                    Categories.Remove(_generalCategory);
                    _generalCategory = null;
                }
            }
        }
    }
}
