/*
 * Builds and runs the main window's state around logging on to the market server.
 * InitializeDataCore subscribes to the data core's login and session events and starts the server.
 * The first login notification reports any failure and then calls InitializeOnLogon, which builds
 * the toolbars, a worksheet, the bank folder tree, key handling and theming, disposes the splash
 * screen, shows the form and loads the default workspace. Later session changes show or hide an
 * overlay that hides floating and external windows and suspends the key filter meanwhile. Dispose
 * undoes the event subscriptions and releases the helpers created along the way.
 */
using MarketManager.Core;
using MarketManager.Data.Bankordner;
using MarketManager.Data.MasterDataUser;
using MarketManager.Ui.Alerts;
using MarketManager.Ui.Bankordner;
using MarketManager.Ui.Chart;
using MarketManager.Ui.Frame.Appearance;
using MarketManager.Ui.Frame.Controls;
using MarketManager.Ui.Frame.Helpers;
using MarketManager.Ui.Frame.Keyboard;
using MarketManager.Ui.Frame.Properties;
using MarketManager.Ui.Matrix;
using MarketManager.Ui.News;
using MarketManager.Ui.Reporting;
using MarketManager.Ui.Reuters;
using MarketManager.Ui.Search;
using MarketManager.Ui.Tools;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Threading;
using System.Threading;
using System.Windows.Forms;
using Application = System.Windows.Forms.Application;
using System.Xml.Serialization;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTree;
using MarketManager.BaseTypes;
using MarketManager.Core.Util.Status;
using MarketManager.Data;
using MarketManager.Data.Bankordner;
using MarketManager.Data.Common;
using static MarketManager.Data.DataCore.Permissions;
using static MarketManager.Data.DataCore;
using static MarketManager.Data.DataCore.Login;
using MarketManager.Data.Fields;
using MarketManager.Data.MasterDataUser;
using MarketManager.Data.Search;
using MarketManager.Data.Web;
using MarketManager.Ui.Bankordner;
using MarketManager.Ui.Frame.Appearance;
using MarketManager.Ui.Look;
using MarketManager.Ui.Tools;
using BRANODOR.SplashScreen;
using BRANODOR.Workspace;

namespace MarketManager.Ui.Frame
{
    partial class MainForm
    {
        #region Init (17) 

        /// <summary>
        /// Runs once, from dataCore_LoginStatusChanged, for accepted logins and for rejected ones
        /// that are not treated as hard errors. Steps that need an accepted login are guarded by
        /// loginSuccessful. The order matters: the splash screen is still alive while its status is
        /// set, the form is registered as the context's main form before the splash screen goes
        /// away, and the form is shown before metadata and the default workspace are loaded.
        /// </summary>
        private void InitializeOnLogon()
        {
            // Evaluated once and reused for the user data block and for remote control at the end,
            // so both use the same outcome.
            bool loginSuccessful = dataCore.LoginStatus.Status == LoginStatus.Accepted;

            toolbarCreator.CheckToolbarPermissions();

            AddWorksheet();

            if (loginSuccessful)
            {
                // LoadUserInfos checks the login again and only builds the bank folder tree when
                // AppId and User are also set. Otherwise bankTreeData and bankOrdnerTree stay
                // null, and the key handler and ApplyTheme test for that.
                LoadUserInfos();
                InitializeFieldMapNavigator();
            }

            this.SetSplashScreenStatus("FRAME_MAINFORM_Oberfläche wird erzeugt");

            // The server state button is hosted inside the status bar panel. The panel takes the
            // button's width, and the bar is made one pixel taller than the button.
            this.STATUSBAR.Panels["MARKETSERVER"].Control = this.stateButton;
            this.STATUSBAR.Panels["MARKETSERVER"].Width = this.stateButton.Width;
            this.STATUSBAR.Height = this.stateButton.Height + 1;

            // Created here because ApplyTheme styles loadWorkspaceScreen and its border. Setting
            // Owner makes it an owned window of the main form in WinForms, so it is minimized and
            // closed along with the main form.
            this.loadWorkspaceScreen = new LoadApplicationScreen();
            this.loadWorkspaceScreen.Owner = this;

            if (AppUtils.Settings["SHOW_TOOLBAR_TEXT"] != null)
            {
                bool showToolbars = Convert.ToBoolean(AppUtils.Settings["SHOW_TOOLBAR_TEXT"]);
            }
            
            // The form starts in an unsaved-changes-free state: saving is disabled and HasChanged
            // is cleared.
            this.EnableDisableSaveMenuItem(false);

            // We use this for testing the password change while the server is connected
            Permissions.Instance.Changed += new EventHandler(MarketServerPermissionChanged);
            HasChanged = false;

            // The ticker control exists only if either of the two read permissions is granted.
            // Otherwise genoTicker stays null, and ApplyTheme and Dispose check for that.
            if (Permissions.Instance.IsPermissioned(PermissionableFunction.GenoTickerRead) ||
                Permissions.Instance.IsPermissioned(PermissionableFunction.GalaxyNewsRead))
            {
                this.genoTicker = new CustomerNewsControl();
                this.genoTicker.CustomerNewsAvailable += new EventHandler(genoTicker_CustomerNewsAvailable);
            }

        #region Keys

           // The key map is loaded before the filter is installed, because each key-up reaching
           // messageFilter_WmKeyup is looked up in m_keysConfiguration.
           // Application.AddMessageFilter registers the filter for the whole message loop, so
           // key-ups from other windows of this application reach the handler too.
           m_keysConfiguration = new KeysConfiguration();
            m_keysConfiguration.Deserialize();
            ApplicationMessageFilter messageFilter = new ApplicationMessageFilter();
            messageFilter.WmKeyup += new ApplicationMessageFilter.WmKeyupDelegate(this.messageFilter_WmKeyup);
            Application.AddMessageFilter(messageFilter);
            #endregion

            AppUtils.Logger.Info("InitApplication Settings");
            InitApplicationSettings();

            AlertWindow alerts = this.AlertWindow;
            // When a form is the ApplicationContext's MainForm, closing it ends the message loop,
            // so from here on the application's lifetime follows this form.
            applicationContext.MainForm = this;
            AppUtils.Logger.Info("MainForm: MainForm als applicationContext.MainForm gesetzt.");
            // The splash screen is released before the form is shown, and the field is cleared so
            // it is not used again.
            splashScreen.Dispose();
            splashScreen = null;
            AppUtils.Logger.Info("MainForm: splashScreen disposed und null.");
            this.InitializeThemeManagerHelper();
            this.SetRefreshSnapshotToolEnabled();
            Show();

            // Search metadata is initialized before the default workspace is loaded.
            this.searchMetaDataLoadHelper.InitializeMetaData();
            this.LoadDefaultWorkspace();

            this.AddAutoComplete();

            // Remote control is enabled only for an accepted login, and only if the permission
            // check in InitializeRemoteControl also passes.
            if (loginSuccessful)
            {
                this.InitializeRemoteControl();
            }
        }


