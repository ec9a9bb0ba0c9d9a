/*
 * A toolbox control built on HostToolbox that files ToolboxItems under named tabs, creating a tab
 * the first time its name is used. It can also switch every item on or off, and show or hide every
 * tab except the general one.
 */
using System;
using IP.Components;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;

namespace DiagramLib
{
    class DemoToolbox : IP.Components.HostToolbox
    {
        public DemoToolbox()
        : base(true)
        {
        }

        public void AddToolboxItem(Type itemType, string tabName)
        {
            AddToolboxItem(new ToolboxItem(itemType), tabName);
        }

        public void AddToolboxItem(ToolboxItem item, string tabName)
        {
            // Categories returns null for an unknown name, so the first item for a name creates
            // and adds its tab, and later items with that name join it.
            IP.Components.Toolbox.Tab tab = Categories[tabName];

            if (tab == null)
            {
                tab = new IP.Components.Toolbox.Tab(tabName);
                Categories.Add(tab);
            }

            // Opened is set on every add, including for a tab that already existed.
            tab.Opened = true;
            tab.Items.Add(new HostToolbox.HostItem(item));
        }
		
        public void DisableItems()
        {
            ChangeItemsState(false);
        }

        public void EnableItems()
        {
            ChangeItemsState(true);
        }

        public void HideTabs()
        {
            ChangeTabsState(false);
        }

        public void ShowTabs()
        {
            ChangeTabsState(true);
        }

        #region Implementation

        // Changes enabled state for all items in all tabs
        private void ChangeItemsState(bool enable)
        {
            foreach(IP.Components.Toolbox.Tab tab in Categories)
            {
                foreach(IP.Components.Toolbox.Item item in tab.Items)
                    item.Enabled = enable;

                // The tab's pointer item is switched along with its items.
                tab.PointerItem.Enabled = enable;
            }

            // Repaints the control so the new enabled state shows.
            Invalidate();
        }

        // Changes visible state for each sitting in toolbox instance.
        private void ChangeTabsState(bool show)
        {
            foreach(IP.Components.Toolbox.Tab tab in Categories)
            {
                // The general tab is neither hidden nor shown here.
                if(tab == GeneralCategory)
                    continue;

                tab.Visible = show;
            }
        }

        #endregion     
    }
}
