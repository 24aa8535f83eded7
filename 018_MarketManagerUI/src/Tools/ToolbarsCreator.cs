/*
 * Sets up an UltraToolbarsManager's image sizes and customization options, then loads the tool
 * definitions and builds the tools, popup menus and toolbars into it. After that it serves later
 * requests: building a named toolbar for another manager, filling popup menus from their stored
 * items on first use, moving or hiding menu items, and showing tools by permission. Menus that the
 * backing store's menu list adds later become ThemeImagePopupMenuTool instances through the
 * MenuAdded event. Tool visibility follows MainUi.Instance.IsToolPermissioned. It is applied after
 * a popup menu is filled, after a menu item is moved to the end, and whenever
 * CheckToolbarPermissions runs.
 */
using Infragistics.Win.UltraWinToolbars;
using MarketManager.Core;
using MarketManager.Ui.Style;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Tools
{
    public class ToolbarsCreator : UserControl
    {
        UltraToolbarsManager toolbarsManager;
        ToolsBackingStore backingStore;

        /// <summary>
        /// The manager settings are applied before the backing store builds tools into the manager,
        /// and the MenuAdded subscription follows the load.
        /// </summary>
        public ToolbarsCreator(UltraToolbarsManager toolbarsManager)
        {
            this.toolbarsManager = toolbarsManager;
            toolbarsManager.UseLargeImagesOnToolbar = true;
            toolbarsManager.ImageSizeSmall = new Size(20, 20);
            toolbarsManager.ImageSizeLarge = new Size(24, 25);
            toolbarsManager.ImageTransparentColor = Color.Magenta;
            toolbarsManager.ToolbarSettings.ToolSpacing = 0;
            toolbarsManager.RuntimeCustomizationOptions = RuntimeCustomizationOptions.None;
            
            backingStore = ToolsBackingStore.DeserializeAndCreateTools(toolbarsManager);
            backingStore.PopupMenuItems.MenuAdded += popupMenuItems_MenuAdded;
        }

        /// <summary>
        /// Returns false for a null manager, an empty key, or no definition whose name equals the
        /// key exactly (case-sensitive). It returns true once a match is passed on, even if
        /// CreateAndAddToolbar then logs and skips it because that toolbar already exists.
        /// </summary>
        public bool CreateToolBar(UltraToolbarsManager toolbarsManager, string key)
        {
            if (toolbarsManager == null || string.IsNullOrEmpty(key))
                return false;

            foreach( var t in this.backingStore.ToolbarList)
            {
                if (t.Name == key)
                {
                    backingStore.ToolbarList.CreateAndAddToolbar(toolbarsManager, t, backingStore);
                    return true;
                }
            }

            return false;
        }

        public void CreatePopupMenu(string popupMenuKey)
        {
            CreatePopupMenu(popupMenuKey, this.toolbarsManager);
        }

        /// <summary>
        /// Only a tool that is a PopupMenuTool gets filled. A key for another tool type is ignored
        /// without logging, and a missing key is logged.
        /// </summary>
        public void CreatePopupMenu(string popupMenuKey, UltraToolbarsManager toolbarsManager)
        {
            if (toolbarsManager.Tools.Exists(popupMenuKey))
            {
                PopupMenuTool popupMenu = (toolbarsManager.Tools[popupMenuKey]) as PopupMenuTool;

                if (popupMenu != null)
                {
                    // The key is upper-cased before CreateMenu, so that method's lookups in the
                    // manager and in PopupMenuItems use the upper-case form.
                    string popupMenuKeyUpper = popupMenuKey.ToUpper();
                    this.CreateMenu(popupMenuKeyUpper, toolbarsManager);
                    // Permissions are re-applied on every call, even when the menu was already
                    // filled earlier.
                    CheckAndSetToolsPermission(popupMenu.Tools);
                }
            }
            else
            {
                AppUtils.Logger.Info("CreatePopupMenu failed for key: " + popupMenuKey);
            }
        }

        private void CheckAndSetToolsPermission(ToolsCollection toolCollection)
        {
            foreach (ToolBase tool in toolCollection)
            {
                // Permission controls only visibility. Every tool is also re-enabled, so an
                // earlier disabled state does not survive this pass.
                tool.SharedProps.Visible = MainUi.Instance.IsToolPermissioned(tool.Key);
                tool.SharedProps.Enabled = true;
            }
        }

        /// <summary>
        /// Uses the permission list indexer, so a tool with no permission entry reports true.
        /// </summary>
        public bool IsToolPermissioned(string toolName)
        {
            return backingStore.ToolPermissionList[toolName];
        }


        private void AddToolToToolbar(UltraToolbar toolbar, string toolKey)
        {
            if (toolbarsManager.Tools.Exists(toolKey))
            {
                toolbar.Tools.AddTool(toolKey);
            }
            else
            {
                AppUtils.Logger.Info("Tool with key: '" + toolKey + "' does not exists. Ensure that tool is defined in RootTools.xml");
            }
        }

        /// <summary>
        /// Covers only the toolbars of the manager given to the constructor.
        /// </summary>
        public void CheckToolbarPermissions()
        {
            foreach (UltraToolbar toolbar in toolbarsManager.Toolbars)
            {
                CheckAndSetToolsPermission(toolbar.Tools);
            }
        }


        /// <summary>
        /// The PopupMenuTag on the menu records whether the menu has been filled. The tag is
        /// attached on the first call, and items are added at most once per menu tool.
        /// </summary>
        private void CreateMenu(string key, UltraToolbarsManager toolbarsManager)
        {
            PopupMenuTool popupMenu = (toolbarsManager.Tools[key]) as PopupMenuTool;
            PopupMenuTag menuTag = null;
            if (popupMenu.Tag == null)
            {
                menuTag = new PopupMenuTag();
                popupMenu.Tag = menuTag;
            }
            else
            {
                menuTag = popupMenu.Tag as PopupMenuTag;
            }

            if (!menuTag.Created)
            {
                Menu menu = backingStore.PopupMenuItems[key];
                if (menu != null)
                {
                    foreach (MenuItem menuItem in menu.ItemList)
                    {
                        // A missing item tool is created in the given manager through the
                        // ToolbarsCreator that MainUi.Instance exposes, trying root tools first
                        // and then popup menus.
                        if (!(toolbarsManager.Tools.Exists(menuItem.Name)))
                        {
                            MainUi.Instance.ToolbarsCreator.CreateTool(toolbarsManager, menuItem.Name);
                        }
                        // This existence check uses the given manager, so items are added only
                        // when the tool exists there.
                        if (toolbarsManager.Tools.Exists(menuItem.Name))
                        {
                            // The caption is cached on the stored MenuItem: the tool's resolved
                            // caption, or else its name. The cached value is used by every later
                            // menu that shares this item and is passed through the translation
                            // lookup.
                            if (menuItem.InstanceCaption == null)
                            {
                                if (toolbarsManager.Tools[menuItem.Name].CaptionResolved != null)
                                    menuItem.InstanceCaption = toolbarsManager.Tools[menuItem.Name].CaptionResolved;
                                else
                                    menuItem.InstanceCaption = menuItem.Name;
                            }
                            popupMenu.Tools.AddTool(menuItem.Name);
                            popupMenu.Tools[menuItem.Name].InstanceProps.IsFirstInGroup = menuItem.IsFirstInGroup;

                            //Caption should be fetched from here 
                            popupMenu.Tools[menuItem.Name].InstanceProps.Caption = AppUtils.Translations[menuItem.InstanceCaption];
                        }
                    }
                }
                // Set even when PopupMenuItems has no menu for the key, so a missing definition is
                // not looked up again.
                menuTag.Created = true;
            }
        }


        private void popupMenuItems_MenuAdded(Menu menu)
        {
            CreateAndAddPopupMenu(menu.Name, menu.ImageId);
        }

        /// <summary>
        /// Does nothing if a tool with this key already exists. Otherwise the key also becomes the
        /// menu caption.
        /// </summary>
        private void CreateAndAddPopupMenu(string key, ImageId imageId)
        {
            if (!(toolbarsManager.Tools.Exists(key)))
            {
                ThemeImagePopupMenuTool popupMenu = new ThemeImagePopupMenuTool(key, imageId);
                popupMenu.SharedProps.Caption = key;
                toolbarsManager.Tools.Add(popupMenu);
            }
        }

        /// <summary>
        /// Removing and then adding the tool moves it to the end of the menu. If the tool is not in
        /// the manager, it is only removed where possible.
        /// </summary>
        public void RemoveAndAppendPopupMenuItem(PopupMenuTool popupMenu, string toolKey)
        {
            RemovePopupMenuItem(popupMenu, toolKey);
            
            if (this.toolbarsManager.Tools.Exists(toolKey))
            {
                popupMenu.Tools.AddTool(toolKey);
            }
            // check the permissions after removing and appending the tool
            CheckAndSetToolsPermission(popupMenu.Tools);
        }

        /// <summary>
        /// Does nothing unless the tool exists in the manager. The tool is always removed from the
        /// menu and is re-inserted only when insertToolCondition is true. Example: if
        /// insertAfterToolKey sits at index 2, the tool is inserted at 3; if that key is not in the
        /// menu, the tool goes to the end.
        /// </summary>
        public void RemoveAndAppendPopupMenuItem(PopupMenuTool popupMenu, string toolToInsertKey, string insertAfterToolKey, bool insertToolCondition)
        {
            if (this.toolbarsManager.Tools.Exists(toolToInsertKey))
            {
                RemovePopupMenuItem(popupMenu, toolToInsertKey);

                if (insertToolCondition)
                {
                    int index = -1;
                    if (popupMenu.Tools.Exists(insertAfterToolKey))
                    {
                        index = popupMenu.Tools[insertAfterToolKey].Index;
                        index++; //Insert after the insertAfterTool
                    }
                    
                    if (index != -1)
                    {
                        popupMenu.Tools.InsertTool(index, toolToInsertKey);
                    }
                    else
                    {
                        popupMenu.Tools.AddTool(toolToInsertKey);
                    }
                }
            }
        }

        /// <summary>
        /// Exceptions are logged and not rethrown. A key that is missing from the manager or from
        /// the menu is a silent no-op.
        /// </summary>
        public void RemovePopupMenuItem(PopupMenuTool popupMenu, string toolKey)
        {
            try
            {
                if (this.toolbarsManager.Tools.Exists(toolKey))
                {
                    if (popupMenu.Tools.Exists(toolKey))
                    {
                        popupMenu.Tools.Remove(popupMenu.Tools[toolKey]);
                    }
                }
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info(ex);
            }
        }


        public void VisiblePopupMenuItem(PopupMenuTool popupMenu, string toolKey, bool visible)
        {
            try
            {
                if (this.toolbarsManager.Tools.Exists(toolKey))
                {
                    if (popupMenu.Tools.Exists(toolKey))
                    {
                        // SharedProps belongs to the manager's root tool, so this changes
                        // visibility for every instance of the tool, not only the one in this
                        // menu.
                        this.toolbarsManager.Tools[toolKey].SharedProps.Visible = visible;
                    }
                }
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info(ex);
            }
        }
        
        /// <summary>
        /// Root tools are tried first and popup menus second. The method returns null when neither
        /// list defines the key.
        /// </summary>
        public ToolBase CreateTool(UltraToolbarsManager toolbarsManager, string key)
        {
            ToolBase toolBase = backingStore.RootToolList.CreateAndAddTool(toolbarsManager, key);

            if (toolBase == null)
            {
                toolBase = backingStore.PopupMenuItems.CreateAndAddPopupMenu(toolbarsManager, key);
            }

            return toolBase;
        }

        /// <summary>
        /// check if the data object is added to the datamap for the name specified
        /// </summary>
        /// <param name="name"></param>
        /// <param name="dataObject"></param>
        /// <returns></returns>
        public bool TryGetToolDataObject(string name, out DataObject dataObject)
        {
            return backingStore.ToolDataObjectList.TryGetToolDataObject(name, out dataObject);
        }

        /// <summary>
        /// This function returns the parent tool of a popup menu tool
        /// </summary>
        /// <param name="name"></param>
        /// <param name="sourceToolName"></param>
        /// <returns></returns>
        public bool TryGetSourceToolName(string name, ref string sourceToolName)
        {
            return backingStore.ToolDataObjectList.TryGetSourceToolName(name, ref sourceToolName);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ToolbarCreator
            // 
            this.Name = "ToolbarCreator";
            this.Size = new System.Drawing.Size(257, 163);
            this.ResumeLayout(false);

        }
    }
}