        /// <summary>
        /// Reacts to a single settings key and ignores all others. The subscription is removed
        /// again in Dispose.
        /// </summary>
        private void Settings_Changed(object sender, MarketManager.Core.Settings.ChangedEventArgs e)
        {
            if(e.Key == "CB_ONLY_SHOW_WINDOW_FRAME")
            {
                this.ApplyConfigDialogSettings();
            }
        }


        #region Themen

        /// <summary>
        /// Pushes the active theme's appearances onto the toolbars, the bank folder tree, the
        /// explorer bar, the tab area, the split container, the load screen, the brand control, the
        /// ticker host, the overlay and finally every worksheet. contentA styles navigation areas
        /// and contentB styles content areas. The tree exists only after a successful bank folder
        /// load, hence the null check. Its UpdateDataSet(true, …) call comes after the new images
        /// are assigned.
        /// </summary>
        private void ApplyTheme()
        {
            AppearanceManager appearanceManager = themeManager.AppearanceManager;
            Theme activeTheme = themeManager.ActiveTheme;

            appearanceManager.ApplyAppearance(this.toolbarsManager);

            dataCoreStatusHelper.ActiveTheme = activeTheme;

            NavigationBarContentAppearance contentA = appearanceManager.GetAppearance<NavigationBarContentAppearance>();
            
            if (this.bankOrdnerTree != null)
            {
                bankOrdnerTree.ContentAppearance = contentA;
                bankOrdnerTree.ControlImage = activeTheme.GetImage(ImageId.UltraTreeControl);
                bankOrdnerTree.WorksheetImage = activeTheme.GetImage(ImageId.UltraTreeWorksheet);
                bankOrdnerTree.FolderOpenImage = activeTheme.GetImage(ImageId.UltraTreeFolderOpen);
                bankOrdnerTree.FolderClosedImage = activeTheme.GetImage(ImageId.UltraTreeFolderClosed);
                Exception exception;
                this.bankOrdnerTree.UpdateDataSet(true, out exception);
            }

            ControlAreaContentAppearance contentB = appearanceManager.GetAppearance<ControlAreaContentAppearance>();

            AppearanceUtil.ApplyAppearance(this.explorerBar, appearanceManager.GetAppearance<NavigationBarConfigAppearance>());
            AppearanceUtil.ApplyAppearance(this.explorerBar, contentA);
            AppearanceUtil.ApplyAppearance(this.MAIN_TAB, contentB, false);
            ApplicationConfigAppearance applicationconfigA = appearanceManager.GetAppearance<ApplicationConfigAppearance>();
            AppearanceUtil.ApplyAppearance(this.splitContainer, applicationconfigA, false);

            // white background for loadwork
            applicationconfigA.DefaultBackground = applicationconfigA.AlternateBackground;
            AppearanceUtil.ApplyAppearance(loadWorkspaceScreen, applicationconfigA, true);
            loadWorkspaceScreen.BorderColor = applicationconfigA.Border;

            AppearanceUtil.ApplyAppearance(this.brandControl, contentA, true);
            this.brandControl.ContentAppearance = contentA;

            // The ticker has a parent only while its floating window is open, because
            // genoForm_FormClosing clears Parent. A hidden ticker is therefore not themed here.
            if (this.genoTicker != null && this.genoTicker.Parent != null)
            {
                AppearanceUtil.ApplyAppearance(this.genoTicker.Parent, contentB, false);
            }

            // The overlay and its dialog are themed even while the overlay is not on the form, so
            // they already match the theme when ShowOverlay adds them.
            AppearanceUtil.ApplyAppearance(this.Overlay, contentB);
            AppearanceUtil.ApplyAppearance(this.Overlay.Dialog, contentB);
            this.Overlay.Dialog.Apprearance = contentB;

            ApplyThemeToWorksheets();
        }

