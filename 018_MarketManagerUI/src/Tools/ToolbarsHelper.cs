/*
 * Routes the events of one UltraToolbarsManager to the control that owns the tool: toolbar and
 * main-menu tools go to the default control, tools in a popup menu opened through Popup go to that
 * popup control. Before a popup opens, ToolbarsCreator is called and the instrument text box is
 * filled from the popup control; after closeup the edited text is written back. Clicks and
 * drop-downs carry a DataObject filled from the popup control, and clicks the control leaves
 * unhandled go on to MainUi. Static helpers find tools, nested menu items and root menus.
 */
using System;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTabControl;
using System.Windows.Forms;
using MarketManager.Ui.Look.Controls;
using MarketManager.Core;
using System.Drawing;

namespace MarketManager.Ui.Tools
{
    public class ToolbarsHelper : IDisposable
    {
        #region members
        UltraToolbarsManager toolbarsManager;
        private string key = null;
        /// <summary>
        /// Receives events from toolbar and main-menu tools; set from the constructor's mainControl
        /// and expected to stay non-null, since CheckControl reads IsDisposed on it without a
        /// check.
        /// </summary>
        IToolEventHandler defaultControl = null;
        /// <summary>
        /// The control that opened the current popup via Popup; reset to null whenever a toolbar,
        /// main-menu or unplaceable tool fires or DeletePopupControl runs.
        /// </summary>
        IToolEventHandler popupControl = null;
        ToolbarsCreator toolbarCreator;
        /// <summary>
        /// Cached result of FillDataObject for the current popup control; OnToolClick fills it only
        /// when null, OnBeforeToolDropdown always refills it, DeletePopupControl clears it.
        /// </summary>
        DataObject dataObject = null;
        #endregion

        #region inner types
        /// <summary>
        /// Click arguments extended with the DataObject and a Handled flag; a control's
        /// HandleToolClick sets Handled to keep OnToolClick from passing the click on to MainUi.
        /// </summary>
        public class ToolClickEventArgs : Infragistics.Win.UltraWinToolbars.ToolClickEventArgs
        {
            private DataObject dataObject = null;
            private bool handled = false;
            public ToolClickEventArgs(Infragistics.Win.UltraWinToolbars.ToolClickEventArgs baseArgs, DataObject dataObject)
                :
                    base(baseArgs.Tool, baseArgs.ListToolItem)
            {
                this.dataObject = dataObject;
            }

            public bool Handled
            {
                get
                {
                    return handled;
                }
                set
                {
                    handled = value;
                }
            }

            public DataObject DataObject
            {
                get
                {
                    return dataObject;
                }
            }
        }


        /// <summary>
        /// Drop-down arguments carrying the DataObject built for the popup control and a Handled
        /// flag; the base args are rebuilt from the original tool and source control.
        /// </summary>
        public class BeforeToolDropDownEventArgs : BeforeToolDropdownEventArgs
        {
            private DataObject dataObject = null;
            private bool handled = false;
            public BeforeToolDropDownEventArgs(BeforeToolDropdownEventArgs baseArgs, DataObject dataObject)
                :
                    base(baseArgs.Tool, baseArgs.SourceControl)
            {
                this.dataObject = dataObject;
            }

            public bool Handled
            {
                get
                {
                    return handled;
                }
                set
                {
                    handled = value;
                }
            }

            public DataObject DataObject
            {
                get
                {
                    return dataObject;
                }
            }
        }
        #endregion

