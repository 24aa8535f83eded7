/*
 * Builds UltraToolbarsManager toolbars from stored Toolbar definitions. CreateAndAddToolbars
 * builds every definition for the main form. In that case only toolbars flagged IsUsedInMainForm
 * are built, and a tool is added only if it already exists in the manager. CreateAndAddToolbar
 * builds one toolbar for another manager and may first create missing tools from the backing
 * store. A null definition, or a name that already exists in the manager, is logged and skipped.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;
using Infragistics.Win.UltraWinToolbars;
using MarketManager.Core;

namespace MarketManager.Ui.Tools
{
    /// <summary>
    /// This class is a collection of toolbars and it is used to load and initialize the 
    /// applications toolbars.
    /// </summary>
    public class ToolbarList : List<Toolbar>
    {
        public ToolbarList()
        {
        }

        /// <summary>
        /// A null backing store is passed here because managerInMainForm is true, which makes
        /// addRootToolIfNeeded false, so the store is never read.
        /// </summary>
        protected internal void CreateAndAddToolbars(UltraToolbarsManager manager)
        {
            foreach (Toolbar toolbar in this)
            {
                CreateAndAddToolbar(manager, toolbar, true, null);
            }
        }

        protected internal void CreateAndAddToolbar(UltraToolbarsManager manager, Toolbar toolbar, ToolsBackingStore backingStore)
        {
            CreateAndAddToolbar(manager, toolbar, false, backingStore);
        }

        private void CreateAndAddToolbar(UltraToolbarsManager manager, Toolbar toolbar, bool managerInMainForm, 
            ToolsBackingStore backingStore)
        {
            if(toolbar != null)
            {
                if(!manager.Toolbars.Exists(toolbar.Name))
                {
                    // Outside the main form every definition is built, whatever its
                    // IsUsedInMainForm flag says.
                    if(!managerInMainForm || toolbar.IsUsedInMainForm)
                    {
                        UltraToolbar uToolbar = manager.Toolbars.AddToolbar(toolbar.Name);
                        uToolbar.DockedRow = toolbar.DockedRow;
                        uToolbar.DockedColumn = toolbar.DockedColumn;
                        uToolbar.IsMainMenuBar = toolbar.IsMainMenu;
                        uToolbar.ShowInToolbarList = false;
                        // Floating and customizing are turned off for every toolbar built here.
                        uToolbar.Settings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
                        uToolbar.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;

                        if(!(uToolbar.IsMainMenuBar))
                        {
                            uToolbar.ShowInToolbarList = false;
                        }
                        else
                        {
                            // Only the main menu bar gets a tool spacing of 5.
                            uToolbar.Settings.ToolSpacing = 5;
                        }

                        foreach(ToolbarItem item in toolbar.ItemList)
                        {
                            // Tools are added in ItemList order. Tools may be created only when
                            // the toolbar is built outside the main form.
                            AddToolToToolbar(uToolbar, item.Name, !managerInMainForm, backingStore);                            
                        }
                    }
                }
                else
                {
                    AppUtils.Logger.Info("ToolbarList: Toolbar with name '" + toolbar.Name + "' already exists. Ignoring the toolbar.");
                }
            }
            else
            {
                AppUtils.Logger.Info("ToolbarList: Given toolbar is null. Ignoring the toolbar.");
            }
        }

        private void AddToolToToolbar(UltraToolbar toolbar, string toolKey, bool addRootToolIfNeeded, ToolsBackingStore backingStore)
        {
            // A tool already registered in the manager only needs an instance on this toolbar.
            if (toolbar.ToolbarsManager.Tools.Exists(toolKey))
            {
                toolbar.Tools.AddTool(toolKey);
            }
            else if (addRootToolIfNeeded)
            {
                // The root tool list is tried first. A null result means the key is not a root
                // tool, so the popup menu list is tried next.
                ToolBase tool = backingStore.RootToolList.CreateAndAddTool(toolbar.ToolbarsManager, toolKey);
                if (tool == null)
                {
                    backingStore.PopupMenuItems.CreateAndAddPopupMenu(toolbar.ToolbarsManager, toolKey);
                }
                // The check is repeated because neither list may know the key. In that case
                // nothing is added and nothing is logged.
                if (toolbar.ToolbarsManager.Tools.Exists(toolKey))
                {
                    toolbar.Tools.AddTool(toolKey);
                }
            }
            else
            {
                // Reached only for the main form, where missing tools are not created.
                AppUtils.Logger.Info("ToolbarList: Tool with key: '" + toolKey + "' does not exists. Ensure that tool is defined in RootTools.xml");
            }
        }
    }
}