        /// <summary>
        /// For every worksheet, resets the tab images and passes the appearance manager to each
        /// GroupForm1 that sits directly in the tab page's Controls. Controls nested deeper are not
        /// searched, and other control types are skipped.
        /// </summary>
        private void ApplyThemeToWorksheets()
        {
            AppearanceManager appearanceManager = themeManager.AppearanceManager;
            foreach (Worksheet worksheet in worksheets)
            {
                SetWorksheetTabImages(worksheet);
                foreach (Control control in worksheet.Tab.TabPage.Controls)
                {
                    GroupForm1 groupForm = control as GroupForm1;
                    if (groupForm != null)
                    {
                        groupForm.ApplyTheme(appearanceManager);
                        groupForm = null;
                    }
                }
            }
        }
        #endregion

        #endregion Init 

        #region Methods (77) 

        #region Private Methods (77) 

        #region Login
        /// <summary>
        /// Sets a flag in the user settings indiciating a failed login. This flag is
        /// used for not restarting a failed login after update / reboot of the client.
        /// </summary>
        /// <param name="failedLogin"></param>
        private void SetFailedLoginFlagInSettings(bool failedLogin)
        {
            // Removing the key before adding it replaces any earlier value instead of adding a
            // second entry. Save writes the flag out at once, before the caller may call
            // Application.Exit.
            AppUtils.Settings.Remove("LAST_LOGIN_FAILED");
            AppUtils.Settings.Add("LAST_LOGIN_FAILED", failedLogin);
            AppUtils.Settings.Save();
        }
        #endregion

