using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTree;

using MarketManager.Ui.Style;
using MarketManager.Ui.Controls;
using MarketManager.Ui.Tools;
using MarketManager.Ui.Look;
using MarketManager.Data.News;
using MarketManager.Data.Alert;

namespace MarketManager.Ui
{
    /// <summary>
    /// enthält den WinForms-Container der Anwendung.
    /// Dies ist unter .Net die Form-Klasse, die ein
    /// MDIParent ist.
    /// </summary>
    public interface IMainUi : IToolEventHandler , MarketManager.Data.IDataContextOwner
    {
        /// <summary>
        /// Main window contract used by controls and commands to create, show, print and persist
        /// controls.
        /// </summary>
        MarketManager.Data.DataCore DataCore { get; }
        ControlFileInfos ControlFileInfos { get; }
        ThemeManager ThemeManager { get; }
        Form ApplicationForm { get; }

        void ShowPopupMenu(string key, IToolEventHandler control, int horizontalOffset, int verticalOffset);
        void ShowPopupMenu(string key, IToolEventHandler control);
        bool TryGetTool(string key, out ToolBase tool);
        /// <summary>
        /// Maps a control type to its implementing .NET type.
        /// </summary>
        Type GetType(ControlType controlType);

        /// <summary>
        /// Creates the control without showing it; ShowControl also displays it and is what remote
        /// commands use.
        /// </summary>
        Control CreateControl(ControlType controlType, DataObject dataObject);
        Control ShowControl(ControlType controlType, DataObject dataObject);
        ToolBase CreateTool(UltraToolbarsManager toolbarsManager, string key);

        void PrintControl(IReportControl control);
        void ExportControlAsImage(IReportExportableControl control);

        void AutoSizeRequest(Control control, Size newSize);

        void SetWindowTitle(Control control, string title);
        void SetWindowTitleWithControlName(Control control, string title);
        void ShowControlInForm(Control control);

        void SetCompositeInstrument(string instrument);
        void HandleToolClick(Control popupControl, ToolbarsHelper.ToolClickEventArgs eventargs, DataObject dataObject = null);
        void HandleBeforeToolDrowpDown(Control popupControl, ToolbarsHelper.BeforeToolDropDownEventArgs eventargs, DataObject dataObject);
        void HandleToolKeyDown(ToolKeyEventArgs e);
        ToolbarsCreator ToolbarsCreator { get; }
        
        #region Serialisierung/Deserialisierung von Controls

        /// <summary>
        /// Replaces a control with one deserialized from a string; wasConverted reports whether the
        /// stored format had to be converted.
        /// </summary>
        bool DeserializeAndReplaceControl(Control controlToReplace, Type controlType, string serialization, out Control newControl, out bool wasConverted);

        #region andockbares Layout von Controls

        /// <summary>
        /// Dock layout is stored per control type.
        /// </summary>
        bool LoadLayout(IStylable stylable, ControlType controlType);
        string SaveLayout(IStylable stylable, ControlType controlType);

        #endregion

        #endregion

        #region neue Bookmarks

        void SaveAsNewBookmark(ISerializableControl control);
        void UpdateBookmark(ISerializableControl control, bool updateGlobal);
        /// <summary>
        /// The overload with an out exception lets the caller choose whether a failed update shows
        /// a message.
        /// </summary>
        void UpdateBookmark(ISerializableControl control, bool updateGlobal, bool showMessageOnUpdateException, out Exception updateException);
        #endregion

        bool IsToolPermissioned(string toolName);
        bool IsControlPermissioned(ControlType controlType);
        /// <summary>
        /// Feed connect and disconnect come in pairs; a control connected here must be disconnected
        /// before disposal.
        /// </summary>
        void ConnectControlToFeed(MarketManager.Data.IDataContextOwner control);
        void DisconnectControlFromFeed(MarketManager.Data.IDataContextOwner control);

        ContainerProperties GetContainerProperties(Control control);
        void SetContainerProperties(Control control, ContainerProperties properties);

        /// <summary>
        /// Overload without a DataObject.
        /// </summary>
        Control CreateControl(ControlType controlType);

        /// <summary>
        /// refreshed das Dock-Fenster des übergebenen Controls.
        /// </summary>
        /// <param name="control"></param>
        void RefreshDockWindow(Control control);

        /// <summary>
        /// schließt das Dock-Fenster des übergebenen Controls.
        /// </summary>
        /// <param name="control"></param>
        void CloseDockWindow(Control control);


        #region Events

        /// <summary>
        /// Workspace-EventHandler für die Notifizierung in der Sidebar.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        void OnWorkspaceItemChanged(object sender, WorkspaceItemHasChangedEventArgs eventArgs);

        #endregion

        #region NewsAlert


        IAlertConverter AlertConverter { get; }

        /// <summary>
        /// sichert die übergebenen Suchparameter über einen neuen, in dieser Methode erzeugten News-Alert
        /// </summary>
        void ApplyNewsAsNewsAlert(string caption, NewsSearchParameters newsSearchParameters);

        /// <summary>
        /// verwendet die übergebene Id für das Aktivieren des Bookmarks
        /// </summary>
        /// <param name="newsAlertId"></param>
        /// <returns></returns>
        bool TrySwitchToNews_ByNewsAlertId(Guid newsAlertId);

        /// <summary>
        /// löscht den verwendeten News-Alert mit der übergebenen Id
        /// </summary>
        /// <param name="newsAlertId"></param>
        void DeleteNewsAlert(Guid newsAlertId);

        /// <summary>
        /// aktualisiert den verwendeten News-Alert (gibt die übergebenen Suchparameter wieder)
        /// </summary>
        void UpdateNewsAlert(Guid newsAlertId, string caption, NewsSearchParameters newsSearchParameters);

        /// <summary>
        /// laden und update der "einmalig angezeigten" News
        /// </summary>
        /// <param name="newsSearchParameters"></param>
        void UpdateNewsAlertInNewsControl(NewsSearchParameters newsSearchParameters);

        /// <summary>
        /// prüft und gibt das übergebene NewsAlertItem zurück
        /// </summary>
        bool TryFindNewsAlert(Guid newsAlertId, out NewsAlertItem newsAlertItem);

        /// <summary>
        /// öffnet ein News-Control
        /// </summary>
        void ShowNewsControl(NewsSearchParameters newsSearchParameters);
        #endregion

        #region BankTree
        UltraTreeNode GetBankTreeNodeFromId(string id);
        void ActivateBankTreeNode(UltraTreeNode node);
        #endregion

        /// <summary>
        /// Index of the selected watchlist.
        /// </summary>
        int GetSelectedWatchlistIndex();

        /// <summary>
        /// STOPs filter WM_KEYUP.
        /// </summary>
        void StopMessageFilterWmKeyup();

        /// <summary>
        /// RESTARTs filter WM_KEYUP.
        /// </summary>
        void RestartMessageFilterWmKeyup();
    }
}