        #region ctor
        /// <summary>
        /// All three arguments are required; the helper hooks six events of the manager and treats
        /// mainControl as the default target.
        /// </summary>
        public ToolbarsHelper(UltraToolbarsManager toolbarsManager,
            ToolbarsCreator toolbarCreator,
            IToolEventHandler mainControl)
        {
            if (toolbarsManager == null)
                throw new ArgumentNullException("toolbarsManager");

            if (toolbarCreator == null)
                throw new ArgumentNullException("toolbarCreator");

            if (mainControl == null)
                throw new ArgumentNullException("mainControl");

            this.toolbarsManager = toolbarsManager;
            this.toolbarsManager.ToolClick += new ToolClickEventHandler(toolbarsManager_ToolClick);
            this.toolbarsManager.BeforeToolDropdown += new BeforeToolDropdownEventHandler(toolbarsManager_BeforeToolDropdown);
            this.toolbarsManager.AfterToolCloseup += new ToolDropdownEventHandler(toolbarsManager_AfterToolCloseup);
            this.toolbarsManager.ToolValueChanged += new ToolEventHandler(toolbarsManager_ToolValueChanged);
            this.toolbarsManager.ToolKeyDown += new ToolKeyEventHandler(toolbarsManager_ToolKeyDown);

            this.toolbarCreator = toolbarCreator;
            this.defaultControl = mainControl;
            // 07.03.13: Wird benötigt, damit NumericInputValidator funktioniert statt Fehlermeldung am Bildschirm "Ungültige Eingabe" angezeigt wird
            this.toolbarsManager.ToolEditError += new ToolEditErrorEventHandler(toolbarsManager_ToolEditError);
        }
        #endregion

        #region properties
        public IToolEventHandler DefaultControl
        {
            get
            {
                return defaultControl;
            }
            set
            {
                defaultControl = value;
            }
        }

        public IToolEventHandler PopupControl
        {
            get
            {
                return popupControl;
            }
            set
            {
                popupControl = value;
            }
        }
        #endregion

        #region static
        /// <summary>
        /// Diese Methode macht das Tool bzw. alle Untertools active in das widget passt -> also
        /// beim TextBoxTool wird die eigentliche TextBox editierbar.
        /// </summary>
        public static void PutToolInEditMode(ToolBase tool)
        {
            try
            {
                // Only editor tools and MDI merge placeholders are handled. Each instance is
                // brought into view in turn; the first one that can be activated and is visible
                // becomes the active tool in edit mode, and the loop stops there even if
                // activation throws. Every exception is swallowed, so failures are silent.
                if (tool is EditorToolBase || tool is MdiMergePlaceholderTool)
                {
                    foreach (ToolBase instanceTool in tool.SharedProps.ToolInstances)
                    {
                        EditorToolBase editorTool = instanceTool.UnderlyingTool as EditorToolBase;
                        if (editorTool != null)
                            editorTool.BringIntoView();
                        if (editorTool != null && editorTool.CanActivate && editorTool.VisibleResolved)
                        {
                            try
                            {
                                editorTool.IsActiveTool = true;
                                editorTool.IsInEditMode = true;
                                break;
                            }
                            catch { }
                            break;
                        }
                    }
                }
            }
            catch { }
        }
        #endregion

        #region events
        /// <summary>
        /// The DataObject is filled lazily once per popup control and reused on later clicks. The
        /// resolved control gets the click only while a popup control is set; if the args are not
        /// marked handled, MainUi handles the click with the popup control, which may be null.
        /// </summary>
        protected virtual void OnToolClick(IToolEventHandler control, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            if (dataObject == null)
                dataObject = FillDataObject();
            ToolClickEventArgs eToolbars = new ToolClickEventArgs(e,dataObject);

            if (popupControl != null)
                control.HandleToolClick(eToolbars);

            // prüfen ob schon abgearbeitet wurde!!!
            if(!eToolbars.Handled)
                MainUi.Instance.HandleToolClick(popupControl as Control, eToolbars, dataObject);
        }

        // 11.06.2007: DataObject wird hier in ToolsHelper gefüllt, weil dort Zugriff auf popupControl vorhanden!
        private DataObject FillDataObject()
        {
            // Always returns a new object, left empty unless the popup control implements
            // IFillDataObjectControl and fills it.
            DataObject dataObject = new DataObject();
            if (this.popupControl is IFillDataObjectControl)
            {
                (this.popupControl as IFillDataObjectControl).FillDataObject(dataObject);
            }
            return dataObject;
        }

