using System;
using System.Globalization;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using MarketManager.Core;
using MarketManager.Data;
using MarketManager.Ui.Controls;
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.Settings;
using MarketManager.Ui.Settings.Classes;
using MarketManager.Ui.Tools;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinToolbars;
using BRANODOR.Workspace;
using BRANODOR.Workspace.Serialize;
using MarketManager.Data.Bankordner;
using MarketManager.Ui.Frame.Workspace.Serialize;

namespace MarketManager.Ui.Frame
{
    /// <summary>
    /// The start of the main window that its constructor and its first activation call: the data
    /// core and config update, the thread and language, the file dialogs, the splash status, the
    /// login and the standard workspace; and the click dispatcher of IMainUi.
    /// </summary>
    public partial class MainForm
    {
        /// <summary>
        /// Runs on the first activation of the splash screen: shows the login dialog while no user
        /// and password are kept, the user asked to see it next time or the last login was refused
        /// (LAST_LOGIN_FAILED), and logs on with them.
        /// The login status handler goes on from there (InitializeOnLogon) or ends the program.
        /// </summary>
        private void Initialize()
        {
            MarketManager.Ui.Settings.Classes.Login login = SettingsObject.Instance.Login;
            if (string.IsNullOrEmpty(login.UserName) || string.IsNullOrEmpty(login.Password) || login.ShowNextTime || AppUtils.Settings.GetBool("LAST_LOGIN_FAILED", false))
            {
                ConfigurationBaseForm loginDialog = this.controlCreator.CreateLoginDialog();
                DialogResult result = ThemeDialog.ShowConfigControl(loginDialog, Translator.Translation("UNIVERSAL.Settings"));
                loginDialog.Dispose();
                if (result != DialogResult.OK)
                {
                    Application.Exit();
                    return;
                }
            }

            this.userId = login.UserName;
            this.password = login.Password;
            if (!this.InitializeDataCore(this.userId, this.password))
            {
                AppUtils.Logger.Info("MainForm: market server not started for user " + this.userId);
            }
        }

        /// <summary>
        /// Creates the config updater and the data core on the program folder AppUtils was
        /// initialised with. With configUpdate the update service
        /// brings the user's files up to date first (it stays off without its configuration).
        /// </summary>
        private void InitializeDataCore(bool configUpdate)
        {
            string userPath = AppUtils.Settings.GetDirectory(MarketManager.Core.Settings.Directory.User);
            this.configUpdater = new MarketManager.Data.Update.ConfigUpdater();
            if (configUpdate)
            {
                this.configUpdater.UpdateFiles(SettingsObject.Instance.Login.UserName, userPath, "Properties");
            }
            this.dataCore = new DataCore(AppUtils.Settings.GetDirectory(MarketManager.Core.Settings.Directory.LauncherDir), userPath);
            this.dataCore.InitializeAfterConfigUpdate();
            // The program's exit stops the data core's market server, whose worker threads would
            // keep the process running after the last window: after the window is disposed (which
            // lets go of dataCore), so that its windows release their data first; a fault in what
            // is released after them is logged and the exit goes on.
            DataCore core = this.dataCore;
            this.AfterDispose += (sender, e) =>
            {
                try
                {
                    core.StopMarketServer();
                }
                catch (Exception ex)
                {
                    AppUtils.Logger.Info(ex);
                }
            };
        }

        /// <summary>
        /// Names the UI thread and logs what its handlers do not catch.
        /// </summary>
        private void InitializeThread()
        {
            if (Thread.CurrentThread.Name == null)
            {
                Thread.CurrentThread.Name = "MainForm";
            }
            Application.ThreadException += (sender, e) => AppUtils.Logger.Info(e.Exception);
        }

        /// <summary>
        /// The user's culture (setting CULTURE) for formats and translations.
        /// </summary>
        private void InitializeLanguageOnStartup()
        {
            string culture = AppUtils.Settings.CultureString;
            if (!string.IsNullOrEmpty(culture))
            {
                CultureInfo cultureInfo = new CultureInfo(culture);
                Thread.CurrentThread.CurrentCulture = cultureInfo;
                Thread.CurrentThread.CurrentUICulture = cultureInfo;
            }
        }

