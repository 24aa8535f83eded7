/*
 * Moves controls between docked panes of the selected worksheet and separate top-level windows,
 * handles bookmark entries in the bank folder tree for a pane's content, sets pane and window
 * titles, and loads or saves style layouts and templates through file dialogs. Every floating
 * window opened here is recorded in externalWindows, and closing, retracting, titling and menu
 * preparation all consult that list. Layout and template file operations look up the directory and
 * extension for each ControlType in ControlFileInfos. Before a popup menu drops down,
 * HandleBeforeToolDrowpDown enables, hides or rebuilds its bookmark, link, field-copy and tab
 * items. That decision uses the pane's BankOrdnerId, write permissions from bankOrdnerTree and
 * whether the control sits in an external window.
 */
using Infragistics.Win;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinToolbars;
using MarketManager.Core;
using MarketManager.Data;
using MarketManager.Data.Bankordner;
using static MarketManager.Data.DataCore.Permissions;
using static MarketManager.Data.DataCore;
using MarketManager.Data.Fields;
using MarketManager.Data.Web;
using MarketManager.Ui.Bankordner;
using MarketManager.Ui.Chart;
using MarketManager.Ui.Controls;
using MarketManager.Ui.Look;
using MarketManager.Ui.Matrix;
using MarketManager.Ui.News;
using MarketManager.Ui.Search;
using MarketManager.Ui.Serialization;
using MarketManager.Ui.Style;
using MarketManager.Ui.Template;
using MarketManager.Ui.Tools;
using BRANODOR.Serialize;
using BRANODOR.Workspace;
using Infragistics.Win.UltraWinDock;
using MarketManager.Ui.Reporting;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;

namespace MarketManager.Ui.Frame
{
    public partial class MainForm : Form, IMainUi, IToolEventHandler, IDataContextOwner
    {
        #region IMainUi Members

        /// <summary>
        /// Detaches the pane content that holds the given control and reopens it in its own
        /// floating window at the pane's floating location. Nothing happens when the control is not
        /// inside a dock pane.
        /// </summary>
        public void ShowControlInForm(Control control)
        {
            DockableControlPane dockPane = GetDockPaneForControl(control);

            if (dockPane != null)
            {
                AppWindowProperties windowProperties = new AppWindowProperties();

                Control dockPaneControl = dockPane.Control;
                // The content's size is captured before it is detached from the pane, and set back
                // right after, so the new window is sized for the content as it was shown.
                Size dockPaneControlOriginalSize = dockPaneControl.Size;

                // Unterdrücken von AutoResize auf ursprüngliche Group
                GetSelectedWorksheet().GroupForm.SuspendLayout();

                // Aktuelle Control aus der Pane entfernen 
                dockPane.Control = null;

                // Aktuelle Größe der Control wieder einstellen
                dockPaneControl.Size = dockPaneControlOriginalSize;
                
                // Untable Windows Location muss explizit uebergeben werden
                windowProperties.AppX = dockPane.DockAreaPane.FloatingLocation.X;
                windowProperties.AppY = dockPane.DockAreaPane.FloatingLocation.Y;

                // The content was taken out of the pane above, so it already lives in the new form
                // when the now empty pane is closed afterwards.
                ShowControlInForm(dockPaneControl, dockPane.Text, windowProperties);

                // Pane schliessen
                GetSelectedWorksheet().GroupForm.ClosePane(dockPane);

                // Erlauben von AutoResize auf ursprüngliche Group
                GetSelectedWorksheet().GroupForm.ResumeLayout();
            }
        }

        /// <summary>
        /// Hosts the control fill-docked in a new top-level form that carries the main form's icon
        /// and the given title. The form is tracked in externalWindows, and its FormClosing is
        /// routed to form_FormClosing.
        /// </summary>
        private void ShowControlInForm(Control control, string title, AppWindowProperties windowProperties)
        {
            control.SuspendLayout();
            control.Dock = DockStyle.Fill;

            Form f = new Form {TopLevel = true};

            f.Icon = Icon;

            f.Text = title;
            // A negative width or height means no size was given, so the outer size is derived as
            // the content size plus the frame. Example: content 400x300 with a form of 300x300
            // whose display rectangle is 284x261 gives a frame of 16x39 and a window of 416x339.
            if (windowProperties.AppHeight < 0 || windowProperties.AppWidth < 0)
            {
                // Workaround der Grössenänderung auf Win7 (Win8/8.1 automatisch implementiert) 
                windowProperties.AppWidth = control.Size.Width + f.Size.Width - f.DisplayRectangle.Width;
                windowProperties.AppHeight = control.Size.Height + f.Size.Height - f.DisplayRectangle.Height;
            }

            f.Controls.Add(control);

            f.FormClosing += form_FormClosing;

            f.Show();

            // The window properties are applied only after Show, on the visible form.
            ApplyWindowProperties(windowProperties, ref f);

            // The content is the form's only child at this point, so Controls[0] is the control
            // just added. It is told once it is on screen.
            if (control is IDisplayedNotificationControl)
                (f.Controls[0] as IDisplayedNotificationControl).ControlDisplayed();
            externalWindows.Add(f);
            control.ResumeLayout();
        }

