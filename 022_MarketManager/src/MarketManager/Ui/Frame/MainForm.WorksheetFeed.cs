/*
 * Keeps the main window's worksheet tabs tied to the data feed and manages what those worksheets
 * contain. On a tab change, the new worksheet's quick access panel controls are told they are
 * shown and reconnected. The previous worksheet's controls are told they are hidden and
 * disconnected, either at once or through disconnectWorksheetQueue. Reconnecting a worksheet first
 * drops its pending queued disconnect, so switching away and back does not cut its feed later. The
 * shared state is the worksheets list, selectedWorksheet and the isWorkspaceLoading flag. Around
 * this sit adding controls to the selected worksheet, layout save and load, closing the
 * application, starting spreadsheet programs, explorer bar collapsing and hiding toolbars for more
 * space.
 */
namespace MarketManager.Ui.Frame
{
    using Infragistics.Shared;
    using Infragistics.Win;
    using Infragistics.Win.UltraWinDock;
    using Infragistics.Win.UltraWinEditors;
    using Infragistics.Win.UltraWinExplorerBar;
    using Infragistics.Win.UltraWinStatusBar;
    using Infragistics.Win.UltraWinTabControl;
    using Infragistics.Win.UltraWinToolbars;
    using MarketManager.Core;
    using MarketManager.Data;
    using MarketManager.Data.Common;
    using MarketManager.Data.Fields;
    using MarketManager.Data.News;
    using MarketManager.Data.Update;
    using MarketManager.Ui;
    using MarketManager.Ui.Alerts;
    using MarketManager.Ui.Chart;
    using MarketManager.Ui.Controls;
    using MarketManager.Ui.Frame;
    using MarketManager.Ui.Frame.Controls;
    using MarketManager.Ui.Frame.Workspace;
    using MarketManager.Ui.Look;
    using MarketManager.Ui.Look.Controls;
    using MarketManager.Ui.News;
    using MarketManager.Ui.Quotelist;
    using MarketManager.Ui.Search;
    using MarketManager.Ui.Settings;
    using MarketManager.Ui.Tools;
    using BRANODOR.Workspace;
    using BRANODOR.Workspace.Serialize;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using DataObject = MarketManager.Ui.DataObject;