        #region Keys
        /// <summary>
        /// Called by the application-wide message filter with the released key's code and the
        /// handle of the window that received it. While noMessageFilterWmKeyup is set, nothing
        /// happens. Otherwise the key code is looked up in the key map, where null means the key
        /// has no command, and the mapped command is run.
        /// </summary>
        private void messageFilter_WmKeyup(int keyCode, IntPtr hWnd)
        {
            if (this.noMessageFilterWmKeyup)
            {
            }
            else
            {
                Key2Method method = m_keysConfiguration[keyCode];
                if (method != null)
                {
                    switch (method.Method)
                    {
                        case KeyMethods.ShowControl:
                            ShowControl(method.ControlType, new DataObject());
                            break;

                        // Admin-only. bankTreeData is null when no bank folder was loaded, for
                        // example after a rejected login or with empty master data, so the
                        // shortcut then does nothing.
                        case KeyMethods.ShowCertificateMatrixNewIssueDz:
                            if (bankTreeData != null && bankTreeData.IsAdminMode)
                            {
                                ShowControl(ControlType.CertificateMatrixNewIssueDz, new DataObject());
                            }
                            break;

                        // Each press flips the console visibility. Pressing the key twice restores
                        // the original state.
                        case KeyMethods.ShowProcessExplorer:
                            if (this.dataCore != null)
                            {
                                this.dataCore.MarketServerConsoleVisible = !this.dataCore.MarketServerConsoleVisible;
                            }
                            break;

                        case KeyMethods.ShowDataCoreDiagnostics:
                            // Toggles diagnostics and passes the main form to the data core's
                            // diagnostics control on every press, whether it is being shown or
                            // hidden.
                            if (this.dataCore != null)
                            {
                                this.dataCore.DiagnosticsVisible = !this.dataCore.DiagnosticsVisible;
                                this.dataCore.SetMainFormForDiagnosticsControl(this);
                            }
                            break;

                        case KeyMethods.LoadApplication:
                            LoadApplication();
                            break;

                        case KeyMethods.PrintWorksheet:
                            PrintWorksheet();
                            break;

                        case KeyMethods.PrintWorkspace:
                            PrintWorkspace();
                            break;

                        case KeyMethods.SaveApplication:
                            // Without a current workspace file name the save goes through
                            // SaveApplicationAs instead.
                            if (!string.IsNullOrEmpty(this.workspaceFileName))
                            {
                                SaveApplication(this.workspaceFileName);
                            }
                            else
                            {
                                SaveApplicationAs();
                            }
                            break;

                        case KeyMethods.ShowAdminBankordner:
                            if (bankTreeData != null && bankTreeData.IsAdminMode)
                            {
                                // The admin tree window is created lazily and recreated once it
                                // has been disposed. Its request events are wired only when a new
                                // instance is created, so repeated presses do not attach the
                                // handlers twice.
                                if (bankTreeForm == null || bankTreeForm.IsDisposed)
                                {
                                    bankTreeForm = new BankTreeForm(this);
                                    bankTreeForm.OpenControlRequest += new MarketManager.Ui.Bankordner.BankTree.OpenControlRequestHandler(bankOrdnerTree_OpenControlRequest);
                                    bankTreeForm.OpenWorksheetRequest += new MarketManager.Ui.Bankordner.BankTree.OpenWorksheetRequestHandler(bankOrdnerTree_OpenWorksheetRequest);
                                }
                                Util.MakeFormTopMostForApplication(this, bankTreeForm);
                                bankTreeForm.Show();
                            }
                            break;

                        case KeyMethods.MinimizeApplicationSpace:
                            MinimizeApplicationSpace();
                            break;

                        case KeyMethods.RefreshSnapshots:
                            RefreshSnapshotData();
                            break;

                        case KeyMethods.RestoreOrMinimizeWindowSpace:
                            // captionsVisible records which of the two layouts is active, so the
                            // same key alternates between restoring and minimizing the window
                            // space.
                            if (!captionsVisible)
                            {
                                RestoreWindowSpace();
                                captionsVisible = true;
                            }
                            else
                            {
                                MinimizeWindowSpace();
                                captionsVisible = false;
                            }
                            break;

                        case KeyMethods.ShowInfoScreen:
                            ShowInfoScreen();
                            break;

                        case KeyMethods.ChangeWorksheet:
                            // Moves to the next worksheet tab.
                            MAIN_TAB.SelectNextTab();
                            break;

                        case KeyMethods.ShowHideNavigator:
                            ShowHideNavigator();
                            break;

                        case KeyMethods.ShowAdminBrowser:
                            if (Permissions.Instance.IsPermissioned(PermissionableFunction.ToolBrowserAdminRead))
                            {
                                ShowAdminBrowser();
                            }
                            break;
                        case KeyMethods.CloseWindow:
                            // Control.FromHandle returns null for windows that are not controls of
                            // this application, and such key-ups are ignored. A control inside a
                            // dock pane closes that pane through the selected worksheet's
                            // GroupForm. Any other control closes its containing form, except the
                            // main form itself, so this shortcut never closes the application
                            // window.
                            Control control = Control.FromHandle(hWnd);
                            if (control != null)
                            {
                                DockableControlPane pane = GetDockPaneForControl(control);
                                if (pane != null)
                                {
                                    this.GetSelectedWorksheet().GroupForm.ClosePane(pane);
                                }
                                else
                                {
                                    Form parentForm = control.FindForm();
                                    if (parentForm != null)
                                    {
                                        if (parentForm != this)
                                        {
                                            parentForm.Close();
                                        }
                                    }
                                } 
                            }
                            break;
                        case KeyMethods.ControlNotifyDisplayTrue:
                        case KeyMethods.ControlNotifyDisplayFalse:
                            // Both commands share this branch, and the bool passed on is true only
                            // for the True variant. It takes effect only when the selected
                            // worksheet's active control is a QuickAccessPanel whose own active
                            // control implements INotifyDisplay.
                            if (selectedWorksheet.GroupForm.ActiveControl is QuickAccessPanel)
                            {
                                QuickAccessPanel panel = (QuickAccessPanel)(selectedWorksheet.GroupForm.ActiveControl);
                                if (panel.ActiveControl is INotifyDisplay)
                                {
                                    INotifyDisplay notifyDisplay = (INotifyDisplay)(panel.ActiveControl);
                                    notifyDisplay.DisplayChanged(method.Method == KeyMethods.ControlNotifyDisplayTrue);
                                }
                            }
                            break;

                        case KeyMethods.ShowInfragisticsUIElementViewer:
                            // Gated by its own permission. Each press opens a new viewer window
                            // owned by the main form.
                            if (Permissions.Instance.IsPermissioned(PermissionableFunction.ShowInfragisticsUIElementViewer))
                            {
                                Infragistics.Win.UIElementViewer.UIElementViewerForm elementViewerForm = new Infragistics.Win.UIElementViewer.UIElementViewerForm();
                                elementViewerForm.Show(this);
                            }
                            break;
                    }
                }
            }
        }
        #endregion

        #region Menu Events
        /// <summary>
        /// Collapsing the navigation pane also sets the splitter to 25 pixels. Expanding only
        /// changes the pane state and leaves the splitter where it is.
        /// </summary>
        private void ShowHideNavigator()
        {
            if (explorerBar.NavigationPaneExpandedState == NavigationPaneExpandedState.Expanded)
            {
                explorerBar.NavigationPaneExpandedState = NavigationPaneExpandedState.Collapsed;
                splitContainer.SplitterDistance = 25;
            }
            else
            {
                explorerBar.NavigationPaneExpandedState = NavigationPaneExpandedState.Expanded;
            }
        }
        #endregion
        #region Events