        /// <summary>
        /// Runs when a floating window closes. Only forms that are still tracked, and not the main
        /// form itself, are removed from the list and mark the workspace as changed.
        /// </summary>
        private void form_FormClosing(object sender, FormClosingEventArgs e)
        {
            if(sender is not Form form) return;
            if (form == this || !externalWindows.Contains(form)) return;
            externalWindows.Remove(form);
            HasChanged = true;
        }

        /// <summary>
        /// Moves the content of a floating window back into the workspace as a new item. It returns
        /// early when the control already sits in the main form or when its form does not host
        /// exactly one non-null child. When that child is a QuickAccessPanel, the panel's first
        /// child is the content that is moved.
        /// </summary>
        private void RetractControlFromForm(Control control)
        {
            if (control.FindForm() != null && control.FindForm() == this || control.FindForm().Controls.Count != 1 || control.FindForm().Controls[0] == null) return;
            Form form = control.FindForm();
            var newControl = control.FindForm().Controls[0];
            if (control.FindForm().Controls[0] is QuickAccessPanel)
            {
                newControl = newControl.Controls[0];
            }
            // The content's current size, with four extra pixels of height, is kept as the size
            // requested from AutoSizeRequest once the content is docked again.
            Size autoResizeSize = new Size(newControl.Width, newControl.Height + 4);
            AddItemToWorkspace(form.Text, newControl, true, false);
            // The moved content is told it is displayed again, as ShowControlInForm does after
            // opening a window.
            if (newControl is IDisplayedNotificationControl daNotificationControl)
                daNotificationControl.ControlDisplayed();

            if (form != null && !form.Equals(this))
            {
                // The handler is detached before Close, so this close does not pass through
                // form_FormClosing. The list entry is removed here directly instead.
                form.FormClosing -= form_FormClosing;
                form.Close();

                if (externalWindows.Contains(form))
                {
                    externalWindows.Remove(form);
                }
            }

            // Floating Pane fuer Key suchen
            DockableControlPane dockPane = GetDockPaneForControl(newControl);
            // The new pane takes the location of the window it came from, so floating it places it
            // where that window was. While the main form is minimized, the pane is floated right
            // away.
            dockPane.DockAreaPane.FloatingLocation = form.Location;

            AutoSizeRequest(newControl, autoResizeSize);
            if (WindowState == FormWindowState.Minimized)
            {
                dockPane.Float(true);
            }
        }

        public void SetCompositeInstrument(string instrument)
        {
            SetWorksheetCompositeKey(instrument);
        }

        /// <summary>
        /// Shows the popup menu with the given key for the control, shifted by the given offsets.
        /// The work is passed on to toolbarsHelper.
        /// </summary>
        public void ShowPopupMenu(string key, IToolEventHandler control, int horizontalOffset,
            int verticalOffset)
        {
            toolbarsHelper.Popup(key, control, horizontalOffset, verticalOffset);
        }

        public void DeletePopupControl()
        {
            toolbarsHelper.DeletePopupControl();
        }

        public void ShowPopupMenu(string key, IToolEventHandler control)
        {
            toolbarsHelper.Popup(key, control);
        }

        /// <summary>
        /// Creates a new bookmark for a control. The title is the QuickAccessPanel's PlainTitle
        /// when the control is in a dock pane, otherwise the control's own Text. The type stays
        /// Unknown unless the control implements IControlType.
        /// </summary>
        public void SaveAsNewBookmark(ISerializableControl control)
        {
            if (control is not Control clContorl) return;
            string title;

            var dockPane = GetDockPaneForControl(control as Control);
            Control controlInPanel = control as Control;
            if (controlInPanel == null)
                return;

            var controlType = ControlType.Unknown;
            if (dockPane != null)
            {
                // This hard cast requires the pane's control to be a QuickAccessPanel. Any other
                // type throws InvalidCastException.
                var quickAccessPanel = (QuickAccessPanel) dockPane.Control;
                title = quickAccessPanel.PlainTitle;
            }
            else
            {
                title = controlInPanel.Text;
            }

            if (controlInPanel is IControlType)
                controlType = (controlInPanel as IControlType).ControlType;

            bankOrdnerTree.CreateBookMark("0001", controlInPanel.GetType().FullName, controlType.ToString(), title,
                controlInPanel as ISerializableControl);
        }