    /// <summary>
    /// The MainForm representing the main application window for the application.
    /// </summary>
    public partial class MainForm : Form, IMainUi, IToolEventHandler, IDataContextOwner
    {
        /// <summary>
        /// Reports whether any worksheet's group form has unsaved changes; it returns false for an
        /// empty worksheet list and stops at the first changed form.
        /// </summary>
        private bool CheckHasChanged()
        {
            var returnValue = false;

            foreach (var worksheet in worksheets)
            {
                if (worksheet.GroupForm.HasChanged)
                {
                    returnValue = true;
                    break;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Runs when the main tab selection changes. The previous worksheet is resolved from the
        /// old tab and the new one from the selected tab's Tag, and nothing happens while no tab is
        /// selected.
        /// </summary>
        private void MAIN_TAB_SelectedTabChanged(object sender, SelectedTabChangedEventArgs e)
        {
            if (MAIN_TAB.SelectedTab != null)
            {
                AppUtils.Logger.Info(string.Format("MainForm.MAIN_TAB: Selected tab changed from {0} to {1}", e.PreviousSelectedTab?.Text, MAIN_TAB.SelectedTab?.Text));

                Worksheet previousSelectedWorksheet = GetWorkSheetFromTab(e.PreviousSelectedTab);
                Worksheet currentSelectedWorksheet = (Worksheet)MAIN_TAB.SelectedTab.Tag;

                // Pending window messages are processed before selectedWorksheet changes, so
                // handlers run during this call still see the old selection.
                System.Windows.Forms.Application.DoEvents();

                selectedWorksheet = currentSelectedWorksheet;
                // The worksheet content is loaded lazily on first display, before its controls are
                // notified or connected.
                LoadLazyWorksheet(currentSelectedWorksheet);

                // Floating windows follow the newly selected worksheet, except while
                // IsLoadingWorkSheet is set.
                if(!this.IsLoadingWorkSheet)
                MoveAllFloatingWindows(previousSelectedWorksheet, selectedWorksheet);

                // connect the controls of the selected tab
                if (currentSelectedWorksheet != null)
                {
                    // The new worksheet is connected before the old one is disconnected.
                    // Connecting also removes any queued disconnect for this worksheet, which the
                    // later disconnect call of the previous worksheet must not undo.
                    NotifyDisplayWorksheetControls(currentSelectedWorksheet, true);
                    ConnectWorksheetControlsToFeed(currentSelectedWorksheet);
                }

                // disconnect the controls of the previous tab
                if (previousSelectedWorksheet != null)
                {
                    NotifyDisplayWorksheetControls(previousSelectedWorksheet, false);
                    DisconnectWorksheetControlsFromFeed(previousSelectedWorksheet);
                }
            }
        }

        /// <summary>
        /// Tells every INotifyDisplay child of each quick access panel whether it is visible. A
        /// child gets true only when the worksheet is displayed and its own pane is in view, so
        /// panes hidden inside a shown worksheet still get false.
        /// </summary>
        private void NotifyDisplayWorksheetControls(Worksheet worksheet, bool isDisplayed)
        {
            // A worksheet without group form, UDM or pane collection is only logged and skipped,
            // so callers need no null checks.
            if (worksheet == null || worksheet.GroupForm == null || worksheet.GroupForm.UDM == null
                || worksheet.GroupForm.UDM.ControlPanes == null)
            {
                AppUtils.Logger.Info(@"MainForm: Fehler beim Abhängen der Controls eines Worksheets. ControlPanes nicht verfügbar.");
                return;
            }
            foreach (DockableControlPane cp in worksheet.GroupForm.UDM.ControlPanes)
            {
                if (cp.Control != null && cp.Control is QuickAccessPanel)
                {
                    if (cp.Control.Controls != null && cp.Control.Controls.Count > 0)
                    {
                        foreach (Control c in cp.Control.Controls)
                        {
                            var bt = c as INotifyDisplay;
                            if (bt != null)
                            {
                                bt.DisplayChanged(isDisplayed && cp.IsInView);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reconnects the data contexts of the worksheet's quick access panel children. Only
        /// children in panes that are in view are reconnected, plus IRequireGapClosing children,
        /// which reconnect even when their pane is hidden.
        /// </summary>
        private void ConnectWorksheetControlsToFeed(Worksheet worksheet)
        {
            if (worksheet == null || worksheet.GroupForm == null || worksheet.GroupForm.UDM == null
                || worksheet.GroupForm.UDM.ControlPanes == null)
            {
                AppUtils.Logger.Info(@"MainForm: Fehler beim Anhängen der Controls eines Worksheets. ControlPanes nicht verfügbar.");
                return;
            }
            // Only the first queued disconnect for this worksheet is removed. Without this, a
            // delayed disconnect queued on an earlier tab switch would later cut the feed of a
            // worksheet that is visible again.
            var item = this.disconnectWorksheetQueue.FirstOrDefault(p => p.Worksheet == worksheet);
            if (item != null)
            {
                this.disconnectWorksheetQueue.Remove(item);
            }

            foreach (DockableControlPane cp in worksheet.GroupForm.UDM.ControlPanes)
            {
                if (cp.Control != null && cp.Control is QuickAccessPanel)
                {
                    if (cp.Control.Controls != null && cp.Control.Controls.Count > 0)
                    {
                        foreach (Control c in cp.Control.Controls)
                        {
                            if (c is IDataContextOwner && (cp.IsInView || c is IRequireGapClosing))
                            {
                                var bt = c as IDataContextOwner;
                                bt.DataContext.Reconnect();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Chooses between a delayed and an immediate disconnect. The delayed path is taken when no
        /// workspace is loading and the DELAY_WORKSHEET_DISCONNECT setting is true, and the setting
        /// defaults to true when absent.
        /// </summary>
        private void DisconnectWorksheetControlsFromFeed(Worksheet worksheet)
        {
            if (!this.isWorkspaceLoading && AppUtils.Settings.GetBool("DELAY_WORKSHEET_DISCONNECT", true))
            {
                // The queue item holds the worksheet together with the method that performs the
                // actual disconnect later.
                this.disconnectWorksheetQueue.Enqueue(new DisconnectWorksheetQueue.DisconnectWorksheetQueueItem(worksheet, this.DisconnectWorksheetControlsFromFeedInternal));
            }
            else
            {
                this.DisconnectWorksheetControlsFromFeedInternal(worksheet);
            }
        }

        /// <summary>
        /// Disconnects every IDataContextOwner child of every quick access panel, whether its pane
        /// is in view or not, unlike the connect path.
        /// </summary>
        private void DisconnectWorksheetControlsFromFeedInternal(Worksheet worksheet)
        {
            if (worksheet == null || worksheet.GroupForm == null || worksheet.GroupForm.UDM == null
                              || worksheet.GroupForm.UDM.ControlPanes == null)
            {
                AppUtils.Logger.Info(@"MainForm: Fehler beim Abhängen der Controls eines Worksheets. ControlPanes nicht verfügbar.");
                return;
            }
            foreach (DockableControlPane cp in worksheet.GroupForm.UDM.ControlPanes)
            {
                if (cp.Control != null && cp.Control is QuickAccessPanel)
                {
                    if (cp.Control.Controls != null && cp.Control.Controls.Count > 0)
                    {
                        foreach (Control c in cp.Control.Controls)
                        {
                            if (c is IDataContextOwner)
                            {
                                ((IDataContextOwner)c).DataContext.Disconnect();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The two shorter overloads pass ControlType.Unknown and a null data object to the full
        /// overload.
        /// </summary>
        private void AddItemToWorkspace(string title, Control control,
            bool autoAdd, bool autoSize)
        {
            AddItemToWorkspace(title, control, autoAdd, autoSize, ControlType.Unknown);
        }

        private void AddItemToWorkspace(string title, Control control,
            bool autoAdd, bool autoSize, ControlType controlType)
        {
            AddItemToWorkspace(title, control, autoAdd, autoSize, controlType, null);
        }

        /// <summary>
        /// Places a control as a new page in the selected worksheet's group form. Nothing happens
        /// when autoAdd is false or the control is null.
        /// </summary>
        private void AddItemToWorkspace(string title, Control control,
            bool autoAdd, bool autoSize, ControlType controlType, DataObject dataObject)
        {
            if (!autoAdd || control == null)
            {
                return;
            }
            DockableControlPane info = null;
            // Data context owners are connected to the feed before the worksheet lookup, so the
            // connection is made even when no worksheet is selected.
            if (control is IDataContextOwner)
            {
                MainUi.Instance.ConnectControlToFeed(control as IDataContextOwner);
            }

            selectedWorksheet = GetSelectedWorksheet();

            if (selectedWorksheet != null)
            {
                var groupForm = selectedWorksheet.GroupForm;
                // A missing or disposed group form is replaced by a new themed one with the group
                // form events attached, so the page always has a live form to go into.
                if (groupForm == null || groupForm.IsDisposed)
                {
                    selectedWorksheet.GroupForm = new GroupForm1(this);
                    selectedWorksheet.GroupForm.ApplyTheme(ThemeManager.AppearanceManager);
                    AddGroupFormEvents(selectedWorksheet.GroupForm);
                    groupForm = selectedWorksheet.GroupForm;
                }
                HasChanged = true;
                // The title is passed through the translations before it becomes the page caption.
                info = groupForm.AddPage(AppUtils.Translations[title], control);


                // A toolbar data object with a ControlTitle overrides the window title; otherwise
                // the untranslated title argument is used.
                if (dataObject is DataObjects.ToolbarDataObject && ((DataObjects.ToolbarDataObject)dataObject).ControlTitle != null)
                {
                    SetWindowTitleWithControlName(control,
                        ((DataObjects.ToolbarDataObject)dataObject).ControlTitle);
                }
                else
                {
                    SetWindowTitle(control, title);
                }
                groupForm.PerformLayout();
                // Floating windows are enabled on the group form after the page is added and laid
                // out.
                selectedWorksheet.GroupForm.UDM.ShowFloatingWindows = true;

                // Prüfen, welchen Typ das Control hat,
                // wenn es vom Typ IOpenSizeControl ist, hänge den Vorgang der Hintergrundgrößenanpassung an.
                if (control is IOpenSizeControl)
                {
                    // hänge den Vorgang der Hintergrundgrößenanpassung an.
                    AutoSizeRequest(control, (control as IOpenSizeControl).OpenBounds.Size);
                }

                // Permissions are applied to the dock pane that now hosts the control, so this
                // must run after AddPage.
                EnabledDisableControlDuePermissions(GetDockPaneForControl(control));

                SetControlPermissionStatistik(control, controlType);

                // Controls that want to know when they first appear are notified as the last step,
                // after title, size and permissions are set.
                if (control != null && control is IDisplayedNotificationControl)
                {
                    ((IDisplayedNotificationControl)control).ControlDisplayed();
                }
            }
        }

        #region MainForm

        /// <summary>
        /// Closing goes ahead only when ExitApplication returns true; otherwise the close is
        /// cancelled and the window stays open.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            if (ExitApplication())
            {
                Exit();
            }
            else
            {
                e.Cancel = true;
            }
            base.OnClosing(e);
        }

        /// <summary>
        /// Raised by Exit before the form disposes itself, so subscribers can still use the form.
        /// </summary>
        public event EventHandler BeforeExit;

        private void OnBeforeExit()
        {
            if (BeforeExit != null)
            {
                BeforeExit(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raises BeforeExit, disposes the form and then ends the message loop, and any exception
        /// from Application.Exit is discarded.
        /// </summary>
        private void Exit()
        {
            OnBeforeExit();
            Dispose(true);
            try
            {
                System.Windows.Forms.Application.Exit();
            }
            catch (Exception)
            {

            }
        }

        #endregion MainForm

        private string GetQuickInputSymbol()
        {
            return GetSearchSymbol();
        }

        /// <summary>
        /// Returns the trimmed text of the TB_QUICK_SEARCH text box tool. The result is an empty
        /// string, never null, when the tool is missing, is not a text box or holds no text.
        /// </summary>
        private string GetSearchSymbol()
        {
            var v = @"";

            if (toolbarsManager.Tools.Exists("TB_QUICK_SEARCH"))
            {
                var tbC = toolbarsManager.Tools["TB_QUICK_SEARCH"] as TextBoxTool;
                if (tbC != null && !string.IsNullOrEmpty(tbC.Text))
                {
                    v = tbC.Text.Trim();
                }
            }
            return v;
        }

        /// <summary>
        /// Applies the drag window style to every worksheet. CB_ONLY_SHOW_WINDOW_FRAME is read with
        /// Convert.ToBoolean, and a value that fails to convert leaves the flag false.
        /// </summary>
        private void ApplyConfigDialogSettings()
        {
            var onlyShowWindowFrame = false;
            if (AppUtils.Settings[@"CB_ONLY_SHOW_WINDOW_FRAME"] != null)
            {
                try
                {
                    onlyShowWindowFrame = Convert.ToBoolean(AppUtils.Settings[@"CB_ONLY_SHOW_WINDOW_FRAME"]);
                }
                catch { }
            }

            foreach (var w in worksheets)
            {
                // True gives an outline drag. False gives a layered window, except in terminal
                // mode, where the current style is left unchanged.
                if (onlyShowWindowFrame)
                {
                    w.GroupForm.UDM.DragWindowStyle = DragWindowStyle.Outline;
                }
                else if (!onlyShowWindowFrame && !AppUtils.Settings.TerminalMode)
                {
                    w.GroupForm.UDM.DragWindowStyle = DragWindowStyle.LayeredWindow;
                }
            }
        }

        private void ShowInfoScreen()
        {
            // The control creator may return no about box, and then nothing is shown.
            AboutBoxBase a = controlCreator.CreateAboutBox();

            // The source tab is removed only when an about box was created and the status is
            // OFFICE.
            if (a != null && this.dataContext.CurrentConnectionStatus == DataContext.ConnectionStatus.OFFICE)
                a.RemoveSourceTab();

            if (a != null)
            {
                a.Version = versionString;
                // ShowPageSources is read after the dialog has been shown. When set, a browser
                // control opens the page named by the PAGE_ABOUT_DIALOG_SOURCES setting.
                ThemeDialog.ShowConfigControl(a, this.dataCore.GalsatoMasterData.AppTitle);

                if (a.ShowPageSources)
                {
                    var dO = new GalsatoPageDataObject();
                    dO.PageToOpen = AppUtils.ApplicationSettings.GetString("PAGE_ABOUT_DIALOG_SOURCES", "10");
                    MainUi.Instance.ShowControl(ControlType.Browser, dO);
                }
            }
        }

        /// <summary>
        /// Each call adds the three handlers again, so it must run once per group form. The callers
        /// here do that, right after creating the form.
        /// </summary>
        private void AddGroupFormEvents(GroupForm1 groupForm)
        {
            groupForm.RequestShowWindowContentReplacementList += new RequestShowWindowContentReplacementListDelegate(GroupForm_RequestShowWindowContentReplacementList);
            groupForm.TabGroupChanged += new TabGroupChangedDelegate(GroupForm_TabGroupChanged);
            groupForm.RequestShowCompositeKeyOption += new RequestShowCompositeKeyOptionDelegate(GroupForm_RequestShowCompositeKeyOption);
        }

        /// <summary>
        /// Creates a new worksheet with its own tab and themed group form, docked to fill the tab
        /// page. It makes the worksheet the selected one, adds it to worksheets and marks the
        /// workspace as changed.
        /// </summary>
        private Worksheet AddLayoutWorksheet(string name)
        {
            var prev = selectedWorksheet;

            // The counter is raised before the worksheet is built, so it counts every worksheet
            // created here.
            numWorkspaces += 1;
            var tab = new UltraTab { Text = name };
            var ws = new Worksheet(name, tab);
            ws.GroupForm = new GroupForm1(this);
            ws.GroupForm.ApplyTheme(ThemeManager.AppearanceManager);
            AddGroupFormEvents(ws.GroupForm);
            MAIN_TAB.Tabs.Add(tab);
            ws.GroupForm.Visible = true;
            ws.GroupForm.Dock = DockStyle.Fill;
            tab.TabPage.Controls.Add(ws.GroupForm);
            tab.Visible = true;
            // The tab is selected before the worksheet is added to worksheets, and
            // selectedWorksheet is set explicitly afterwards.
            MAIN_TAB.SelectedTab = tab;
            worksheets.Add(ws);
            selectedWorksheet = ws;
            HasChanged = true;
            return ws;
        }

        /// <summary>
        /// Asks for a target file and writes the worksheet layout as XML. The dialog is set to the
        /// .wsl extension and starts in the configured layouts directory, and cancelling writes
        /// nothing.
        /// </summary>
        private void SaveWorksheetLayout(Worksheet worksheet)
        {
            var extension = @"wsl";
            SAVE_DIALOG_LAYOUT.DefaultExt = extension;
            SAVE_DIALOG_LAYOUT.InitialDirectory = AppUtils.Settings.GetDirectory(MarketManager.Core.Settings.Directory.Layouts);
            SAVE_DIALOG_LAYOUT.Filter = @"Worksheet Layout|*." + extension;
            SAVE_DIALOG_LAYOUT.Title = AppUtils.Translations[SAVE_DIALOG_LAYOUT.Title];
            if (SAVE_DIALOG_LAYOUT.ShowDialog() == DialogResult.OK)
            {
                WorksheetLayout.WriteXml(worksheet, SAVE_DIALOG_LAYOUT.FileName);
            }
        }

        /// <summary>
        /// Builds a new worksheet from a stored layout. isWorkspaceLoading is set during the load,
        /// so any disconnect that runs meanwhile happens at once instead of being queued.
        /// </summary>
        private void LoadWorksheetLayout(WorksheetLayout layout)
        {
            isWorkspaceLoading = true;
            var ws = LoadWorkSheet154(AddWorksheet(), "", "", "",
                    null, layout.ControlData, layout.DockData, "", "", null);
            isWorkspaceLoading = false;
            selectedWorksheet = ws;
            MAIN_TAB.SelectedTab = ws.Tab;
        }

        /// <summary>
        /// Replaces the selected worksheet with a new one of the same name whose dock layout is
        /// read from fileName. A worksheet must be selected, since prev is used without a null
        /// check.
        /// </summary>
        private Worksheet LoadWorkSheetLayoutInternal(string fileName)
        {
            var prev = GetSelectedWorksheet();
            var ws = AddLayoutWorksheet(prev.Name);
            // The control list comes from a sibling file whose name is the layout name with qap
            // appended, for example Trading.wsl becomes Trading.wslqap.
            var controlset = DeserializeControlList(fileName + "qap");

            // An empty quick access panel is added for each listed element, named after its parent
            // control, so the panels exist before LoadFromXML applies the dock layout.
            foreach (WorksheetElement el in controlset)
            {
                var bt = new QuickAccessPanel(this);
                bt.Name = el.ParentControlName;
                ws.GroupForm.Controls.Add(bt);
            }
            ws.GroupForm.UDM.LoadFromXML(fileName);
            ws.GroupForm.ClearPaneCaptions();
            ws.GroupForm.AssignWindowEvents();
            ws.GroupForm.PerformLayout();
            ws.GroupForm.UDM.ShowCloseButton = false;
            ws.GroupForm.Refresh();
            // Floating windows move to the new worksheet before the old tab is removed.
            MoveAllFloatingWindows(prev, ws);
            MAIN_TAB.Tabs.Remove(prev.Tab);
            // The old worksheet's pane controls are disposed and detached and each pane is closed.
            // Its events are then unsubscribed and it is removed from worksheets and disposed.
            foreach (var interfunc in prev.GroupForm.UDM.ControlPanes)
            {
                if (interfunc.Control != null)
                {
                    interfunc.Control.Dispose();
                    interfunc.Control = null;
                }
                interfunc.Close();
            }
            UnsubscribeWorksheetEvents(prev);
            worksheets.Remove(prev);
            prev.Dispose();
            selectedWorksheet = ws;
            MAIN_TAB.SelectedTab = ws.Tab;
            return ws;
        }

        /// <summary>
        /// Gives a composite instrument control the selected worksheet's key. This happens only
        /// when the key is non-empty and the control has composite instruments enabled.
        /// </summary>
        private void ApplyCompositeKey(Control control)
        {

            if (control is ICompositeInstrumentControl && GetSelectedWorksheet().WorkSheetKey != null && GetSelectedWorksheet().WorkSheetKey.Length > 0)
            {
                var cic = control as ICompositeInstrumentControl;
                if (cic.CompositeInstrumentEnabled)
                {
                    cic.CompositeInstrument = GetSelectedWorksheet().WorkSheetKey;
                }
            }
        }

        /// <summary>
        /// On each timer tick a full garbage collection is forced and logged.
        /// </summary>
        private void T_GC_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            GC.Collect();
            AppUtils.Logger.Info(@"MainForm: GarbageCollection angestossen.");
        }

        /// <summary>
        /// Ctrl+F4 removes the selected worksheet when the tab control or one of its children is
        /// focused. The last remaining tab is never removed this way, because more than one tab is
        /// required.
        /// </summary>
        private void MainForm_KeyUp(object sender, KeyEventArgs e)
        {
            Field field;
            if ((ActiveControl != null &&
                ActiveControl == MAIN_TAB) || MAIN_TAB.Contains(ActiveControl))
            {
                if (e.Control)
                {
                    switch (e.KeyCode)
                    {
                        case Keys.F4:
                            if (MAIN_TAB.SelectedTab != null &&
                                MAIN_TAB.Tabs.Count > 1)
                            {
                                this.RemoveWorkSheet(MAIN_TAB.SelectedTab);
                                e.Handled = true;
                            }
                            break;

                        default:
                            break;
                    }
                }
            }
            else
            {
                e.Handled = false;
            }

            field = null;
            // The quick search text is read up to three times here, and the field cache lookup
            // only happens when it is non-empty.
            if (GetQuickInputSymbol() != null && GetQuickInputSymbol().Length > 0)
            {
                field = MainUi.Instance.DataCore.FieldServer.FieldCache[
                    GetQuickInputSymbol(), "96"];
            }

            switch (e.KeyCode)
            {
                case Keys.L:
                    break;

                case Keys.D:
                    break;

                case Keys.M:
                    break;

                case Keys.O:
                    break;

                case Keys.P:
                    break;

                case Keys.S:
                    break;

                case Keys.T:
                    // Ctrl+Alt+Shift+T adds a ticker data control; the other listed keys fall
                    // through without action.
                    if (e.Control && e.Alt && e.Shift)
                    {
                        AddDynamicControl(ControlType.TickerData);
                    }
                    break;

                case Keys.W:
                    break;

                case Keys.Z:
                    break;

                case Keys.F1:
                    break;

                case Keys.F3:
                    break;

                case Keys.F4:
                    break;

                case Keys.F5:
                    break;

                case Keys.F6:
                    break;

                case Keys.F7:
                    break;

                case Keys.F8:
                    break;

                case Keys.F10:
                    break;

                case Keys.Escape:
                case Keys.F12:
                    break;

                case Keys.B:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Starts the configured spreadsheet command, with EXCEL_PARAMS appended after a leading
        /// space when set.
        /// </summary>
        private void StartExcel()
        {
            try
            {
                // Ausführung aus Konfig Datei
                if (AppUtils.Settings[@"EXCEL_CMD"] != null)
                {
                    var cmd = AppUtils.Settings[@"EXCEL_CMD"];

                    var p = @"";

                    if (AppUtils.Settings[@"EXCEL_PARAMS"] != null)
                    {
                        p = @" " + AppUtils.Settings[@"EXCEL_PARAMS"];
                    }

                    try
                    {
                        AppUtils.Logger.Info(@"start excel: " + cmd + @" params: " + p);
                        var proc = new System.Diagnostics.Process();
                        proc.StartInfo.FileName = cmd;
                        proc.StartInfo.Arguments = p;
                        proc.StartInfo.UseShellExecute = true;
                        proc.Start();
                    }
                    catch
                    {
                        System.Diagnostics.Process.Start(@"Excel.exe");
                    }
                }
                else
                {
                    System.Diagnostics.Process.Start(@"Excel.exe");
                }
            }
            catch (Exception e)
            {
                AppUtils.Logger.Info(e);
                ThemeMessageBox.ShowError(this,
                    Translator.Translation(@"FRAME.MAINFORM_MicrosoftExcel steht nicht zur Verfügung"));
            }
        }

        /// <summary>
        /// Starts OpenOffice Calc from OPEN_OFFICE_CALC_CMD and falls back to scalc.exe when the
        /// setting is empty or missing. A start failure is logged and reported to the user.
        /// </summary>
        private void StartOpenOfficeCalc()
        {
            var cmd = AppUtils.Settings.GetString(@"OPEN_OFFICE_CALC_CMD", @"");
            if (string.IsNullOrEmpty(cmd))
            {
                cmd = @"scalc.exe";
            }

            try
            {
                AppUtils.Logger.Info(@"start open office calc: " + cmd);
                var proc = new System.Diagnostics.Process();
                proc.StartInfo.FileName = cmd;
                proc.StartInfo.UseShellExecute = true;
                proc.Start();
            }
            catch (Exception e)
            {
                AppUtils.Logger.Info(e);
                ThemeMessageBox.ShowError(this,
                    Translator.Translation(@"FRAME.MAINFORM_OpenOfficeCalc steht nicht zur Verfügung"));
            }
        }

        #region ExplorerBar

        /// <summary>
        /// The collapsed navigation pane keeps a width of 25 pixels.
        /// </summary>
        private void explorerBar_NavigationPaneCollapsing(object sender, NavigationPaneCollapsingEventArgs e)
        {
            e.PreferredWidth = 25;
        }

        /// <summary>
        /// The current splitter distance is kept before the splitter shrinks to the same 25 pixels
        /// as the preferred collapsed width.
        /// </summary>
        private void explorerBar_NavigationPaneCollapsed(object sender, EventArgs e)
        {
            splitterDistanceBeforeCollapsed = splitContainer.SplitterDistance;
            explorerBar.NavigationPaneExpandedState = NavigationPaneExpandedState.Collapsed;
            splitContainer.SplitterDistance = 25;
        }

        /// <summary>
        /// The left panel is shown again and the splitter follows the width the explorer bar
        /// proposes.
        /// </summary>
        private void explorerBar_NavigationPaneExpanding(object sender, NavigationPaneExpandingEventArgs e)
        {
            splitContainer.Panel1Collapsed = false;
            splitContainer.SplitterDistance = e.PreferredWidth;
            explorerBar.NavigationPaneExpandedState = NavigationPaneExpandedState.Expanded;
        }

        #endregion ExplorerBar

        #region Minimize Application Space

        /// <summary>
        /// Minimizes the application window so that only the quotelists and the control are visible.
        /// Menu, Toolbar, ExplorerBar, StatusBar and Tabs are hidden.
        /// </summary>
        private void MinimizeApplicationSpace()
        {
            // Toggles the stored flag and passes its old value on. The first call reads the
            // default false, stores true and hides the chrome; the next call reads true, stores
            // false and shows it again.
            var showFully = AppUtils.Settings.GetBool(MAXIMIZE_APPLICAITION_SPACE_KEY, false);

            AppUtils.Settings.Add(MAXIMIZE_APPLICAITION_SPACE_KEY, !showFully);

            MinimizeOrMaximizeSpace(showFully);
        }

        /// <summary>
        /// Hides or shows the explorer panel, every toolbar except the main menu bar, and the pane
        /// captions of all worksheets. The changes are wrapped in BeginInit and EndInit on the
        /// toolbars manager.
        /// </summary>
        private void MinimizeOrMaximizeSpace(bool showFull)
        {
            toolbarsManager.BeginInit();
            //Panel Container
            if (!showFull)
            {
                splitContainer.Panel1Collapsed = true;
            }
            else
            {
                splitContainer.Panel1Collapsed = false;
            }

            // Before hiding, the dock row and column of each non-menu toolbar are recorded by key.
            // The map is cleared first, so only the latest snapshot is restored.
            if (!showFull)
            {
                toolbarPositions.Clear();
                foreach (UltraToolbar toolbar in toolbarsManager.Toolbars)
                {
                    if (!toolbar.IsMainMenuBar)
                    {
                        toolbarPositions.Add(toolbar.Key,
                            new ToolbarDockPosition(toolbar.DockedRow, toolbar.DockedColumn));
                    }
                }
            }

            // Toolbars
            foreach (UltraToolbar toolbar in toolbarsManager.Toolbars)
            {
                var isActive = false;

                if (!isActive)
                {
                    // An active tool, such as a text box in edit mode, leaves edit mode and focus
                    // moves to the form before the toolbars change visibility.
                    for (var i = 0; i < toolbar.Tools.Count; i++)
                    {
                        if (toolbar.Tools[i].IsActiveTool)
                        {
                            if (toolbar.Tools[i] is TextBoxTool)
                            {
                                ((TextBoxTool)toolbar.Tools[i]).IsInEditMode = false;
                            }

                            base.Select();
                            isActive = true;
                            break;
                        }
                    }
                }

                if (!toolbar.IsMainMenuBar)
                {
                    toolbar.Visible = showFull;
                }
            }

            // Restore the remembered toolbar positions:
            foreach (UltraToolbar toolbar in toolbarsManager.Toolbars)
            {
                // When showing, every toolbar with a remembered position is docked back into its
                // saved row and column.
                if (showFull)
                {
                    ToolbarDockPosition position;
                    if (toolbarPositions.TryGetValue(toolbar.Key, out position))
                    {
                        toolbar.DockedRow = position.row;
                        toolbar.DockedColumn = position.column;
                    }
                }
            }

            // ControlPanes
            foreach (var work in worksheets)
            {
                // Pane captions are shown only in full mode, so hiding the chrome also removes the
                // caption bar of every docked pane.
                foreach (DockableControlPane pane in work.GroupForm.UDM.ControlPanes)
                {
                    if (showFull)
                    {
                        pane.Settings.ShowCaption = DefaultableBoolean.True;
                    }
                    else
                    {
                        pane.Settings.ShowCaption = DefaultableBoolean.False;
                    }
                }
            }
            toolbarsManager.EndInit();
        }

        #endregion Minimize Application Space
    }
}