        protected virtual void OnBeforeToolDropdown(IToolEventHandler control, BeforeToolDropdownEventArgs e)
        {
            // ToolbarsCreator.CreatePopupMenu is called with the key of every tool about to drop
            // down, before its child tools are inspected below.
            toolbarCreator.CreatePopupMenu(e.Tool.Key);
            // Instrument in PopupMenu setzen
            PopupMenuTool ptool = (e.Tool as PopupMenuTool);
            if (ptool != null)
            {
                // When the menu contains TB_INSTRUMENT and the popup control has an instrument,
                // the text box shows it upper-cased, e.g. "abc" becomes "ABC"; a null or empty
                // instrument clears the box.
                string instrumentKey = "TB_INSTRUMENT";
                if (ptool.Tools.Exists(instrumentKey) && this.popupControl is IInstrumentControl)
                {
                    // wenn das Control noch kein Instrument hat, dann nichts setzen (NULL und leer!)
                    if (!String.IsNullOrEmpty((((IInstrumentControl)this.popupControl).Instrument)))
                    {
                        (ptool.Tools[instrumentKey] as TextBoxTool).Text = ((IInstrumentControl)this.popupControl).Instrument.ToUpper();
                    }
                    else
                    {
                        (ptool.Tools[instrumentKey] as TextBoxTool).Text = "";
                    }
                }

                // DZ-Topliste ausblenden
                if (ptool.Tools.Exists("BEST_OF_MOST_VIEWED_DZ_PRODUCTS"))
                {
                    // Both best-of entries are disabled on every opening of a menu that contains
                    // them; nothing here enables them again.
                    ptool.Tools["BEST_OF_MOST_VIEWED_DZ_PRODUCTS"].SharedProps.Enabled = false;

                }

                if (ptool.Tools.Exists("BEST_OF_PRODUCTS_INFO"))
                {
                    ptool.Tools["BEST_OF_PRODUCTS_INFO"].SharedProps.Enabled = false;
                }

            }
            // The resolved control handles the drop-down before the DataObject is rebuilt, and
            // MainUi is consulted only when a popup control is set.
            control.HandleBeforeToolDropdown(e);

            if (popupControl != null)
            {
                // 11.06.2007: DataObject wird hier in ToolsHelper gefüllt, weil dort Zugriff auf popupControl vorhanden!
                dataObject = FillDataObject();
                // The field is refilled on each drop-down, so a later click in this menu reuses
                // the data read when the menu opened.
                BeforeToolDropDownEventArgs eToolbars = new BeforeToolDropDownEventArgs(e,dataObject);

                MainUi.Instance.HandleBeforeToolDrowpDown(popupControl as Control, eToolbars, dataObject);
            }
        }

        /// <summary>
        /// Writes the TB_INSTRUMENT text back to the popup control, upper-cased, but only when the
        /// control's instrument is null or differs from the text; the resolved control then handles
        /// the closeup.
        /// </summary>
        protected virtual void OnAfterToolCloseup(IToolEventHandler control, ToolDropdownEventArgs e)
        {
            // 06.06.2007: Instrument in PopupMenuTool sichern
            PopupMenuTool ptool = (e.Tool as PopupMenuTool);
            if (ptool != null)
            {
                string instrumentKey = "TB_INSTRUMENT";
                if (ptool.Tools.Exists(instrumentKey) && this.popupControl is IInstrumentControl)
                {
                    TextBoxTool tbtool = ptool.Tools[instrumentKey] as TextBoxTool;
                    // 18.09.2007: SetProperty nur dann auslösen wenn sich wirklich was geändert hat, ansonsten stürzt Calendar-Control ab weil endlos weitere SetProperty ausgelöst wird!
                    if (((IInstrumentControl)this.popupControl).Instrument == null || ! ((IInstrumentControl)this.popupControl).Instrument.Equals(tbtool.Text))
                    {
                        ((IInstrumentControl)this.popupControl).Instrument = tbtool.Text.ToUpper();
                    }
                }
            }
            control.HandleAfterToolCloseup(e);
        }

        protected virtual void OnToolValueChanged(IToolEventHandler control, ToolEventArgs e)
        {
            control.HandleToolValueChanged(e);
        }
        #endregion

        #region event handler
        // control needs to be visible to process events.
        void toolbarsManager_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            // The click is processed only when CheckControl finds a live target; otherwise it is
            // dropped, including the MainUi fallback.
            IToolEventHandler control;
            if (CheckControl(e.Tool, out control))
            {
                OnToolClick(control, e);
            }
        }