        /// <summary>
        /// Shows messages on update failures and discards the returned exception.
        /// </summary>
        public void UpdateBookmark(ISerializableControl control, bool updateGlobal)
        {
            Exception updateException;
            UpdateBookmark(control, updateGlobal, true, out updateException);
        }

        /// <summary>
        /// Overwrites the existing bookmark that the control's QuickAccessPanel refers to by
        /// BankOrdnerId. It stops without writing when there is no panel or no dock pane, or when
        /// the id is empty (this case is logged). It also stops for a global entry while
        /// updateGlobal is false. updateException stays null unless UpdateBookMark sets it.
        /// </summary>
        public void UpdateBookmark(ISerializableControl control, bool updateGlobal, bool showMessageOnUpdateException, out Exception updateException)
        {
            updateException = null;

            if (control is not Control controlInPanel) return;
            var dockPane = GetDockPaneForControl(control as Control);
            var quickAccessPanel = GetQuickAccessPanelForControl(control as Control);

            bool succeed = true;

            if (quickAccessPanel == null) return;

            // quickAccessPanel is known to be non-null at this point.
            if (string.IsNullOrEmpty(quickAccessPanel.BankOrdnerId))
            {
                AppUtils.Logger.Info("Try to update a Bankordner entry with empty BankordnerID. Break execution.");
                succeed = false;
            }

            // Global entries are only checked, and then refused, when updateGlobal is false and no
            // earlier check has failed.
            if (!updateGlobal & succeed)
            {
                if (bankTreeData.IsGlobalEntry(quickAccessPanel.BankOrdnerId))
                {
                    succeed = false;
                }
            }

            if (dockPane == null || quickAccessPanel == null || !succeed) return;
            // Auf das Control das sich in der Dockinpane befindet hierarchisch nach unten suchen.
            // Controled kann durch Drag and Drop geändert worden sein.
            Control dockPaneControl = dockPane.Control.Controls[0];

            // Only content that implements both IControlType and ISerializableControl can be
            // written. Other content is skipped without a message. Unlike SaveAsNewBookmark, the
            // stored title here is the pane's Text.
            if (dockPaneControl is IControlType && dockPaneControl is ISerializableControl)
            {
                var controlType = (dockPaneControl as IControlType).ControlType;

                BankTree.UpdateBookMarkResult updateResult = bankOrdnerTree.UpdateBookMark(quickAccessPanel.BankOrdnerId, dockPaneControl.GetType().FullName,
                    controlType.ToString(), dockPane.Text, dockPaneControl as ISerializableControl, showMessageOnUpdateException, out updateException);

                CheckBookmarkUpdateResult(updateResult);
            }
        }

        /// <summary>
        /// When the control sits in a tracked floating window, that window's caption is set as
        /// well. The QuickAccessPanel's DefaultTitle is then set in either case.
        /// </summary>
        public void SetWindowTitle(Control control, string title)
        {
            if (control.FindForm() != null && !control.FindForm().Equals(this) && externalWindows.Contains(control.FindForm()))
            {
                control.FindForm().Text = title;
            }

            var quickAccessPanel = GetQuickAccessPanelForControl(control);
            SetWindowTitle(quickAccessPanel, title, false);
        }

        public void SetWindowTitle(DockableControlPane dockPane, string title)
        {
            if (dockPane != null && dockPane.Control is QuickAccessPanel)
                SetWindowTitle((QuickAccessPanel) dockPane.Control, title, false);
        }

        /// <summary>
        /// A null panel, for example from a control that is not in a pane, is ignored.
        /// </summary>
        public void SetWindowTitle(QuickAccessPanel quickAccessPanel, string title, bool includeControlName)
        {
            if (quickAccessPanel == null) return;
            quickAccessPanel.DefaultTitle = title;
        }

        public void SetWindowTitleWithControlName(Control control, string title)
        {
            var quickAccessPanel = GetQuickAccessPanelForControl(control);
            SetWindowTitle(quickAccessPanel, title, true);
        }