        /// <summary>
        /// Workspace (.wss) and worksheet layout (.wsl) dialogs start in their folders.
        /// </summary>
        private void InitializeFileDialogs()
        {
            string workspaces = AppUtils.Settings.GetDirectory(MarketManager.Core.Settings.Directory.Workspace);
            this.OPEN_DIALOG.DefaultExt = "wss";
            this.OPEN_DIALOG.InitialDirectory = workspaces;
            this.SAVE_DIALOG.DefaultExt = "wss";
            this.SAVE_DIALOG.InitialDirectory = workspaces;
            this.OPEN_DIALOG_LAYOUT.DefaultExt = "wsl";
            this.OPEN_DIALOG_LAYOUT.Filter = @"Worksheet Layout|*.wsl";
            this.OPEN_DIALOG_LAYOUT.InitialDirectory = AppUtils.Settings.GetDirectory(MarketManager.Core.Settings.Directory.Layouts);
        }

        /// <summary>
        /// Shows the translated text on the splash screen while it is there.
        /// </summary>
        private void SetSplashScreenStatus(string text)
        {
            if (this.splashScreen != null)
            {
                this.splashScreen.Status = AppUtils.Translations[text];
                Application.DoEvents();
            }
        }

        /// <summary>
        /// As SetSplashScreenStatus(text), handing back the text it replaces.
        /// </summary>
        private void SetSplashScreenStatus(string text, out string lastState)
        {
            lastState = this.splashScreen != null ? this.splashScreen.Status : string.Empty;
            this.SetSplashScreenStatus(text);
        }

        /// <summary>
        /// Opens the standard workspace (setting STANDARD_WORKSPACE) when it names a file.
        /// </summary>
        private void LoadDefaultWorkspace()
        {
            string fileName = AppUtils.Settings["STANDARD_WORKSPACE"];
            if (!string.IsNullOrEmpty(fileName) && File.Exists(fileName))
            {
                this.LoadApplication(fileName);
            }
        }

        /// <summary>
        /// A tool click that the popup's control left unhandled: the window of the tool's control
        /// type is shown, or the main window's command runs. A tool that Tools.xml gives a data
        /// object (control type, title, parameters) hands that on, with what the popup filled in.
        /// </summary>
        public void HandleToolClick(Control popupControl, ToolbarsHelper.ToolClickEventArgs eventargs, DataObject dataObject)
        {
            DataObject toolDataObject;
            if (dataObject != null && !(dataObject is MarketManager.Ui.DataObjects.ToolbarDataObject) && this.toolbarCreator.TryGetToolDataObject(eventargs.Tool.Key, out toolDataObject))
            {
                foreach (string format in dataObject.GetFormats())
                {
                    toolDataObject.SetData(format, dataObject.GetData(format));
                }
                dataObject = toolDataObject;
            }
            if (!eventargs.Handled)
            {
                eventargs.Handled = this.HandleCommandTool(eventargs.Tool.Key);
            }
            if (!eventargs.Handled)
            {
                this.TryShowControl(eventargs, dataObject);
            }
        }

        /// <summary>
        /// The commands of the workspace, worksheet and help menus (Config/Tools.xml); false for
        /// any other tool.
        /// </summary>
        private bool HandleCommandTool(string key)
        {
            switch (key)
            {
                case "NEW_WORKSPACE":
                    this.NewWorkspace();
                    return true;
                case "OPEN_WORKSPACE":
                    this.LoadApplication();
                    return true;
                case "OPEN_STANDARD_WORKSPACE":
                    this.LoadDefaultWorkspace();
                    return true;
                case "SET_STANDARD_WORKSPACE":
                    this.SetStandardWorkspace();
                    return true;
                case "RESET_STANDARD_WORKSPACE":
                    this.ResetStandardWorkspace();
                    return true;
                case "SETTINGS":
                    this.ShowSettingsForm();
                    return true;
                case "ABOUT":
                    this.ShowInfoScreen();
                    return true;
                case "SAVE_WORKSPACE":
                    if (string.IsNullOrEmpty(this.workspaceFileName))
                    {
                        this.SaveApplicationAs();
                    }
                    else
                    {
                        this.SaveApplication(this.workspaceFileName);
                    }
                    return true;
                case "SAVE_WORKSPACE_AS":
                    this.SaveApplicationAs();
                    return true;
                case "ADD_WORKSHEET":
                    this.AddWorksheet();
                    return true;
                case "DELETE_TAB":
                    if (this.MAIN_TAB.SelectedTab != null)
                    {
                        this.RemoveWorkSheet(this.MAIN_TAB.SelectedTab);
                    }
                    return true;
                case "SAVE_WORKSHEET_LAYOUT":
                    this.SaveWorksheetLayout(this.GetSelectedWorksheet());
                    return true;
                case "LOAD_WORKSHEET_LAYOUT":
                    WorksheetLayoutDialog dialog = new WorksheetLayoutDialog();
                    dialog.Layouts = new WorksheetLayouts();
                    if (ThemeDialog.ShowConfigControl(dialog, Translator.Translation("FRAME.MAINFORM_Arbeitsmappenlayout")) == DialogResult.OK && dialog.SelectedLayout != null)
                    {
                        this.LoadWorksheetLayout(dialog.SelectedLayout);
                    }
                    return true;
            }
            return false;
        }

