/*
 * Implements the main-window host interface for tests, so code that reaches its host through
 * MainUi.Instance finds a theme manager, a data core, a toolbars creator and a tool lookup. A test
 * builds it with a form, a theme manager and a data core, assigns ToolbarsCreator and
 * ToolbarsManager afterwards, and installs it as MainUi.Instance for the length of the test. Tool
 * clicks routed with a popup control are recorded in ClickedTools, and window titles are recorded
 * in WindowTitles, so assertions can inspect what the code under test asked of its host. All other
 * members either do nothing or throw NotSupportedException, so a test that reaches one of the
 * throwing members fails at once.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTree;
using MarketManager.Data;
using MarketManager.Data.Alert;
using MarketManager.Data.News;
using MarketManager.Ui;
using MarketManager.Ui.Controls;
using MarketManager.Ui.Look;
using MarketManager.Ui.Style;
using MarketManager.Ui.Tools;
using DataObject = MarketManager.Ui.DataObject;

namespace MarketManager.Tests.Ui
{
    /// <summary>
    /// The host that 022's MainForm is to the windows (MainUi.Instance): its theme manager, data
    /// core, toolbars creator and tool permissions, and the tool clicks it receives. The other
    /// services are not used by the tests.
    /// </summary>
    public class TestMainUi : IMainUi
    {
        /// <summary>
        /// Keys of the tools clicked through the three-argument HandleToolClick, in click order.
        /// Duplicates are kept, so two clicks on the same tool appear twice.
        /// </summary>
        public readonly List<string> ClickedTools = new List<string>();

        /// <summary>
        /// Nothing checks the arguments for null: the theme test passes a null data core, and only
        /// members that dereference a value would fail on it.
        /// </summary>
        public TestMainUi(Form form, ThemeManager themeManager, DataCore dataCore)
        {
            ApplicationForm = form;
            ThemeManager = themeManager;
            DataCore = dataCore;
        }

        public DataCore DataCore { get; private set; }
        public ThemeManager ThemeManager { get; private set; }
        public Form ApplicationForm { get; private set; }
        /// <summary>
        /// Assigned after construction because a ToolbarsCreator is built over a toolbars manager
        /// first. IsToolPermissioned and CreateTool dereference it, so calling either before it is
        /// assigned throws NullReferenceException.
        /// </summary>
        public ToolbarsCreator ToolbarsCreator { get; set; }
        public ControlFileInfos ControlFileInfos { get; set; }

        /// <summary>
        /// Permission checks and tool creation are forwarded to ToolbarsCreator, so the host
        /// answers by the same rules the toolbars were built from.
        /// </summary>
        public bool IsToolPermissioned(string toolName) { return ToolbarsCreator.IsToolPermissioned(toolName); }
        public ToolBase CreateTool(UltraToolbarsManager toolbarsManager, string key) { return ToolbarsCreator.CreateTool(toolbarsManager, key); }

        public void HandleToolClick(Control popupControl, ToolbarsHelper.ToolClickEventArgs eventargs, DataObject dataObject)
        {
            // Only the tool key is kept. The popup control and data object are ignored, and this
            // is the only click overload that records anything.
            ClickedTools.Add(eventargs.Tool.Key);
        }

        public bool IsDisposed { get { return false; } }
        /// <summary>
        /// The single-argument click, dropdown, value and key handlers are empty, so those events
        /// reach the host without effect.
        /// </summary>
        public void HandleToolClick(ToolbarsHelper.ToolClickEventArgs e) { }
        public void HandleBeforeToolDropdown(BeforeToolDropdownEventArgs e) { }
        public void HandleAfterToolCloseup(ToolDropdownEventArgs e) { }
        public void HandleToolValueChanged(ToolEventArgs e) { }
        public void HandleBeforeToolDrowpDown(Control popupControl, ToolbarsHelper.BeforeToolDropDownEventArgs eventargs, DataObject dataObject) { }
        public void HandleToolKeyDown(ToolKeyEventArgs e) { }

        /// <summary>
        /// The accessors discard subscribers, so the dispose notifications never reach anyone.
        /// </summary>
        public event EventHandler BeforeDispose { add { } remove { } }
        public event EventHandler AfterDispose { add { } remove { } }
        public DataContext DataContext { get { throw new NotSupportedException(); } }
        public void ShowPopupMenu(string key, IToolEventHandler control, int horizontalOffset, int verticalOffset) { throw new NotSupportedException(); }
        public void ShowPopupMenu(string key, IToolEventHandler control) { throw new NotSupportedException(); }
        /// <summary>The main window's toolbars manager, holding every tool of Tools.xml (as MainForm's).</summary>
        public UltraToolbarsManager ToolbarsManager { get; set; }
        /// <summary>
        /// The out parameter is set to null first because the short-circuit on a missing manager
        /// returns false without calling TryGetTool. Otherwise the lookup is delegated to
        /// ToolbarsHelper.TryGetTool over the manager's tool collection.
        /// </summary>
        public bool TryGetTool(string key, out ToolBase tool) { tool = null; return ToolbarsManager != null && ToolbarsHelper.TryGetTool(ToolbarsManager.Tools, key, out tool); }
        public Type GetType(ControlType controlType) { throw new NotSupportedException(); }
        public Control CreateControl(ControlType controlType, DataObject dataObject) { throw new NotSupportedException(); }
        public Control ShowControl(ControlType controlType, DataObject dataObject) { throw new NotSupportedException(); }
        public void PrintControl(IReportControl control) { throw new NotSupportedException(); }
        public void ExportControlAsImage(IReportExportableControl control) { throw new NotSupportedException(); }
        public void AutoSizeRequest(Control control, Size newSize) { throw new NotSupportedException(); }
        /// <summary>
        /// Keeps the last title set for each control: SetWindowTitle writes through the indexer, so
        /// a repeated call for the same control overwrites the title instead of throwing on a
        /// duplicate key.
        /// </summary>
        public readonly Dictionary<Control, string> WindowTitles = new Dictionary<Control, string>();
        public void SetWindowTitle(Control control, string title) { WindowTitles[control] = title; }
        public void SetWindowTitleWithControlName(Control control, string title) { throw new NotSupportedException(); }
        public void ShowControlInForm(Control control) { throw new NotSupportedException(); }
        public void SetCompositeInstrument(string instrument) { throw new NotSupportedException(); }
        public bool DeserializeAndReplaceControl(Control controlToReplace, Type controlType, string serialization, out Control newControl, out bool wasConverted) { throw new NotSupportedException(); }
        public bool LoadLayout(IStylable stylable, ControlType controlType) { throw new NotSupportedException(); }
        public string SaveLayout(IStylable stylable, ControlType controlType) { throw new NotSupportedException(); }
        public void SaveAsNewBookmark(ISerializableControl control) { throw new NotSupportedException(); }
        public void UpdateBookmark(ISerializableControl control, bool updateGlobal) { throw new NotSupportedException(); }
        public void UpdateBookmark(ISerializableControl control, bool updateGlobal, bool showMessageOnUpdateException, out Exception updateException) { throw new NotSupportedException(); }
        public bool IsControlPermissioned(ControlType controlType) { throw new NotSupportedException(); }
        public void ConnectControlToFeed(IDataContextOwner control) { throw new NotSupportedException(); }
        public void DisconnectControlFromFeed(IDataContextOwner control) { throw new NotSupportedException(); }
        public ContainerProperties GetContainerProperties(Control control) { throw new NotSupportedException(); }
        public void SetContainerProperties(Control control, ContainerProperties properties) { throw new NotSupportedException(); }
        public Control CreateControl(ControlType controlType) { throw new NotSupportedException(); }
        public void RefreshDockWindow(Control control) { throw new NotSupportedException(); }
        public void CloseDockWindow(Control control) { throw new NotSupportedException(); }
        public void OnWorkspaceItemChanged(object sender, WorkspaceItemHasChangedEventArgs eventArgs) { throw new NotSupportedException(); }
        public IAlertConverter AlertConverter { get { throw new NotSupportedException(); } }
        public void ApplyNewsAsNewsAlert(string caption, NewsSearchParameters newsSearchParameters) { throw new NotSupportedException(); }
        public bool TrySwitchToNews_ByNewsAlertId(Guid newsAlertId) { throw new NotSupportedException(); }
        public void DeleteNewsAlert(Guid newsAlertId) { throw new NotSupportedException(); }
        public void UpdateNewsAlert(Guid newsAlertId, string caption, NewsSearchParameters newsSearchParameters) { throw new NotSupportedException(); }
        public void UpdateNewsAlertInNewsControl(NewsSearchParameters newsSearchParameters) { throw new NotSupportedException(); }
        public bool TryFindNewsAlert(Guid newsAlertId, out NewsAlertItem newsAlertItem) { throw new NotSupportedException(); }
        public void ShowNewsControl(NewsSearchParameters newsSearchParameters) { throw new NotSupportedException(); }
        public UltraTreeNode GetBankTreeNodeFromId(string id) { throw new NotSupportedException(); }
        public void ActivateBankTreeNode(UltraTreeNode node) { throw new NotSupportedException(); }
        public int GetSelectedWatchlistIndex() { throw new NotSupportedException(); }
        /// <summary>
        /// Pausing and resuming the key-up message filter are no-ops, so code that brackets its
        /// work with these calls runs unchanged.
        /// </summary>
        public void StopMessageFilterWmKeyup() { }
        public void RestartMessageFilterWmKeyup() { }
    }
}