        /// <summary>
        /// Lets the user pick a layout file in the type's style directory and applies its whole
        /// text to the stylable. It returns true only after the file has been read and
        /// deserialized. Cancelling or passing ControlType.Unknown returns false, and read or
        /// deserialize errors are not caught here.
        /// </summary>
        public bool LoadLayout(IStylable stylable, ControlType controlType)
        {
            bool succeed = false;

            if (controlType != ControlType.Unknown)
            {
                string defaultFileName = ControlFileInfos[controlType].DefaultStyleFileName;
                string layoutDirectory = ControlFileInfos[controlType].StyleDirectory;
                string layoutExtension = ControlFileInfos[controlType].StyleExtension;

                // Set dialog directory to layout dir
                OpenFileDialog layoutOpenDialog = new OpenFileDialog();
                layoutOpenDialog.InitialDirectory = layoutDirectory;
                layoutOpenDialog.DefaultExt = layoutExtension;
                // The filter has the form label, pipe, pattern. With a style extension of "abc" it
                // reads "<translated label>|*.abc".
                layoutOpenDialog.Filter = AppUtils.Translations["DateiFormat.Layout Dateien"] + "|*." + layoutOpenDialog.DefaultExt;

                if (layoutOpenDialog.ShowDialog() == DialogResult.OK)
                {
                    StreamReader sr = new StreamReader(layoutOpenDialog.FileName);
                    string layoutData = sr.ReadToEnd();
                    sr.Close();
                    SerializationHelper.DeserializeStyle(stylable, layoutData);
                    succeed = true;
                }
            }
            else
            {
                AppUtils.Logger.Info("Unknown ControlType for LoadLayout");
            }

            return succeed;
        }

        /// <summary>
        /// Writes the stylable's serialized style to a file the user chooses and returns that path.
        /// It returns null when the dialog is cancelled or the type is Unknown.
        /// </summary>
        public string SaveLayout(IStylable stylable, ControlType controlType)
        {
            string fileName = null;

            if (controlType != ControlType.Unknown)
            {
                string layoutDirectory = ControlFileInfos[controlType].StyleDirectory;
                // A failure to create the directory is only logged, and the save dialog still
                // opens.
                if (!Directory.Exists(layoutDirectory))
                {
                    try
                    {
                        AppUtils.Logger.Info("Try to create directory: " + layoutDirectory);
                        Directory.CreateDirectory(layoutDirectory);
                    }
                    catch (Exception ex)
                    {
                        AppUtils.Logger.Info(ex);
                    }
                }

                string layoutExtension = ControlFileInfos[controlType].StyleExtension;

                // Set dialog directory to layout dir
                SaveFileDialog layoutSaveFileDialog = new SaveFileDialog();
                layoutSaveFileDialog.InitialDirectory = layoutDirectory;
                layoutSaveFileDialog.DefaultExt = layoutExtension;
                layoutSaveFileDialog.Filter = AppUtils.Translations["DateiFormat.Layout Dateien"] + "|*." + layoutSaveFileDialog.DefaultExt;

                if (layoutSaveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    string layoutData = SerializationHelper.SerializeStyle(stylable);
                    StreamWriter sw = new StreamWriter(layoutSaveFileDialog.FileName);
                    sw.Write(layoutData);
                    sw.Flush();
                    sw.Close();

                    fileName = layoutSaveFileDialog.FileName;
                }
            }
            else
            {
                AppUtils.Logger.Info("Unknown ControlType for SaveLayout");
            }

            return fileName;
        }

        /// <summary>
        /// Replaces the template control with a new one built from a template file chosen by the
        /// user. The new control goes into the old one's dock pane and keeps the old data object.
        /// Any exception from reading, building or exchanging is logged and leaves the result
        /// false.
        /// </summary>
        public bool LoadTemplate(ITemplate iTemplate, ControlType controlType)
        {
            bool succeed = false;

            if (controlType != ControlType.Unknown)
            {
                ControlFileInfo info = ControlFileInfos[controlType];
                // A ControlFileInfos lookup that yields null ends the load before any dialog is
                // shown.
                if (info == null)
                {
                    AppUtils.Logger.Info($"MainForm: Keinen passenden Eintrag in den ControlFileInfos zu {controlType} gefunden, speichern der Vorlage abgebrochen.");
                    return succeed;
                }

                OpenFileDialog templateOpenDialog = new OpenFileDialog();
                templateOpenDialog.InitialDirectory = info.FileDirectory;
                templateOpenDialog.DefaultExt = info.FileExtension;
                templateOpenDialog.Filter = AppUtils.Translations["DateiFormat.Vorlage Dateien"] + "|*." + templateOpenDialog.DefaultExt;

                if (templateOpenDialog.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        string patternData = string.Empty;

                        using (StreamReader sr = new StreamReader(templateOpenDialog.FileName))
                        {
                            patternData = sr.ReadToEnd();
                        }

                        // ExchangeControl disposes the pane's current content, so the data object
                        // is taken from the old template before the exchange.
                        var dataObject = iTemplate.GetDataObject();
                        var newControl = SerializationHelper.DeserializeTemplate(themeManager.AppearanceManager, iTemplate, patternData) as Control;

                        if (newControl != null)
                        {
                            if (newControl is IStylable)
                                ApplyStandardStyle(newControl as IStylable, controlType);
                            // The standard style is applied before the control is inserted. The
                            // data object is handed over after the swap, and ControlDisplayed
                            // comes last, once the control is in place.
                            ExchangeControl(newControl, iTemplate as Control);

                            (newControl as ITemplate).SetDataObject(dataObject);

                            if (newControl is IDisplayedNotificationControl)
                                (newControl as IDisplayedNotificationControl).ControlDisplayed();

                            succeed = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        AppUtils.Logger.Info("MainForm: Fehler beim Anwenden des geladenem Template:");
                        AppUtils.Logger.Info(ex.Message);
                        AppUtils.Logger.Info(ex.StackTrace);
                    }
                }
            }
            else
                AppUtils.Logger.Info("MainForm: Unbekannter ControlType in LoadPattern.");

            return succeed;
        }