        void toolbarsManager_BeforeToolDropdown(object sender, BeforeToolDropdownEventArgs e)
        {
            IToolEventHandler control;
            if (CheckControl(e.Tool, out control))
            {
                if (control is Control && e.Tool is PopupMenuTool)
                {
                    Control c = control as Control;
                    IMainUi mainUi = c.TopLevelControl as IMainUi;
                    // 19.12.2012: mit IMainUi war "if" immer NULL!!!
                    if (c.TopLevelControl is Form)
                    {
                        PopupMenuTool pMenu = e.Tool as PopupMenuTool;
                    }
                }
                OnBeforeToolDropdown(control, e);
            }
        }

        void toolbarsManager_AfterToolCloseup(object sender, ToolDropdownEventArgs e)
        {
            IToolEventHandler control;
            if (CheckControl(e.Tool, out control))
            {
                OnAfterToolCloseup(control, e);
            }
        }

        void toolbarsManager_ToolValueChanged(object sender, ToolEventArgs e)
        {
            IToolEventHandler control;
            if (CheckControl(e.Tool, out control))
            {
                OnToolValueChanged(control, e);
            }
        }

        void toolbarsManager_ToolKeyDown(object sender, ToolKeyEventArgs e)
        {
            // Key presses bypass CheckControl and go straight to MainUi, whichever control owns
            // the tool.
            MainUi.Instance.HandleToolKeyDown(e);
        }

        /// <summary>
        /// Applies to every editor tool of this manager: the invalid input is discarded and the
        /// previous value restored without a message box.
        /// </summary>
        void toolbarsManager_ToolEditError(object sender, ToolEditErrorEventArgs e)
        {
            e.ShowErrorMessage = false;
            e.RestoreOriginalValue = true;
        }
        #endregion

        #region misc
        private void ShowPopup(string key, Point position)
        {
            try
            {
                // With a Control as popup owner the menu is shown relative to it, otherwise at the
                // position alone; any exception is logged at Info level and swallowed.
                if (popupControl != null && popupControl is Control)
                    toolbarsManager.ShowPopup(key, popupControl as Control, position);
                else
                    toolbarsManager.ShowPopup(key, position);
            }
            catch (Exception ex)
            {
                MarketManager.Core.AppUtils.Logger.Info(ex);
            }
        }

        public void Popup(string key, IToolEventHandler control, int horizontalOffset, int verticalOffset)
        {
            // The control is remembered before showing, so CheckControl can route the menu's tool
            // events to it. The position is the cursor plus the offsets, e.g. cursor (100, 200)
            // with offsets 10 and -5 gives (110, 195).
            this.key = key;
            popupControl = control;
            Point pos = System.Windows.Forms.Cursor.Position;
            pos.X = pos.X + horizontalOffset;
            pos.Y = pos.Y + verticalOffset;
            ShowPopup(key, pos);
        }

        public void Popup(string key, IToolEventHandler control)
        {
            Popup(key, control, 0, 0);
        }

        #region inner types

        /// <summary>
        /// Where a tool instance sits, as decided by GetToolParent; CheckControl picks the target
        /// from it.
        /// </summary>
        private enum ToolParent
        {
            Unknown,
            ToolBar,
            MainMenu,
            PopupMenu
        }

        #endregion

        /// <summary>
        /// Ermittelt, wo das Tool eingehängt ist (Toolbar, Hauptmenü oder Kontextmenü).
        /// </summary>
        private static ToolParent GetToolParent(ToolBase tool)
        {
            // A tool inside a popup menu takes the location of that menu, found recursively; a
            // menu whose collection belongs to the manager itself counts as PopupMenu, e.g. a root
            // menu shown through Popup.
            object owner = tool.ParentCollection.Owner;
            if (owner is UltraToolbar)
            {
                if (((UltraToolbar)owner).IsMainMenuBar)
                    return ToolParent.MainMenu;
                return ToolParent.ToolBar;
            }
            if (owner is PopupMenuTool)
            {
                return GetToolParent((PopupMenuTool)owner);
            }
            if (owner is UltraToolbarsManager)
            {
                return ToolParent.PopupMenu;
            }
            return ToolParent.Unknown;
        }