        public Form ApplicationForm
        {
            get { return this; }
        }

        public ToolbarsCreator ToolbarsCreator
        {
            get { return this.toolbarCreator; }
        }

        /// <summary>
        /// Enter in the quick search box searches for its text.
        /// </summary>
        public void HandleToolKeyDown(ToolKeyEventArgs e)
        {
            if (e.Tool.Key == "TB_QUICK_SEARCH" && e.KeyCode == Keys.Enter)
            {
                this.ShowQuickSearch(e.Tool as TextBoxTool);
            }
        }

        /// <summary>
        /// The main window replaces a window's content through ReplaceWindowContent; a control
        /// handed in from outside is not replaced.
        /// </summary>
        public bool DeserializeAndReplaceControl(Control controlToReplace, Type controlType, string serialization, out Control newControl, out bool wasConverted)
        {
            newControl = null;
            wasConverted = false;
            return false;
        }

        /// <summary>
        /// The worksheets' tabs, which the designer part does not create: right of the navigator,
        /// with the main window's handlers.
        /// </summary>
        private void InitializeMainTab()
        {
            this.MAIN_TAB = new MarketManager.Ui.Frame.TabControl.MainTab();
            this.MAIN_TAB.Name = "MAIN_TAB";
            this.MAIN_TAB.Dock = DockStyle.Fill;
            this.MAIN_TAB.SelectedTabChanged += this.MAIN_TAB_SelectedTabChanged;
            this.MAIN_TAB.DragOver += this.MAIN_TAB_DragOver;
            this.MAIN_TAB.DragDrop += this.MAIN_TAB_DragDrop;
            this.MAIN_TAB.MouseUp += this.MAIN_TAB_MouseUp;
            this.MAIN_TAB.Deserialization += this.MAIN_TAB_Deserialization;
            this.MAIN_TAB.Deserialized += this.MAIN_TAB_Deserialized;
            this.MAIN_TAB.AddTabRequested += this.MAIN_TAB_AddTabRequested;
            this.MAIN_TAB.OnTabDrop += this.MAIN_TAB_OnTabDrop;
            this.splitContainer.Panel2.Controls.Add(this.MAIN_TAB);
        }

        /// <summary>
        /// The toolbars and menus of Config/Tools.xml in the main window's toolbars manager, the
        /// helper that hands their clicks to HandleToolClick, and the data core's status drawn on
        /// the DATACORE_STATUS tool.
        /// </summary>
        private void InitializeToolbars()
        {
            this.toolbarCreator = new ToolbarsCreator(this.toolbarsManager);
            this.toolbarsHelper = new ToolbarsHelper(this.toolbarsManager, this.toolbarCreator, this);
            this.dataCoreStatusHelper = new DataCoreStatusHelper(this.dataCore, this.toolbarsManager.Tools["DATACORE_STATUS"]);
        }
    

        /// <summary>
        /// The control creator's brand control at the foot of the navigator, which the theme
        /// reaches with the navigator's appearance.
        /// </summary>
        private void InitializeBrandControl()
        {
            this.brandControl = this.controlCreator.CreateBrandControl();
            this.brandControl.Dock = DockStyle.Bottom;
            this.brandControl.Height = 24;
            this.splitContainer.Panel1.Controls.Add(this.brandControl);
        }

        /// <summary>
        /// The bank folder's entries, which the admin bank-folder window shows.
        /// </summary>
        internal BankTreeData BankTreeData
        {
            get { return this.bankTreeData; }
        }

        /// <summary>
        /// Whether the user may write the bank-folder entry a worksheet or window is bound to.
        /// </summary>
        public bool IsBankordnerEntryWritePermissioned(string bankordnerId)
        {
            return this.bankOrdnerTree != null && this.bankOrdnerTree.IsWritePermissionedForSpecificNode(bankordnerId);
        }