        /// <summary>
        /// Saves the template's serialized pattern, including the appearance manager's data, to a
        /// file the user chooses and returns that path. It returns an empty string, not null, when
        /// cancelled, when the type is Unknown or when no ControlFileInfo exists.
        /// </summary>
        public string SaveTemplate(ITemplate iTemplate, ControlType controlType)
        {
            string fileName = string.Empty;

            if (controlType != ControlType.Unknown)
            {
                ControlFileInfo info = ControlFileInfos[controlType];
                if (info == null)
                {
                    AppUtils.Logger
                        .Info(
                            $"MainForm: Keinen passenden Eintrag in den ControlFileInfos zu {controlType} gefunden, speichern der Vorlage abgebrochen.");
                    return fileName;
                }

                // As in SaveLayout, a failed directory creation is logged and the dialog still
                // opens.
                if (!Directory.Exists(info.FileDirectory))
                {
                    try
                    {
                        Directory.CreateDirectory(info.FileDirectory);
                    }
                    catch (Exception ex)
                    {
                        AppUtils.Logger.Info($"MainForm: Erzeugen des Verzeichnisses: {info.FileDirectory} fehlgeschlagen.");
                        AppUtils.Logger.Info(ex.Message);
                        AppUtils.Logger.Info(ex.StackTrace);
                    }
                }

                SaveFileDialog templateSaveFileDialog = new SaveFileDialog();
                templateSaveFileDialog.InitialDirectory = info.FileDirectory;
                templateSaveFileDialog.DefaultExt = info.FileExtension;
                templateSaveFileDialog.Filter = AppUtils.Translations["DateiFormat.Vorlage Dateien"] + "|*." + templateSaveFileDialog.DefaultExt;

                if (templateSaveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    string patternData = SerializationHelper.SerializePattern(themeManager.AppearanceManager, iTemplate);
                    using (StreamWriter sw = new StreamWriter(templateSaveFileDialog.FileName))
                    {
                        sw.Write(patternData);
                        sw.Flush();
                    }
                    fileName = templateSaveFileDialog.FileName;
                }
            }
            else
                AppUtils.Logger.Info("MainForm: Unbekannter ControlType für SavePattern übergeben.");

            return fileName;
        }

        #endregion

        #region private functions

        /// <summary>
        /// Swaps the content of the dock pane that holds oldControl. The pane's first child is
        /// disposed, the pane is cleared and its settings are reset, and newControl is added
        /// fill-docked with layout suspended during the swap. Nothing changes when oldControl is
        /// not in a pane.
        /// </summary>
        private void ExchangeControl(Control newControl, Control oldControl)
        {
            var dockPane = GetDockPaneForControl(oldControl);
            if (dockPane == null) return;
            dockPane.Control.SuspendLayout();

            if (dockPane.Control.Controls.Count > 0 && dockPane.Control.Controls[0] != null)
            {
                dockPane.Control.Controls[0].Dispose();
            }


            dockPane.Control.Controls.Clear();
            dockPane.ResetSettings();

            newControl.Dock = DockStyle.Fill;

            dockPane.Control.Controls.Add(newControl);
            dockPane.Control.ResumeLayout();

            // Controls that own a data context are connected to the feed only after they have been
            // placed in the pane.
            if (newControl is IDataContextOwner)
            {
                MainUi.Instance.ConnectControlToFeed(newControl as IDataContextOwner);
            }
        }