        /// <summary>
        /// Checkt ob evntl das PopupControl genommen werden soll...
        /// </summary>
        private bool CheckControl(ToolBase tool, out IToolEventHandler control)
        {
            // Popup-menu tools go to the popup control while it is live, else nowhere. Toolbar and
            // main-menu tools first drop the popup control and its DataObject, then go to the
            // default control unless it is disposed. Unknown placement also drops the popup
            // control and returns false.
            switch (GetToolParent(tool))
            {
                case ToolParent.PopupMenu:
                    if (popupControl != null && !popupControl.IsDisposed)
                    {
                        control = popupControl;
                        return true;
                    }
                    break;
                case ToolParent.Unknown:
                    DeletePopupControl();
                    break;
                default:
                    DeletePopupControl();
                    if (!defaultControl.IsDisposed)
                    {
                        control = defaultControl;
                        return true;
                    }
                    break;
            }
            control = null;
            return false;
        }

        /// <summary>
        /// Looks only in the manager's root collection; tool is null when false is returned.
        /// </summary>
        public static bool TryGetTool(RootToolsCollection tools, string key, out ToolBase tool)
        {
            tool = null;
            if (tools.Exists(key))
            {
                tool = tools[key];
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true whenever the key exists, so tool can still be null when that root tool is
        /// not a PopupMenuTool; callers need to check both.
        /// </summary>
        public static bool TryGetPopupMenu(RootToolsCollection tools, string key, out PopupMenuTool tool)
        {
            ToolBase tmpTool = null;
            tool = null;
            if (tools.Exists(key))
            {
                tmpTool = tools[key];
                tool = tmpTool as PopupMenuTool;
                return true;
            }
            return false;
        }

        public static ToolBase GetToolInMenu(PopupMenuTool tool, string key)
        {
            // Both the menu and the searched key must exist as root tools, otherwise null. The
            // search is depth-first: a nested popup menu is searched before its own key is
            // compared, e.g. for menu A holding submenu B holding item X, searching X returns X's
            // instance inside B.
            if (tool.ToolbarsManager.Tools.Exists(tool.Key)
                && tool.ToolbarsManager.Tools.Exists(key))
            {
                foreach (ToolBase childTool in tool.Tools)
                {
                    if (childTool is PopupMenuTool)
                    {
                        ToolBase checkTool = GetToolInMenu((PopupMenuTool)childTool, key);
                        if (checkTool != null)
                        {
                            return checkTool;
                        }
                    }
                    if (childTool.Key == key)
                    {
                        return childTool;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Se/Resets the visible-state of a tool within a popupmenu.
        /// </summary>
        public static bool SetVisibleInstanceProps(PopupMenuTool pmTool, string key, bool visible)
        {
            ToolBase tool = GetToolInMenu(pmTool, key);
            if (tool != null)
            {
                // Changes only the found instance's visibility, not the shared props, so other
                // instances of the same tool keep theirs.
                tool.InstanceProps.Visible = visible ? Infragistics.Win.DefaultableBoolean.True : Infragistics.Win.DefaultableBoolean.False;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the root PopupMenuTool of the given tool if the given tool is part of the 
        /// context menu.
        /// A root menu is a popupmenu without a owningmenu.
        /// </summary>
        public PopupMenuTool GetRootPopupMenu(ToolBase tool)
        {
            // Null unless the tool's key is a root tool and the tool sits in a menu; the loop
            // climbs OwningMenu until a menu not owned by a menu, e.g. an item in submenu B of
            // menu A yields A.
            PopupMenuTool rootMenu = null;
            if (toolbarsManager.Tools.Exists(tool.Key))
            {
                if (tool.OwnerIsMenu)
                {
                    for (rootMenu = tool.OwningMenu; rootMenu.OwnerIsMenu; rootMenu = rootMenu.OwningMenu) ;
                }
            }
            return rootMenu;
        }
        #endregion

        #region Delete

        public void DeletePopupControl()
        {
            // Clearing the DataObject together with the control makes the next click or drop-down
            // fill it from whatever popup control is set then.
            popupControl = null;
            dataObject = null;
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // Releases the references to the popup control and its cached DataObject.
            DeletePopupControl();
        }

        #endregion
    }

}