        /// <summary>
        /// A chain symbol takes precedence. Otherwise the first instrument of dropped field lists
        /// is used; for example, instruments A and B give A. An empty instrument list and other
        /// data formats are ignored.
        /// </summary>
        private void MAIN_TAB_OnTabDrop(object sender, MarketManager.Ui.Frame.TabControl.TabDropEventArgs e)
        {
            if (e.DataObject.ContainsChainSymbol())
            {
                SetCompositeInstrument((string)e.DataObject.GetChainSymbol());
            }
            else if (e.DataObject.ContainsFieldLists())
            {
                FieldLists fieldLists = e.DataObject.GetFieldLists();
                if (fieldLists.Instruments.Length > 0)
                {
                    SetCompositeInstrument(fieldLists.Instruments[0]);
                }
            }
        }
        /// <summary>
        /// The first news notification puts the ticker control into a new 480×320 themed tool
        /// window, centred on the screen and owned by the main form. While that window is open,
        /// genoTickerVisible is true and later notifications do nothing here. The theme is applied
        /// after Show.
        /// </summary>
        void genoTicker_CustomerNewsAvailable(object sender, EventArgs e)
        {
            if (!genoTickerVisible)
            {
                Look.Controls.ThemeForm genoForm = new Look.Controls.ThemeForm();
                genoForm.FormBorderStyle = FormBorderStyle.SizableToolWindow;
                genoForm.Size = new Size(480, 320);
                genoForm.Text = AppUtils.Translations["ControlType.GenoTicker"];
                genoForm.StartPosition = FormStartPosition.CenterScreen;
                genoTicker.Dock = DockStyle.Fill;
                genoForm.Controls.Add(genoTicker);
                genoForm.FormClosing += new FormClosingEventHandler(genoForm_FormClosing);
                genoForm.Show(this);
                genoTickerVisible = true;
                AppearanceUtil.ApplyAppearance(genoForm, themeManager.AppearanceManager.GetAppearance<ControlAreaContentAppearance>(), false);
            }
        }

        /// <summary>
        /// Detaches the ticker before the window closes. A form closed after Show disposes its
        /// child controls, so without this the ticker could not be placed into a new window on the
        /// next notification. The ticker is disposed separately in Dispose.
        /// </summary>
        void genoForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            genoTicker.Parent = null;
            genoTickerVisible = false;
        }
        #endregion

        #region BankOrdner

        /// <summary>
        /// With empty master data, the bank folder panel shows an error panel that names the
        /// logged-in user id instead of a tree. Otherwise it creates the tree data from the web
        /// request server, institution number and user id, takes the window title from the master
        /// data, adds the tree to the panel, creates the user's node and loads the data. Exceptions
        /// from that second part are logged and not rethrown; if loading throws, the three tree
        /// event handlers are not attached. The splash status is restored in the finally block in
        /// both cases.
        /// </summary>
        private void InitializeBankOrdner(GalsatoMasterData galsatoMasterData)
        {
            if (galsatoMasterData.IsEmpty)
            {
                ErrorPanel ep = new ErrorPanel();
                ep.Dock = DockStyle.Fill;
                ep.ErrorText = AppUtils.Translations["FRAME.MAINFORM_Fehler beim Laden der Benutzerinformationen"] + "\n\n" + AppUtils.Translations["FRAME.MAINFORM_Angemeldeter Benutzer"] + " " + this.userId + "\n" + AppUtils.Translations["FRAME.MAINFORM_Bankordner steht nicht zur Verfügung"];
                this.P_BANKORDNER.Controls.Add(ep);
            }
            else
            {
                string lastState;
                // The current splash text is returned in lastState so the finally block can put it
                // back after the navigator data has loaded.
                SetSplashScreenStatus("FRAME_MAINFORM_Navigatordaten werden geladen", out lastState);
                WebRequestServer web = MainUi.Instance.DataCore.WebRequestServer;
                this.bankTreeData  = new BankTreeData(web, galsatoMasterData.InstitutsNummer, userId, galsatoMasterData);
                this.Text = galsatoMasterData.AppTitle;
                this.bankOrdnerTree = new BankTree(this.bankTreeData);
                this.bankOrdnerTree.Dock = DockStyle.Fill;
                this.P_BANKORDNER.Controls.Add(this.bankOrdnerTree);
                try
                {
                    try
                    {
                        // The description is first name, a space, then the name, each only if
                        // valid. For example, first name X and name Y give "X Y", only name Y
                        // gives "Y", and only first name X gives "X " with a trailing space.
                        string userDescription = "";
                        if (!galsatoMasterData.IsEmpty)
                        {
                            if (galsatoMasterData.HasValidFirstName)
                            {
                                userDescription = galsatoMasterData.UserFirstName + " ";
                            }
                            if (galsatoMasterData.HasValidUserName)
                            {
                                userDescription += galsatoMasterData.UserName;
                            }

                            this.bankTreeData.CreateUserNodeIfNotExists(this.userId, userDescription);
                        }

                        // Handlers are attached after LoadData, so no open or bookmark request
                        // reaches this form while the initial load runs.
                        this.bankOrdnerTree.LoadData(true);
                        this.bankOrdnerTree.OpenControlRequest += new MarketManager.Ui.Bankordner.BankTree.OpenControlRequestHandler(bankOrdnerTree_OpenControlRequest);
                        this.bankOrdnerTree.OpenWorksheetRequest += new MarketManager.Ui.Bankordner.BankTree.OpenWorksheetRequestHandler(bankOrdnerTree_OpenWorksheetRequest);
                        this.bankOrdnerTree.BookmarkCreated += new MarketManager.Ui.Bankordner.BankTree.BookmarkCreatedHandler(bankOrdnerTree_BookmarkCreated);
                    }
                    catch (Exception exception)
                    {
                        AppUtils.Logger.Info(exception);
                    }
                }
                finally
                {
                    this.SetSplashScreenStatus(lastState);
                }
            }
        }
        #endregion
        #region ApplicationFrame
        #region UserDefinedData
        /// <summary>
        /// Any change of the worksheet style reapplies the tab styles.
        /// </summary>
        private void workSheetStyle_Changed(object sender, EventArgs e)
        {
            ApplyTabStyles();
        }
        #endregion