        /// <summary>
        /// Starts an empty workspace: every worksheet is removed and one fresh worksheet is added,
        /// the stored file name is reset to empty, and the form title is refreshed.
        /// </summary>
        private void NewWorkspace()
        {
            RemoveAllWorkSheets();

            AddWorksheet();

            workspaceFileName = string.Empty;

            SetFormTitle();
        }
        
        /// <summary>
        /// Walks up the Parent chain, starting with the control itself, to the first
        /// ISerializableControl. It yields null when no ancestor implements it. Example: a grid in
        /// a panel in a serializable chart yields the chart.
        /// </summary>
        private void SearchISerializableParentControl(Control childControl, out ISerializableControl parentControl)
        {
            parentControl = null;

            if (childControl is ISerializableControl)
                parentControl = childControl as ISerializableControl;
            else if (childControl.Parent != null)
                SearchISerializableParentControl(childControl.Parent, out parentControl);
        }

        /// <summary>
        /// Checks whether the specified tool is activated in the tool permission file and said tool needs to be visible
        /// </summary>
        /// <param name="toolName">Name of the tool</param>
        /// <returns></returns>
        public bool IsToolPermissioned(string toolName)
        {
            return toolbarCreator.IsToolPermissioned(toolName);
        }

        /// <summary>
        /// Checks whether the specified control is activated in the control permission file and said control needs to be visible
        /// </summary>
        /// <param name="controlType">The control type</param>
        /// <returns></returns>
        public bool IsControlPermissioned(ControlType controlType)
        {
            // Answers from the lazily loaded control permission list, indexed by the control type.
            return ControlPermissionList[controlType];
        }

        /// <summary>
        /// ControlPermissions Liste laden oder neu erstellen
        /// </summary>
        private ControlPermissionList ControlPermissionList
        {
            // On the first access, when the static Loaded flag of
            // UiPermissionList<ControlPermission> is still false, the list is deserialized from
            // ControlPermissions.xml. Later accesses return the cached field.
            get
            {
                // Notwendige Berechtigungen aus benutzerdefinierter Datei laden
                if (!UiPermissionList<ControlPermission>.Loaded)
                {
                    controlPermissionList = UiPermissionList<ControlPermission>.Deserialize<ControlPermissionList>("ControlPermissions.xml");
                }
                return controlPermissionList;
            }
        }

        /// <summary>
        /// Records one usage per permissioned function for the control type with the statistics
        /// server and logs the control's hash code. Nothing is recorded when the user is not
        /// permissioned for that type. A null control is logged with an empty hash.
        /// </summary>
        private void SetControlPermissionStatistik(Control control, ControlType controlType)
        {
            List<PermissionableFunction> functions;

            bool hasPermissions = ControlPermissionList.IsUserPermissioned(controlType, out functions);

            if (hasPermissions)
            {
                foreach (var limitedFunction in functions)
                {
                    dataCore.StatisticsServer.AddFunctionUsage(limitedFunction);
                }

                string hash = control != null ? control.GetHashCode().ToString() : "";

                AppUtils.Logger.Info("Statistik für Control " + hash + " mit ControlType." + controlType);
            }
        }