        /// <summary>
        /// The name of the bank-folder entry; empty when there is none.
        /// </summary>
        public string GetBankordnerText(string bankordnerId)
        {
            return this.bankTreeData == null ? string.Empty : GetControlCaptionFromBankordner(bankordnerId);
        }

        /// <summary>
        /// Opens a window bookmark of the bank folder in the selected worksheet, bound to its entry.
        /// </summary>
        private void bankOrdnerTree_OpenControlRequest(string bankordnerId)
        {
            BankordnerControlData data = LoadControlDataFromBankordner(bankordnerId);
            Type type = data.loaded ? GetType(data.controlType) : null;
            Control control = type == null ? null : DeserializeControlFromType(type, data.controlData) as Control;
            if (control == null)
            {
                return;
            }
            AddItemToWorkspace(GetControlCaptionFromBankordner(bankordnerId), control, true, true, data.controlType);
            QuickAccessPanel quickAccessPanel = GetQuickAccessPanelForControl(control);
            if (quickAccessPanel != null)
            {
                quickAccessPanel.BankOrdnerId = bankordnerId;
                quickAccessPanel.OriginBankordnerControlData = data.controlData;
            }
        }

        /// <summary>
        /// Opens a worksheet bookmark of the bank folder as a new worksheet bound to its entry, as
        /// a workspace's worksheet filed in the bank folder is loaded.
        /// </summary>
        private void bankOrdnerTree_OpenWorksheetRequest(string bankordnerId)
        {
            BankordnerControlData data = LoadControlDataFromBankordner(bankordnerId);
            if (!data.loaded)
            {
                return;
            }
            SingleWorksheetElement element = Worksheet.DeserializeFromXml(data.controlData);
            Worksheet sheet = LoadWorkSheet154(AddWorksheet(), "", GetControlCaptionFromBankordner(bankordnerId), "",
                new DeserializeInfoList(), element.ControlData, element.DockData, WorkspaceVersion, bankordnerId, null);
            if (!string.IsNullOrEmpty(element.CompositeKey))
            {
                SetWorksheetCompositeKey(sheet, element.CompositeKey);
            }
            sheet.OriginBankordnerControlData = element;
        }

        /// <summary>
        /// The windows of the worksheet that are told when they are shown.
        /// </summary>
        private List<IDisplayedNotificationControl> GetDisplayNotficationControls(Worksheet worksheet)
        {
            List<IDisplayedNotificationControl> result = new List<IDisplayedNotificationControl>();
            if (worksheet != null && worksheet.GroupForm != null && worksheet.GroupForm.UDM != null)
            {
                foreach (DockableControlPane pane in worksheet.GroupForm.UDM.ControlPanes)
                {
                    if (pane.Control is QuickAccessPanel)
                    {
                        result.AddRange(pane.Control.Controls.OfType<IDisplayedNotificationControl>());
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// The field-map navigator in its panel of the navigator bar.
        /// </summary>
        private void InitializeFieldMapNavigator()
        {
            this.fieldmapNavigator1 = new MarketManager.Ui.Navigator.FieldmapNavigator();
            this.fieldmapNavigator1.Dock = DockStyle.Fill;
            this.P_FIELDMAP_NAVIGATOR.Controls.Add(this.fieldmapNavigator1);
            this.fieldmapNavigator1.LoadFields(null, null);
        }

        /// <summary>
        /// The snapshot refresh is offered while the feed holds snapshot instruments.
        /// </summary>
        private void FieldServer_HasSnapshotInstrumentsChanged(object sender, EventArgs e)
        {
            SetRefreshSnapshotToolEnabled();
        }
    

        /// <summary>
        /// A fresh chart of the type (or the embedded chart given); with showInNewWorksheet it is
        /// put on a new worksheet, else the caller places it.
        /// </summary>
        public ChartControl AddChart(ControlType controlType, ChartControl embeddedChartControl, bool showInNewWorksheet)
        {
            ChartControl chart = embeddedChartControl ?? MarketManager.Ui.Chart.Service.ChartControlService.Instance.CreateChartControl(controlType, null);
            if (showInNewWorksheet)
            {
                AddWorksheet();
                AddItemToWorkspace("", chart, true, true, controlType);
            }
            return chart;
        }
    }
}