        #endregion
#region Dispose
        /// <summary>
        /// OnBeforeDispose and OnAfterDispose run on every call, but the body runs only until
        /// disposed is set, so repeated calls do not release anything twice. Managed members are
        /// released only when disposing is true. base.Dispose, temp file deletion and ticker
        /// disposal run in both paths. The ticker is handled separately because
        /// genoForm_FormClosing may have detached it from every parent.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            OnBeforeDispose();

            if (!disposed)
            {
                Select();
                if (disposing)
                {
                    if (MarketManager.Core.AppUtils.Settings != null)
                    {
                        // Removes the handler by building an equal delegate. Delegate equality on
                        // the same target and method removes the earlier subscription.
                        MarketManager.Core.AppUtils.Settings.Changed -= new EventHandler<MarketManager.Core.Settings.ChangedEventArgs>(Settings_Changed);
                    }

                    if (themeManagerHelper != null)
                    {
                        themeManagerHelper.Dispose();
                        themeManagerHelper = null;
                    }

                    if (dataCoreStatusHelper != null)
                    {
                        dataCoreStatusHelper.Dispose();
                        dataCoreStatusHelper = null;
                    }

                    if (toolbarsManager != null)
                    {
                        toolbarsManager.Dispose();
                        toolbarsManager = null;
                    }

                    if (alertWindow != null)
                    {
                        alertWindow.Dispose();
                        alertWindow = null;
                    }

                    if (brandControl != null)
                    {
                        this.brandControl.Dispose();
                    }

                    if (dataCore != null)
                    {
                        // Mirrors the subscriptions made in InitializeDataCore. Clearing dataCore
                        // also makes the null checks in the key handler and LoadUserInfos skip
                        // their work afterwards.
                        dataCore.SessionStatusChanged -= new EventHandler<SessionStatusChangedEventArgs>(dataCore_SessionStatusChanged);
                        dataCore.LoginStatusChanged -= new EventHandler(dataCore_LoginStatusChanged);
                        dataCore.StopAdvertismentServer();
                        dataCore = null;
                    }

                    if (MAIN_TAB != null)
                    {
                        // Drag, mouse and deserialization handlers are removed from the tab
                        // control before the remaining components are disposed.
                        this.MAIN_TAB.DragOver -= new DragEventHandler(this.MAIN_TAB_DragOver);
                        this.MAIN_TAB.DragDrop -= new DragEventHandler(this.MAIN_TAB_DragDrop);
                        this.MAIN_TAB.MouseUp -= new MouseEventHandler(this.MAIN_TAB_MouseUp);
                        MAIN_TAB.Deserialization -= new EventHandler(MAIN_TAB_Deserialization);
                        MAIN_TAB.Deserialized -= new EventHandler(MAIN_TAB_Deserialized);
                    }

                    if (components != null)
                    {
                        components.Dispose();
                    }
                }

                base.Dispose(disposing);
                // Runs after base.Dispose, so temp files are deleted after the form's controls
                // have been released.
                DeleteAllFilesInTemp();

                if (genoTicker != null)
                {
                    this.genoTicker.Dispose();
                    this.genoTicker = null;
                }
                disposed = true;
            }
            