        /// <summary>
        /// Tool BeforeDropDownHandling
        /// </summary>
        /// <param name="popupControl"></param>
        /// <param name="eventargs"></param>
        /// <param name="dataObject"></param>
        public void HandleBeforeToolDrowpDown(Control popupControl, ToolbarsHelper.BeforeToolDropDownEventArgs eventargs, DataObject dataObject)
        {
            // Prepares a menu before it drops down, in independent passes keyed on the tool keys
            // present. Later passes can override earlier ones: the link pass sets the visibility
            // of the bookmark items that the passes before it may have added or enabled.
            if (eventargs.Tool is PopupMenuTool &&
                ((PopupMenuTool)eventargs.Tool).Tools.Exists("DEFINE_AS_BOOKMARK"))
            {
                // Defining a bookmark is enabled only when the tree exists and its active node is
                // writable.
                if (bankOrdnerTree == null ||
                    !bankOrdnerTree.IsWritePermissionedForActiveNode())
                    ((PopupMenuTool)eventargs.Tool).Tools["DEFINE_AS_BOOKMARK"].SharedProps.Enabled = false;
                else
                    ((PopupMenuTool)eventargs.Tool).Tools["DEFINE_AS_BOOKMARK"].SharedProps.Enabled = true;
            }

            if (eventargs.Tool is PopupMenuTool)
            {
                PopupMenuTool popupMenuTool = (PopupMenuTool)eventargs.Tool;
                contextMenuHelper.ProcessContextMenu(toolbarCreator, popupMenuTool, dataObject);
            }

            QuickAccessPanel quickAccessPanel = GetQuickAccessPanelForControl(popupControl);

            // Applies to panel menus other than the worksheet menu. Without a BankOrdnerId, the
            // update item is removed. With one, and when the tool is not owned by a menu, the
            // update item is rebuilt next to DEFINE_AS_BOOKMARK. It is then enabled according to
            // the write permission for that specific node.
            if (quickAccessPanel != null
                && eventargs.Tool is PopupMenuTool
                && !((PopupMenuTool)eventargs.Tool).Key.Equals("PM_WORKSHEET"))
            {
                string BankOrdnerID = quickAccessPanel.BankOrdnerId;
                if (string.IsNullOrEmpty(BankOrdnerID))
                {
                    toolbarCreator.RemovePopupMenuItem((PopupMenuTool)eventargs.Tool, "UPDATE_BOOKMARK");
                }
                else
                {
                    if (!eventargs.Tool.OwnerIsMenu)
                    {
                        PopupMenuTool popupMenuTool = (PopupMenuTool)eventargs.Tool;

                        if (popupMenuTool.Tools.Exists("DEFINE_AS_BOOKMARK"))
                        {
                            toolbarCreator.RemoveAndAppendPopupMenuItem(
                                popupMenuTool, 
                                "UPDATE_BOOKMARK", 
                                "DEFINE_AS_BOOKMARK", 
                                true);

                            if (bankOrdnerTree == null ||
                                !bankOrdnerTree.IsWritePermissionedForSpecificNode(quickAccessPanel.BankOrdnerId))
                                popupMenuTool.Tools["UPDATE_BOOKMARK"].SharedProps.Enabled = false;
                            else
                                popupMenuTool.Tools["UPDATE_BOOKMARK"].SharedProps.Enabled = true;
                        }
                    }
                }
            }

            if (eventargs.Tool is PopupMenuTool)
            {
                PopupMenuTool popupMenuTool = (PopupMenuTool)eventargs.Tool;
                if (popupMenuTool.Tools.Exists("LINK_CONTROL") && popupMenuTool.Tools.Exists("UNLINK_CONTROL"))
                {
                    // For menus that offer both link items, exactly one of them is shown. Content
                    // in a floating window hides the bookmark items and offers LINK_CONTROL.
                    // Content in the main form shows the bookmark items and offers UNLINK_CONTROL.
                    if (externalWindows.Contains(popupControl.FindForm()))
                    {
                        if (popupMenuTool.Tools.Exists("DEFINE_AS_BOOKMARK"))
                        {
                            popupMenuTool.Tools["DEFINE_AS_BOOKMARK"].SharedProps.Visible = false;
                        }

                        if (popupMenuTool.Tools.Exists("UPDATE_BOOKMARK"))
                        {
                            popupMenuTool.Tools["UPDATE_BOOKMARK"].SharedProps.Visible = false;
                        }

                        popupMenuTool.Tools["LINK_CONTROL"].SharedProps.Visible = true;
                        popupMenuTool.Tools["UNLINK_CONTROL"].SharedProps.Visible = false;
                    }
                    else
                    {
                        if (popupMenuTool.Tools.Exists("DEFINE_AS_BOOKMARK"))
                        {
                            popupMenuTool.Tools["DEFINE_AS_BOOKMARK"].SharedProps.Visible = true;
                        }

                        if (popupMenuTool.Tools.Exists("UPDATE_BOOKMARK"))
                        {
                            popupMenuTool.Tools["UPDATE_BOOKMARK"].SharedProps.Visible = true;
                        }

                        popupMenuTool.Tools["LINK_CONTROL"].SharedProps.Visible = false;
                        popupMenuTool.Tools["UNLINK_CONTROL"].SharedProps.Visible = true;
                    }
                }
            }

            // Outside the replace-control menu, PM_OPEN_AS is enabled only when the data object
            // carries field lists with at least one field. Example: field lists with zero fields
            // leave it disabled.
            if (eventargs.Tool is PopupMenuTool && !((PopupMenuTool)eventargs.Tool).Key.Equals("PM_REPLACE_CONTROL"))
            {
                PopupMenuTool popupMenuTool = (PopupMenuTool)eventargs.Tool;
                if (popupMenuTool.Tools.Exists("PM_OPEN_AS"))
                {
                    if (dataObject.ContainsFieldLists())
                    {
                        if (dataObject.GetFieldLists().AllFields.Length > 0)
                        {
                            popupMenuTool.Tools["PM_OPEN_AS"].SharedProps.Enabled = true;
                        }
                        else
                        {
                            popupMenuTool.Tools["PM_OPEN_AS"].SharedProps.Enabled = false;
                        }
                    }
                    else
                    {
                        popupMenuTool.Tools["PM_OPEN_AS"].SharedProps.Enabled = false;
                    }
                }
            }

            // The worksheet menu gets the same treatment for UPDATE_WORKSHEET_BOOKMARK, based on
            // the selected worksheet's BankOrdnerId and the write permission for that node.
            if (eventargs.Tool is PopupMenuTool && ((PopupMenuTool)eventargs.Tool).Key.Equals("PM_WORKSHEET"))
            {
                if (string.IsNullOrEmpty(selectedWorksheet.BankOrdnerId))
                {
                    toolbarCreator.RemovePopupMenuItem((PopupMenuTool)eventargs.Tool, "UPDATE_WORKSHEET_BOOKMARK");
                }
                else
                {
                    PopupMenuTool popupMenuTool = (PopupMenuTool)eventargs.Tool;
                    toolbarCreator.RemoveAndAppendPopupMenuItem(popupMenuTool, "UPDATE_WORKSHEET_BOOKMARK");

                    if (bankOrdnerTree == null ||
                        !bankOrdnerTree.IsWritePermissionedForSpecificNode(selectedWorksheet.BankOrdnerId))
                        popupMenuTool.Tools["UPDATE_WORKSHEET_BOOKMARK"].SharedProps.Enabled = false;
                    else
                        popupMenuTool.Tools["UPDATE_WORKSHEET_BOOKMARK"].SharedProps.Enabled = true;
                }
            }

            if (popupControl is MainForm)
            {
                if (eventargs.Tool.ToolbarsManager.Tools.Exists("DELETE_TAB"))
                {
                    // With a single worksheet, DELETE_TAB is greyed out. With two or more, it is
                    // enabled.
                    if (WorksheetList.Count == 1)
                    {
                        eventargs.Tool.ToolbarsManager.Tools["DELETE_TAB"].SharedProps.Enabled = false;
                    }
                    else
                    {
                        eventargs.Tool.ToolbarsManager.Tools["DELETE_TAB"].SharedProps.Enabled = true;
                    }
                }
            }
            

            //IToolFieldDataCopy handling, Fieldcontent kann in die Zwischenablage kopiert werden
            if (popupControl is IToolFieldDataCopy)
            {
                IToolFieldDataCopy toolFieldDataCopy = (IToolFieldDataCopy)popupControl;
               
                if (eventargs.Tool is PopupMenuTool)
                {
                    PopupMenuTool popupMenuTool = (PopupMenuTool)eventargs.Tool;
                    if (popupMenuTool.Tools.Exists("BTN_FIELD_ID"))
                    {
                        // The copy button is shown only for a non-null field whose metadata is
                        // visible to the user. Otherwise it is hidden.
                        Field field = toolFieldDataCopy.GetFieldData();
                        if (field != null && field.ToString() != null && field.MetaData.VisibleToUser)
                        {
                            // The field text is stored in valueToCopy, so the click handler
                            // attached below copies this value. The caption ends with the field's
                            // metadata id followed by ")".
                            valueToCopy = field.ToString();
                           
                            popupMenuTool.Tools["BTN_FIELD_ID"].SharedProps.Visible = true;
                            ((ButtonTool)popupMenuTool.Tools["BTN_FIELD_ID"]).ToolClick += MainForm_ToolClickFieldCopy;
                            ((ButtonTool)popupMenuTool.Tools["BTN_FIELD_ID"]).InstanceProps.Caption = Translator.Translation("FRAME.MAINFORM_KONTEXTMENÜ_FIELD_CONTENT_COPY") + " " + field.MetaData.Id + ")";
                        }
                        else
                        {
                            popupMenuTool.Tools["BTN_FIELD_ID"].SharedProps.Visible = false;
                        }
                    }
                }
            }
            else //IToolFieldDataCopy wird am contextmenu ignoriert, fuer controls die nicht implementiert sind.
            {
                if (eventargs.Tool is PopupMenuTool)
                {
                    PopupMenuTool popupMenuTool = (PopupMenuTool)eventargs.Tool;
                    if (popupMenuTool.Tools.Exists("BTN_FIELD_ID"))
                    {
                        popupMenuTool.Tools["BTN_FIELD_ID"].SharedProps.Visible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Returns false with a null tool while no toolbars manager exists. Otherwise the lookup in
        /// its tool collection is passed on to ToolbarsHelper.
        /// </summary>
        public bool TryGetTool(string key, out ToolBase tool)
        {
            if (toolbarsManager == null)
            {
                tool = null;
                return false;
            }

            return ToolbarsHelper.TryGetTool(toolbarsManager.Tools, key, out tool);
        }

        #endregion
    }
}
