/*
 * Creates, configures and places the controls that fill the main window's worksheets, and routes
 * toolbar clicks into that process. A click resolves a ControlType and then takes one of three
 * paths: it hands its data to a matching control already open, it replaces a window's content when
 * the popup menu asks for reuse, or it opens a new control through ShowControl. ShowControl calls
 * CreateControl, which builds the control and styles it. Unless binding is turned off,
 * CreateControl gives the new control its first instrument from the data object, from the
 * quick-search toolbar text or from the worksheet's composite key. The rest covers the snapshot
 * refresh tool, which a one-shot timer re-enables, the form's layout setup, and the feed and
 * container members of IToolEventHandler.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;

using MarketManager.Core;

using MarketManager.Data;
using MarketManager.Data.Common;
using MarketManager.Data.Web;
using MarketManager.Data.Update;

using MarketManager.Ui.Look;
using MarketManager.Ui.Reporting;
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.Tools;
using MarketManager.Ui.Style;
using MarketManager.Ui.Settings;
using MarketManager.Ui.DataObjects;
using BRANODOR.Workspace;

using Infragistics.Win;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinTabs;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinEditors;

using MarketManager.Ui.Alerts;
using MarketManager.Ui.News;
using MarketManager.Ui.Chart;
using MarketManager.Ui.Quotelist;
using MarketManager.Ui.Search;
using MarketManager.Ui.Browser;
using MarketManager.Ui.Matrix;
using MarketManager.Data.Bankordner;
using MarketManager.Ui.Reuters;
using MarketManager.Ui.Navigator;
using MarketManager.Ui.TimesAndSales;



#endregion

namespace MarketManager.Ui.Frame
{
    #region MAIN FORM

    #region PUBLIC INTERFACE
    //
    // ###############################################
    // ##                                           ##  
    // ##  PUBLIC INTERFACE                         ##  
    // ##                                           ##  
    // ###############################################
    //


    public partial class MainForm : Form, IMainUi, IToolEventHandler, IDataContextOwner
    {

        // ChangeSelectedWorksheetFont
        //
        // Displays a font selection dialog and shows the selected font in the currently active worksheet.
        // 
        private void ChangeSelectedWorksheetFont()
        {
            // Fallback font for a tab with no font name of its own; it is also the starting value
            // that the dialog edits by ref.
            FontInfo fontInfo = new FontInfo("Tahoma", 8.25f, FontStyle.Regular);

            // A null or zero-length font name means the tab carries no font, so the fallback is
            // kept.
            if ((MAIN_TAB.SelectedTab.Appearance.FontData.Name != null) && (MAIN_TAB.SelectedTab.Appearance.FontData.Name.Length > 0))
            {
                fontInfo = AppearanceUtil.GetFontInfo(MAIN_TAB.SelectedTab.Appearance.FontData);
            }

            // The dialog returns true on accept and writes the choice back into fontInfo; an
            // accepted FontInfo.Empty still leaves everything unchanged.
            if (FontSelector.ShowDialog(false, ref fontInfo) && fontInfo != FontInfo.Empty)
            {
                AppearanceUtil.ApplyAppearance(MAIN_TAB.SelectedTab,
                    ThemeManager.ActiveTheme,
                    null,
                    null,
                    fontInfo,
                    null);

                // The font is stored on the selected worksheet's style as well as on the tab, and
                // the flag is set together with it.
                GetSelectedWorksheet().Style.FontMmf4 = new XmlFont(AppearanceUtil.GetFont(fontInfo));
                GetSelectedWorksheet().Style.FontMmf4Set = true;
                // Tab sizes are recomputed because the new font changes the width of the tab text,
                // and the layout pass then applies them.
                SetTabSizes();

                MAIN_TAB.PerformLayout();
            }
        }

        /// <summary>
        /// Returns the first instrument of the data object's field lists, or an empty string when
        /// there are no field lists or the list is empty; dataObject itself must not be null.
        /// </summary>
        private string GetSelectedInstrument(DataObject dataObject)
        {
            string instrument = string.Empty;

            if (dataObject.ContainsFieldLists() == true)
            {
                if (dataObject.GetFieldLists().Instruments.Length > 0)
                {
                    instrument = dataObject.GetFieldLists().Instruments[0];
                }
            }

            return instrument;
        }

        /// <summary>
        /// Returns the control hosted in the dock pane of the given control only when that control
        /// is a QuickAccessPanel; in every other case it logs and returns null.
        /// </summary>
        private QuickAccessPanel GetQuickAccessPanelForControl(System.Windows.Forms.Control control)
        {
            QuickAccessPanel quickAccessPanel = null;

            DockableControlPane dockableControlPane = GetDockPaneForControl(control);

            if ((dockableControlPane != null) && (dockableControlPane.Control != null))
            {
                if (dockableControlPane.Control is QuickAccessPanel)
                {
                    quickAccessPanel = dockableControlPane.Control as QuickAccessPanel;
                }
            }

            if (quickAccessPanel == null) { MarketManager.Core.AppUtils.Logger.Info("Could not find QuickAccessPanel for control: " + control); }

            return quickAccessPanel;
        }

        /// <summary>
        /// Same as the three-argument overload with the auto-size mode left at NotSet.
        /// </summary>
        public Control ShowControl(ControlType controlType, DataObject dataObject)
        {
            // default value
            ControlAutoSizeMode autoSize = ControlAutoSizeMode.NotSet;

            return ShowControl(controlType, dataObject, autoSize);
        }

        /// <summary>
        /// When CreateControl yields null, for example for PriceWatcher or Contact, nothing is
        /// added to the workspace and null is returned.
        /// </summary>
        public Control ShowControl(ControlType controlType, DataObject dataObject, ControlAutoSizeMode autoSizeMode)
        {
            Control targetControl = CreateControl(controlType, dataObject, autoSizeMode);

            if (targetControl != null)
            {
                AddItemToWorkspace("", targetControl, true, true, controlType, dataObject);
            }

            return targetControl;
        }

        /// <summary>
        /// Builds the control for the given type and applies the standard style and the auto-size
        /// mode. When binding applies, it then sets the first content in a fixed order of
        /// precedence: the data object, then the toolbar text, then the worksheet composite key.
        /// </summary>
        public Control CreateControl(ControlType controlType, DataObject dataObject, ControlAutoSizeMode autoSizeMode)
        {
            //
            // QuickAccess controls are not bound to avoid them to disappear when they are still used at another place.
            //

            bool bindToWorksheet = true;

            Control targetControl = null;

            // Resolved for every type, but used only by the reflection fallback in the default
            // branch.
            Type t = GetType(controlType);

            switch (controlType)
            {
                // SearchBox, News2 and GalsatoCmsPdfDisplay are created unbound, so none of the
                // instrument assignment below runs for them.
                case ControlType.SearchBox:
                    bindToWorksheet = false;
                    targetControl = CreateNewsSearch();
                    break;
                // PriceWatcher and Contact open their own windows and leave targetControl null, so
                // the caller adds nothing to a worksheet.
                case ControlType.PriceWatcher:
                    ShowAlertWindow(dataObject);
                    break;
                case ControlType.Contact:
                    ShowContactForm(dataObject);
                    break;
                case ControlType.Chart:
                case ControlType.Chart2:
                case ControlType.HistoricalChart:
                    // The third argument is true except in replace-control mode.
                    targetControl = AddChart(controlType, dataObject, (!m_isReplaceControlMode));
                    break;
                case ControlType.News:
                    targetControl = CreateNewsWindow();
                    break;
                case ControlType.News2:
                    bindToWorksheet = false;
                    targetControl = CreateNewsWindow();
                    ((NewsControl)targetControl).CompositeInstrumentEnabled = false;
                    break;
                case ControlType.WarrantMatrixStrikeMaturity:
                    targetControl = CreateWarrantMatrixStrikeMaturity(true);
                    break;
                case ControlType.WarrantMatrixMaturityStrike:
                    targetControl = CreateWarrantMatrixStrikeMaturity(false);
                    break;
                case ControlType.TopInstruments:
                    targetControl = CreateTopInstrumentsControl(dataObject);
                    break;
                case ControlType.GalsatoCmsPdfDisplay:
                    bindToWorksheet = false;
                    targetControl = CreateGalsatoDzCmsPdfViewerControl(dataObject);
                    break;
                case ControlType.AdminBrowser:
                    targetControl = CreateAdminBrowser(dataObject);
                    break;
                default:

                    // The fallback needs a public parameterless constructor; a construction
                    // exception is logged and gives null, and an instance that is not a Control is
                    // dropped.
                    if (t != null)
                    {
                        try
                        {
                            Object instance = Activator.CreateInstance(t);

                            if (instance is Control)
                            {
                                targetControl = instance as Control;
                            }
                        }
                        catch (Exception ex)
                        {
                            MarketManager.Core.AppUtils.Logger.Info(ex);
                        }
                    }

                    break;
            }

            // Replace mode turns binding off for every control type, including those the switch
            // left bound.
            if (m_isReplaceControlMode == true)
            {
                bindToWorksheet = false;
            }

            // Styling needs both interfaces, because the style is chosen from the control's own
            // ControlType.
            if ((targetControl != null) && (targetControl is IStylable) && (targetControl is IControlType))
            {
                ApplyStandardStyle(targetControl as IStylable, (targetControl as IControlType).ControlType);
            }

            if (targetControl != null)
            {
                if (targetControl is IAutoSizeControl)
                {
                    ((IAutoSizeControl)targetControl).AutoSizeMode = autoSizeMode;
                }

                if (bindToWorksheet == true)
                {
                    // The user setting is read with a default of false when it is missing.
                    bool isInputPreferred = AppUtils.Settings.GetBool("TOOLBAR_INPUT_PREFERRED", false);
                    bool isInstrumentSet = false;
                    bool isDataObjectSet = false;
                    bool isCompositeSet = false;

                    // A data object is preferred only when it reports a valid create-control
                    // value; otherwise later steps may still pass it in.
                    if ((targetControl is ISetDataObjectControl) && (dataObject != null) && (dataObject.HasValidCreateControlValue == true))
                    {
                        (targetControl as ISetDataObjectControl).SetDataObject(dataObject);
                        isDataObjectSet = true;
                    }
                    else if (isInputPreferred == true)
                    {
                        // Passing true makes the helper check the preference again; it only
                        // assigns when the quick-search text is not empty.
                        isInstrumentSet = SetInstrumentForNewConmponentFromToolbarIfPreferred(targetControl, true);
                    }
                    else if ((isInputPreferred == false) &&
                             (!string.IsNullOrEmpty(GetSelectedWorksheet().WorkSheetKey)) &&
                             (targetControl is ICompositeInstrumentControl))
                    {
                        ApplyCompositeKey(targetControl);
                        isCompositeSet = true;
                    }

                    // If nothing has been assigned yet, the toolbar text is tried regardless of
                    // the preference.
                    if ((isDataObjectSet == false) && (isCompositeSet == false) && (isInstrumentSet == false))
                    {
                        isInstrumentSet = SetInstrumentForNewConmponentFromToolbarIfPreferred(targetControl, false);
                    }

                    // When no data object or instrument was set and the worksheet has a key, the
                    // composite key is applied; unlike the branch above, this step does not check
                    // for ICompositeInstrumentControl.
                    if ((isDataObjectSet == false) && (isInstrumentSet == false) && (!string.IsNullOrEmpty(GetSelectedWorksheet().WorkSheetKey)))
                    {
                        ApplyCompositeKey(targetControl);
                    }

                    // Last resort for a worksheet without a key: the data object is passed even
                    // without a valid create-control value. Example: preference off, empty key,
                    // empty quick-search text, so the data object ends up here.
                    if ((isDataObjectSet == false) && (isInstrumentSet == false) && (string.IsNullOrEmpty(GetSelectedWorksheet().WorkSheetKey)))
                    {
                        if ((targetControl is ISetDataObjectControl) && (dataObject != null))
                        {
                            (targetControl as ISetDataObjectControl).SetDataObject(dataObject);
                            isDataObjectSet = true;
                        }
                    }
                }
            }

            return targetControl;
        }

        /// <summary>
        /// Reads the type from the shared root tool, so every instance of one tool on any toolbar
        /// maps to the same type; any other root tool gives NotSet.
        /// </summary>
        private ControlType ControlTypeFromTool(Infragistics.Win.UltraWinToolbars.ToolBase tool)
        {
            ControlType EnumControlType = ControlType.NotSet;
            ToolBase rootTool = tool.SharedProps.RootTool;
            if (rootTool is ControlTypeThemeImageButtonTool)
            {
                EnumControlType = ((ControlTypeThemeImageButtonTool)rootTool).ControlType;
            }
            return EnumControlType;
        }

        /// <summary>
        /// Same as the three-argument overload with the auto-size mode left at NotSet.
        /// </summary>
        public Control CreateControl(ControlType controlType, DataObject dataObject)
        {
            // default value
            ControlAutoSizeMode autoSize = ControlAutoSizeMode.NotSet;

            return CreateControl(controlType, dataObject, autoSize);
        }

        /// <summary>
        /// Handles a toolbar click. A ToolbarDataObject's own ControlType takes priority over the
        /// type taken from the clicked tool; exceptions are logged and not rethrown.
        /// </summary>
        private void TryShowControl(ToolbarsHelper.ToolClickEventArgs eventargs, DataObject dataObject)
        {
            ControlType controlType = ControlType.NotSet;

            try
            {
                if (dataObject is ToolbarDataObject && (((ToolbarDataObject)dataObject).ControlType != ControlType.NotSet))
                {
                    controlType = ((ToolbarDataObject)dataObject).ControlType;
                }
                else
                {
                    controlType = ControlTypeFromTool(eventargs.Tool);
                }
                // if popupmenu is rootmenu, tool is popupmenutool and has a popupmenutag
                PopupMenuTool popupMenu = toolbarsHelper.GetRootPopupMenu(eventargs.Tool);

                if (controlType != ControlType.NotSet)
                {
                    //  We should not create a new worksheet just for the instrument:
                    //  If all worksheets are already locked. Instead, ShowControl creates a new control with no instrument:
                    //  Note: Includes empty worksheets since the user might be about to use it instead.
                    if (eventargs.Tool.Key.StartsWith("INSTRUMENT_SEND_TO_") == true)
                    {
                        Control targetControl = null;


                        //  Find the control in the current worksheet, otherwise other worksheets, otherwise a NEW control with no instrument:
                        BRANODOR.Workspace.Worksheet worksheet = GetSelectedWorksheet();
                        int worksheetIndex = 0;
                        do
                        {

                            if (worksheet != null)
                            {
                                targetControl = FindControl(worksheet, ControlTypeFromTool(eventargs.Tool));
                                worksheet = null;
                            }

                            if (targetControl == null && WorksheetList.Count > worksheetIndex)
                            {
                                if (WorksheetList[worksheetIndex] == GetSelectedWorksheet())
                                {
                                    //  The current selected worksheet was already searched, so it is skipped:
                                    worksheetIndex++;
                                }

                                if (WorksheetList.Count > worksheetIndex)
                                {
                                    worksheet = WorksheetList[worksheetIndex];
                                }

                            }

                            worksheetIndex++;
                        }
                        while (worksheet != null);

                        //  We actually found one to send to (Watchlist, Chain, Quotelist) or a "default one", so we use that one:
                        if (targetControl != null)
                        {
                            //  Configure and abort:
                            if (targetControl is ISetDataObjectControl)
                            {
                                ((ISetDataObjectControl)targetControl).SetDataObject(dataObject);
                                eventargs.Handled = true;
                                return;
                            }
                        }
                        else
                        {
                            //  Ignore the choice: We always open a NEW control. The old logic would overwrite the control in the selected or random sheet:
                            targetControl = ShowControl(controlType, dataObject, ControlAutoSizeMode.ShowAllControls);
                            return;
                        }

                    }


                    // The root popup's tag decides between reusing a window and opening a new
                    // control.
                    if (popupMenu != null && popupMenu.Tag != null && popupMenu.Tag is PopupMenuTag)
                    {
                        PopupMenuTag popupTag = popupMenu.Tag as PopupMenuTag;

                        // When the reuse setting exists but is false, no control is shown, yet
                        // Handled is still set below.
                        if (popupTag.ContainsSetting(PopupMenuTag.SettingKey.ResuableControl) == true)
                        {
                            bool isReuseControl = false;

                            popupTag.GetValue<bool>(PopupMenuTag.SettingKey.ResuableControl, ref isReuseControl);

                            if (isReuseControl == true)
                            {
                                // Replacement uses the tool's type, not the type resolved from the
                                // data object.
                                ReplaceWindowContent(ControlTypeFromTool(eventargs.Tool), dataObject);
                            }
                        }
                        else
                        {
                            ShowControl(controlType, dataObject, ControlAutoSizeMode.ShowAllControls);
                        }
                    }
                    else
                    {
                        ShowControl(controlType, dataObject, ControlAutoSizeMode.ShowAllControls);
                    }

                    eventargs.Handled = true;
                }

                // These fixed keys are checked for every click, even one already handled above.
                switch (eventargs.Tool.Key)
                {
                    case "EXCEL":
                        StartExcel();
                        eventargs.Handled = true;
                        break;
                    case "OOCALC":
                        StartOpenOfficeCalc(); //Call OpenOffice calc!
                        eventargs.Handled = true;
                        break;
                    case "EXIT":
                        ExitApplication();
                        eventargs.Handled = true;
                        break;
                }
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info("Could not show control of type: " + controlType);
                AppUtils.Logger.Info(ex);
            }
        }

        /// <summary>
        /// Searches only GroupForm1 controls that sit directly on the worksheet's tab page and
        /// returns the first member of their ControlList whose type matches; returns null
        /// otherwise.
        /// </summary>
        private Control FindControl(BRANODOR.Workspace.Worksheet worksheet, ControlType toolEnum)
        {
            foreach (Control control in worksheet.Tab.TabPage.Controls)
            {
                if (control is GroupForm1)
                {
                    foreach (Control groupControl in ((GroupForm1)control).ControlList)
                    {
                        if (groupControl is IControlType)
                        {
                            if (((IControlType)groupControl).ControlType == toolEnum)
                            {
                                return groupControl;
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns true only when the quick-search text was assigned. With checkPreferred true it
        /// acts only if the toolbar-input setting is on; with false it always tries.
        /// </summary>
        private bool SetInstrumentForNewConmponentFromToolbarIfPreferred(Control newControl, bool checkPreferred)
        {
            // the return value means that we set the instrument from the toolbar component
            bool success = false;

            bool isInputPreferred = AppUtils.Settings.GetBool("TOOLBAR_INPUT_PREFERRED", false);

            // The setting is read afresh here instead of being taken from the caller.
            if ((checkPreferred == true & isInputPreferred == true) || (checkPreferred == false))
            {
                string possibleInstrument = GetPossibleInstrumentFromToolbar();

                if (!string.IsNullOrEmpty(possibleInstrument))
                {
                    if (newControl is IInstrumentControl)
                    {
                        ((IInstrumentControl)newControl).Instrument = possibleInstrument.ToUpper();
                        success = true;
                    }
                    else if (newControl is ISetDataObjectControl && !string.IsNullOrEmpty(possibleInstrument))
                    {
                        DataObject dataObject = new DataObject();
                        FieldLists fieldLists = new FieldLists(possibleInstrument);

                        dataObject.SetFieldLists(fieldLists);
                        dataObject.SetData(typeof(string), possibleInstrument);
                        dataObject.SetInputFromToolbar(true);

                        // The watchlist and chain checks are independent, so text matching both
                        // sets both symbols.
                        if (WatchlistUtils.IsWatchlistInstrument(possibleInstrument) == true)
                        {
                            dataObject.SetWatchlistSymbol((WatchlistSymbol)possibleInstrument);
                        }

                        if (ChainUtils.IsChainInstrument(possibleInstrument) == true)
                        {
                            dataObject.SetChainSymbol((ChainSymbol)possibleInstrument);
                        }

                        ((ISetDataObjectControl)newControl).SetDataObject(dataObject);
                        success = true;
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Returns the quick-search box text in upper case, or an empty string when that tool does
        /// not exist.
        /// </summary>
        private string GetPossibleInstrumentFromToolbar()
        {
            string possibleInstrument = string.Empty;

            if (toolbarsManager.Tools.Exists("TB_QUICK_SEARCH"))
            {
                possibleInstrument = (toolbarsManager.Tools["TB_QUICK_SEARCH"] as TextBoxTool).Text.ToUpper();
            }

            return possibleInstrument;
        }

        /// <summary>
        /// Tool creation is delegated entirely to toolbarCreator.
        /// </summary>
        public ToolBase CreateTool(UltraToolbarsManager toolbarsManager, string key)
        {
            return toolbarCreator.CreateTool(toolbarsManager, key);
        }
        #endregion


        // ###############################################
        // ##                                           ##  
        // ##  INTERNAL                                 ##  
        // ##                                           ##  
        // ###############################################
        // 

        #region INTERNAL

        #region SNAPSHOT

        ToolBase RefreshSnapshotTool
        {
            // Returns the refresh tool, or null when it does not exist or the lookup throws;
            // exceptions are swallowed.
            get
            {
                try
                {
                    string ToolKey = "SNAPSHOT_REFRESH";

                    if (this.toolbarsManager.Tools.Exists(ToolKey) == true)
                    {
                        return this.toolbarsManager.Tools[ToolKey];
                    }
                }
                catch
                {
                }

                return null;
            }
        }

        /// <summary>
        /// Does nothing when the tool is missing.
        /// </summary>
        void SetRefreshSnapshotToolEnabled(bool value)
        {
            ToolBase tool = RefreshSnapshotTool;

            if (tool != null)
            {
                tool.SharedProps.Enabled = value;
            }
        }

        /// <summary>
        /// The tool is enabled only while the field server reports snapshot instruments.
        /// </summary>
        void SetRefreshSnapshotToolEnabled()
        {
            SetRefreshSnapshotToolEnabled(dataCore.FieldServer.HasSnapshotInstruments);
        }



        /// <summary>
        /// The timer is one-shot: each tick stops it and then re-evaluates whether the tool should
        /// be enabled.
        /// </summary>
        private void timRefreshSnapshot_Tick(object sender, EventArgs e)
        {
            this.timRefreshSnapshot.Enabled = false;

            SetRefreshSnapshotToolEnabled();
        }

        /// <summary>
        /// Disables the tool, refreshes if there are snapshot instruments, and starts the timer.
        /// With the 1000 ms interval, the tool comes back about a second later if instruments
        /// remain.
        /// </summary>
        void RefreshSnapshotData()
        {
            SetRefreshSnapshotToolEnabled(false);

            if (dataCore.FieldServer.HasSnapshotInstruments)
            {
                dataCore.FieldServer.RefreshSnapshotInstruments();
            }

            this.timRefreshSnapshot.Enabled = true;
        }

        #endregion

        #endregion

        /// <summary>
        /// Builds the status bar, the explorer bar with its two groups, the split panel, the four
        /// toolbar dock areas and the two timers. Each component is configured between
        /// BeginInit/SuspendLayout and EndInit/ResumeLayout, so layout runs once at the end. T_GC
        /// fires every 120000 ms, marshalled to the form's thread, and the form name comes from
        /// traceClassId.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel STATUSBAR_MAINPANEL_1 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel STATUSBAR_MAINPANEL_2 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup1 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup2 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            this.P_BANKORDNER = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
            this.P_FIELDMAP_NAVIGATOR = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
            this.STATUSBAR = new Infragistics.Win.UltraWinStatusBar.UltraStatusBar();
            this.OPEN_DIALOG = new System.Windows.Forms.OpenFileDialog();
            this.SAVE_DIALOG = new System.Windows.Forms.SaveFileDialog();
            this.T_GC = new System.Timers.Timer();
            
            this.SAVE_DIALOG_LAYOUT = new System.Windows.Forms.SaveFileDialog();
            this.OPEN_DIALOG_LAYOUT = new System.Windows.Forms.OpenFileDialog();
            this.MainForm_Fill_Panel = new System.Windows.Forms.Panel();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.explorerBar = new MarketManager.Ui.Look.Controls.ThemeExplorerBar();
            this._MainForm_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.toolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._MainForm_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._MainForm_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._MainForm_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            
            
            this.defaultLookAndFeel1 = new DevExpress.LookAndFeel.DefaultLookAndFeel(this.components);
            this.timRefreshSnapshot = new System.Windows.Forms.Timer(this.components);
            
            ((System.ComponentModel.ISupportInitialize)(this.STATUSBAR)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.T_GC)).BeginInit();
            this.MainForm_Fill_Panel.SuspendLayout();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.explorerBar)).BeginInit();
            this.explorerBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).BeginInit();
            this.SuspendLayout();
            // 
            // P_BANKORDNER
            // 
            resources.ApplyResources(this.P_BANKORDNER, "P_BANKORDNER");
            this.P_BANKORDNER.Name = "P_BANKORDNER";
            // 
            // P_FIELDMAP_NAVIGATOR
            // 
            resources.ApplyResources(this.P_FIELDMAP_NAVIGATOR, "P_FIELDMAP_NAVIGATOR");
            this.P_FIELDMAP_NAVIGATOR.Name = "P_FIELDMAP_NAVIGATOR";
            // 
            // STATUSBAR
            // 
            this.STATUSBAR.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.STATUSBAR.BorderStylePanel = Infragistics.Win.UIElementBorderStyle.None;
            resources.ApplyResources(this.STATUSBAR, "STATUSBAR");
            this.STATUSBAR.InterPanelSpacing = 1;
            this.STATUSBAR.Name = "STATUSBAR";
            this.STATUSBAR.Padding = new Infragistics.Win.UltraWinStatusBar.UIElementMargins(0, 0, 0, 0);
            STATUSBAR_MAINPANEL_1.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Spring;
            STATUSBAR_MAINPANEL_2.Key = "MARKETSERVER";
            STATUSBAR_MAINPANEL_2.Style = Infragistics.Win.UltraWinStatusBar.PanelStyle.ControlContainer;
            STATUSBAR_MAINPANEL_2.Width = 684;
            this.STATUSBAR.Panels.AddRange(new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel[] {
            STATUSBAR_MAINPANEL_1,
            STATUSBAR_MAINPANEL_2});
            this.STATUSBAR.SizeGripVisible = Infragistics.Win.DefaultableBoolean.False;
            // 
            // OPEN_DIALOG
            // 
            resources.ApplyResources(this.OPEN_DIALOG, "OPEN_DIALOG");
            // 
            // SAVE_DIALOG
            // 
            resources.ApplyResources(this.SAVE_DIALOG, "SAVE_DIALOG");
            this.SAVE_DIALOG.FilterIndex = 2;
            // 
            // T_GC
            // 
            this.T_GC.Interval = 120000D;
            this.T_GC.SynchronizingObject = this;
          
            // 
            // SAVE_DIALOG_LAYOUT
            // 
            resources.ApplyResources(this.SAVE_DIALOG_LAYOUT, "SAVE_DIALOG_LAYOUT");
            // 
            // MainForm_Fill_Panel
            // 
            this.MainForm_Fill_Panel.Controls.Add(this.splitContainer);
            this.MainForm_Fill_Panel.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.MainForm_Fill_Panel, "MainForm_Fill_Panel");
            this.MainForm_Fill_Panel.Name = "MainForm_Fill_Panel";
            // 
            // splitContainer
            // 
            resources.ApplyResources(this.splitContainer, "splitContainer");
            this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.explorerBar);
            // 
            // explorerBar
            // 
            this.explorerBar.Controls.Add(this.P_FIELDMAP_NAVIGATOR);
            this.explorerBar.Controls.Add(this.P_BANKORDNER);
            resources.ApplyResources(this.explorerBar, "explorerBar");
            ultraExplorerBarGroup1.Container = this.P_BANKORDNER;
            ultraExplorerBarGroup1.Settings.NavigationPaneCollapsedGroupAreaText = "Navigator";
            resources.ApplyResources(ultraExplorerBarGroup1, "ultraExplorerBarGroup1");
            ultraExplorerBarGroup1.ForceApplyResources = "";
            ultraExplorerBarGroup2.Container = this.P_FIELDMAP_NAVIGATOR;
            ultraExplorerBarGroup2.Key = "FIELDMAP";
            ultraExplorerBarGroup2.Settings.NavigationPaneCollapsedGroupAreaText = "Feldliste";
            resources.ApplyResources(ultraExplorerBarGroup2, "ultraExplorerBarGroup2");
            ultraExplorerBarGroup2.ForceApplyResources = "";
            this.explorerBar.Groups.AddRange(new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup[] {
            ultraExplorerBarGroup1,
            ultraExplorerBarGroup2});
            this.explorerBar.GroupSettings.Style = Infragistics.Win.UltraWinExplorerBar.GroupStyle.ControlContainer;
            this.explorerBar.Name = "explorerBar";
            this.explorerBar.NavigationPaneExpansionMode = Infragistics.Win.UltraWinExplorerBar.NavigationPaneExpansionMode.OnButtonClickOrSizeChanged;
            this.explorerBar.ShowDefaultContextMenu = false;
            this.explorerBar.Style = Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarStyle.OutlookNavigationPane;
            this.explorerBar.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.explorerBar.ViewStyle = Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarViewStyle.Office2007;

            this.explorerBar.NavigationPaneCollapsed += new System.EventHandler(this.explorerBar_NavigationPaneCollapsed);
            this.explorerBar.NavigationPaneCollapsing += new Infragistics.Win.UltraWinExplorerBar.NavigationPaneCollapsingEventHandler(this.explorerBar_NavigationPaneCollapsing);
            this.explorerBar.NavigationPaneExpanding += new Infragistics.Win.UltraWinExplorerBar.NavigationPaneExpandingEventHandler(this.explorerBar_NavigationPaneExpanding);
            // 
            // _MainForm_Toolbars_Dock_Area_Left
            // 
            this._MainForm_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._MainForm_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._MainForm_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._MainForm_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._MainForm_Toolbars_Dock_Area_Left, "_MainForm_Toolbars_Dock_Area_Left");
            this._MainForm_Toolbars_Dock_Area_Left.Name = "_MainForm_Toolbars_Dock_Area_Left";
            this._MainForm_Toolbars_Dock_Area_Left.ToolbarsManager = this.toolbarsManager;
            // 
            // toolbarsManager
            // 
            this.toolbarsManager.DesignerFlags = 1;
            this.toolbarsManager.DockWithinContainer = this;
            this.toolbarsManager.DockWithinContainerBaseType = typeof(System.Windows.Forms.Form);
            this.toolbarsManager.ShowFullMenusDelay = 500;

            // 
            // _MainForm_Toolbars_Dock_Area_Right
            // 
            this._MainForm_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._MainForm_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._MainForm_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._MainForm_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._MainForm_Toolbars_Dock_Area_Right, "_MainForm_Toolbars_Dock_Area_Right");
            this._MainForm_Toolbars_Dock_Area_Right.Name = "_MainForm_Toolbars_Dock_Area_Right";
            this._MainForm_Toolbars_Dock_Area_Right.ToolbarsManager = this.toolbarsManager;
            // 
            // _MainForm_Toolbars_Dock_Area_Top
            // 
            this._MainForm_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._MainForm_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._MainForm_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._MainForm_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._MainForm_Toolbars_Dock_Area_Top, "_MainForm_Toolbars_Dock_Area_Top");
            this._MainForm_Toolbars_Dock_Area_Top.Name = "_MainForm_Toolbars_Dock_Area_Top";
            this._MainForm_Toolbars_Dock_Area_Top.ToolbarsManager = this.toolbarsManager;
            // 
            // _MainForm_Toolbars_Dock_Area_Bottom
            // 
            this._MainForm_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._MainForm_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._MainForm_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._MainForm_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._MainForm_Toolbars_Dock_Area_Bottom, "_MainForm_Toolbars_Dock_Area_Bottom");
            this._MainForm_Toolbars_Dock_Area_Bottom.Name = "_MainForm_Toolbars_Dock_Area_Bottom";
            this._MainForm_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.toolbarsManager;
            // 
            // timRefreshSnapshot
            // 
            this.timRefreshSnapshot.Interval = 1000;
            this.timRefreshSnapshot.Tick += new System.EventHandler(this.timRefreshSnapshot_Tick);
            // 
            // MainForm
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.MainForm_Fill_Panel);
            this.Controls.Add(this.STATUSBAR);
            this.Controls.Add(this._MainForm_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._MainForm_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._MainForm_Toolbars_Dock_Area_Bottom);
            this.Controls.Add(this._MainForm_Toolbars_Dock_Area_Top);
            this.Name = traceClassId;
            ((System.ComponentModel.ISupportInitialize)(this.STATUSBAR)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.T_GC)).EndInit();
            this.MainForm_Fill_Panel.ResumeLayout(false);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.explorerBar)).EndInit();
            this.explorerBar.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).EndInit();
            this.ResumeLayout(false);

        }
        #region IToolEventHandler Members

        /// <summary>
        /// Reconnects the control's data context to the feed; the control and its DataContext must
        /// not be null.
        /// </summary>
        public void ConnectControlToFeed(IDataContextOwner control)
        {
            control.DataContext.Reconnect();
        }

        /// <summary>
        /// Disconnects the control's data context from the feed; the control and its DataContext
        /// must not be null.
        /// </summary>
        public void DisconnectControlFromFeed(IDataContextOwner control)
        {
            control.DataContext.Disconnect();
        }


        /// <summary>
        /// Bounds combine the dock area's floating location with its size. A control without a dock
        /// pane gets properties with IsValid false.
        /// </summary>
        public ContainerProperties GetContainerProperties(Control control)
        {
            ContainerProperties properties = new ContainerProperties(false);

            DockableControlPane dockableControlPane = GetDockPaneForControl(control);

            if (dockableControlPane != null)
            {
                properties.Bounds = new Rectangle(dockableControlPane.DockAreaPane.FloatingLocation, dockableControlPane.DockAreaPane.Size);
                properties.IsValid = true;
            }

            return properties;
        }

        /// <summary>
        /// Invalid properties are ignored, so values read from an undocked control round-trip as a
        /// no-op.
        /// </summary>
        public void SetContainerProperties(Control control, ContainerProperties properties)
        {
            if (properties.IsValid)
            {
                ApplyContainerProperties(control, properties);
            }
        }

        #endregion

        #region IMainUi Members

        /// <summary>
        /// This IMainUi overload goes through controlCreator rather than the switch above and
        /// returns null when no creator is set.
        /// </summary>
        public Control CreateControl(ControlType controlType)
        {
            if (controlCreator != null)
            {
                return controlCreator.CreateControl(controlType);
            }
            return null;
        }
        #endregion
    }

    #endregion
}