            OnAfterDispose();
        }

        #endregion





        /// <summary>
        /// Calls InitializeBankOrdner only when the data core exists, its login status is present
        /// and accepted, and both AppId and User are non-empty. Each failed check only writes a log
        /// line, except a null data core, which does nothing.
        /// </summary>
        private void LoadUserInfos()
        {
            if (this.dataCore != null)
            {
                if (this.dataCore.LoginStatus != null)
                {
                    MarketManager.Data.DataCore.Login login = this.dataCore.LoginStatus;

                    if (login.Status == LoginStatus.Accepted)
                    {
                        if (!string.IsNullOrEmpty(login.AppId) && !string.IsNullOrEmpty(login.User))
                        {
                            InitializeBankOrdner(this.dataCore.GalsatoMasterData);
                            AppUtils.Logger.Info("MainForm: LoadUserInfos: " + login.AppId + ", " + login.User + ".");
                        }
                        else
                        {
                            AppUtils.Logger.Info("MainForm: Ungültiger AppId oder User in LoadUserInfos: " + login.AppId + ", " + login.User + ".");
                        }
                    }
                    else
                    {
                        AppUtils.Logger.Info("MainForm: LoginStatus.Status ungleich Accepted in LoadUserInfos.");
                    }
                }
                else
                {
                    AppUtils.Logger.Info("MainForm: LoginStatus ist null in LoadUserInfos.");
                }
            }
        }

        /// <summary>
        /// Interlocked.Increment lets only the first notification through, even if notifications
        /// come from several threads or repeat. Later ones only raise the counter. WrongPass,
        /// NotPermissioned, ResourceExceeded and UnknownUser are hard errors: they show an error,
        /// set the failed-login flag unless in terminal mode, save the login settings and call
        /// Application.Exit. Any other failed status only shows a warning. InitializeOnLogon
        /// follows in every case.
        /// </summary>
        void dataCore_LoginStatusChanged(object sender, EventArgs e)
        {
            if (Interlocked.Increment(ref this.initializedByLoginCount) == 1)
            {
                AppUtils.Logger.Info("MainForm: dataCore_LoginStatusChanged.");
                bool loginSuccessful = dataCore.LoginStatus.Status == LoginStatus.Accepted;
                
                bool hardPolitenessError = false;
                switch (dataCore.LoginStatus.Status)
                {
                    case LoginStatus.WrongPass:
                    case LoginStatus.NotPermissioned:
                    case LoginStatus.ResourceExceeded:
                    case LoginStatus.UnknownUser:
                        hardPolitenessError = true;
                        break;
                }
                if (loginSuccessful)
                {
                    SetFailedLoginFlagInSettings(false);
                }
                else
                {
                    string loginStatusErrorCaption = AppUtils.Translations["FRAME.MAINFORM_LoginFailed_Caption"];
                    // The text key is built from the status name. For example, WrongPass gives
                    // "FRAME.MAINFORM_LoginFailed_Text_WrongPass", so each status needs its own
                    // translation entry.
                    string loginStatusErrorText = AppUtils.Translations["FRAME.MAINFORM_LoginFailed_Text_" + dataCore.LoginStatus.Status.ToString()];
                    if (hardPolitenessError)
                    {
                        Look.Controls.ThemeMessageBox.ShowError(this, loginStatusErrorText);
                        if (!AppUtils.Settings.TerminalMode)
                        {
                            SetFailedLoginFlagInSettings(true);
                        }
                        AppUtils.Settings.Login.Save();
                        Application.Exit();
                    }
                    else
                    {
                        Look.Controls.ThemeMessageBox.ShowWarning(this, loginStatusErrorText);
                    }
                }
                InitializeOnLogon();
            }
        }

        /// <summary>
        /// Status flags are tested in a fixed order, so when several are set, the first match wins.
        /// For example, UnconfirmedConnection together with SessionTaken is handled only as an
        /// unconfirmed connection. Timeout and Okay are compared for equality rather than as flags,
        /// so a combined value with either falls through to the log line.
        /// </summary>
        void dataCore_SessionStatusChanged(object sender, SessionStatusChangedEventArgs e)
        {
            if ((e.CurrentStatus & LoginSessionStatus.UnconfirmedConnection) == LoginSessionStatus.UnconfirmedConnection)
            {
                string sessionStatusText = AppUtils.Translations["FRAME.MAINFORM_ConfirmSession_Text"];
                // With forceReconnect set, the session is confirmed without asking. Otherwise a
                // timed yes/no box is shown with a timeout argument of 30. Any answer other than
                // Yes disposes the form and exits the application.
                if (this.forceReconnect)
                {
                    e.ConfirmSession();
                }
                else
                {
                    if (MarketManager.Ui.Frame.Controls.TimedMessageBox.Show(sessionStatusText, MarketManager.Ui.Look.Controls.CustomButtonDefinition.Sets.YesNo, 30) == DialogResult.Yes)
                    {
                        e.ConfirmSession();
                    }
                    else
                    {
                        AppUtils.Logger.Info("MainForm: Anwendung beendet, da Sessionübernahme nicht bestätigt.");
                        Dispose();
                        Application.Exit();
                    }
                }
            }
            else if ((e.CurrentStatus & LoginSessionStatus.ConnectionDisabled) == LoginSessionStatus.ConnectionDisabled)
            {
                this.ShowOverlay(MainFormOverlay.Trigger.SessionServerUnreachable);
            }
            else if ((e.CurrentStatus & LoginSessionStatus.SessionTaken) == LoginSessionStatus.SessionTaken)
            {
                // neue Sessionübernahme
                if (this.dataCore.AdditionalPermissions.IsPermissioned(PermissionableFunction.DisplayNewSession))
                {
                    this.ShowOverlay(MainFormOverlay.Trigger.SessionTaken);
                }
            }
            else if (e.CurrentStatus == LoginSessionStatus.Timeout)
            {
                string sessionTimeout = AppUtils.Translations["FRAME.MAINFORM_SessionTimeout_Text"];
                Look.Controls.ThemeMessageBox.ShowError(this, sessionTimeout); 
                Application.Exit();
            }
            else if (e.CurrentStatus == LoginSessionStatus.Okay)
            {
                this.HideOverlay();
            }
            else
            {
                AppUtils.Logger.Info("MainForm: Unkown SessionStatus. Remaining " + e.FormerStatus);
            }
        }

        /// <summary>
        /// Any trigger other than Serialisation cancels a running worksheet or workspace load
        /// first. The overlay is added only once, so floating windows of the selected worksheet and
        /// the external windows are hidden only on the first call. The key filter is stopped unless
        /// it is already suspended. Show runs on every call with the new reason, so a later trigger
        /// updates an overlay that is already visible.
        /// </summary>
        private void ShowOverlay(MainFormOverlay.Trigger reason)
        {
            if ((this.IsLoadingWorkSheet || this.isWorkspaceLoading) && reason != MainFormOverlay.Trigger.Serialisation)
            {
                this.CancelDeserialization();
            }

            if (!this.Controls.Contains(this.Overlay))
            {
                Worksheet worksheet = this.GetSelectedWorksheet();
                if (worksheet != null) worksheet.GroupForm.UDM.ShowFloatingWindows = false;
                this.externalWindows.ForEach(p => p.Visible = false);
                this.Controls.Add(this.Overlay);
            }

            if (!this.IsMessageFilterWmKeyupSuspended) this.StopMessageFilterWmKeyup();
            this.Overlay.Show(this, reason);
        }

        /// <summary>
        /// Reverses ShowOverlay: it restores floating and external windows and restarts the key
        /// filter, then hides the overlay and removes it from the form's controls, so the next
        /// ShowOverlay adds it again.
        /// </summary>
        private void HideOverlay()
        {
            Worksheet worksheet = this.GetSelectedWorksheet();
            // The selected worksheet may be null here, as in ShowOverlay, so its floating
            // windows are restored only when one exists.
            if (worksheet != null) worksheet.GroupForm.UDM.ShowFloatingWindows = true;
            this.externalWindows.ForEach(p => p.Visible = true);
            this.RestartMessageFilterWmKeyup();

            this.Overlay.Hide();
            this.Controls.Remove(this.Overlay);
        }

        private bool InitializeDataCore(string user, string password)
        {
            this.dataCore.MagicCallFromUiThread();
            this.SetSplashScreenStatus("FRAME_MAINFORM_Datenverbindung wird aufgebaut");

            // The login and session handlers are attached before StartMarketServer, so
            // notifications raised while the server starts are not missed.
            dataCore.SessionStatusChanged += new EventHandler<SessionStatusChangedEventArgs>(dataCore_SessionStatusChanged);
            dataCore.LoginStatusChanged += new EventHandler(dataCore_LoginStatusChanged);

            this.navigatorServerHelper = new NavigatorServerHelper(this, dataCore.NavigatorServer, desktopAlert);
            this.alertServerHelper = new AlertServerHelper(this, dataCore.AlertServer, this.desktopAlert);
            // The AppId setting defaults to "6" when it is not configured. An error message is
            // only written to the status output and does not stop the method. Success is reported
            // through IsMarketServerStarted.
            string errorMessage = dataCore.StartMarketServer(user, password, "MMF", AppUtils.ApplicationSettings.GetString("AppId", "6"), this.versionString, true);
            if (errorMessage != null)
            {
                Status.WriteLine(errorMessage);
            }
            // The snapshot handler is attached only when a field server exists. Errors from the
            // initial tool-state update are logged so they do not abort the data core setup.
            if (dataCore.FieldServer != null)
            {
                this.dataCore.FieldServer.HasSnapshotInstrumentsChanged += this.FieldServer_HasSnapshotInstrumentsChanged;
                try
                {
                    this.SetRefreshSnapshotToolEnabled();
                }
                catch (Exception ex)
                {
                    AppUtils.Logger.Info("MainForm: Fehler beim initialen Aufruf von SetRefreshSnapshotToolEnabled. " + ex.ToString());
                }
            }            

            // These number-format settings are applied after every start attempt, whatever its
            // outcome: two decimal digits, with the double format override flag set to "True".
            AppUtils.Settings.NumberFormatInfo.NumberDecimalDigits = 2;
            AppUtils.Settings["FIELD_DOUBLEFORMAT_OVERRIDE"] = "True";

            return dataCore.IsMarketServerStarted;
        }

        /// <summary>
        /// Long polling for remote control is switched on only with the RemoteControl permission.
        /// Nothing here switches it off again.
        /// </summary>
        private void InitializeRemoteControl()
        {
            // Remote Control Long Polling
            if (MainUi.Instance.DataCore.AdditionalPermissions.IsPermissioned(PermissionableFunction.RemoteControl))
            {
                MarketManager.Ui.AppCommands.PortfolioNet.PortfolioNetLongPolling.Enabled = true;
            }
        }

        /// <summary>
        /// Sets the same changed flag on the GroupForm of every open worksheet. It does not change
        /// the form's own HasChanged.
        /// </summary>
        private void SetHasChanged(bool changedStatus)
        {
            foreach (Worksheet worksheet in this.worksheets)
            {
                worksheet.GroupForm.HasChanged = changedStatus;
            }
        }
        #endregion Private Methods 
        #endregion Methods 
    }
}
