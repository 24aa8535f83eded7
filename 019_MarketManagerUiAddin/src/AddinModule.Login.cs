/*
 * Drives the add-in's login and connection start-up and reacts to later session changes. Status
 * events from a session TCP server are routed to login, reconnect, disconnect or
 * invalid-credential handling. A login runs InitializeAddin, which gets credentials (showing the
 * settings dialog when they are missing), creates the single DataCore, updates config files and
 * starts the market server. Both ProcessLogin and an Accepted login status from the data core lead
 * to CreateDataContextAndInitializeFinalLogin, which builds the data context, reads permissions
 * and enables the UI only when RTD is permissioned. The methods share m_dataCore, dataContext, the
 * permission flags, the wait dialog and the ribbon buttons.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using ObroVik.MSO;
using ObroVik.XL;
using Extensibility;
using MarketManager.Core;
using MarketManager.Data;
using MarketManager.Data.Contribution;
using MarketManager.Data.Contribution.Interfaces;
using MarketManager.Data.DataExchange;
using MarketManager.Data.Fields;
using MarketManager.Data.Update;
using MarketManager.Ui.Addin.Contribution;
using MarketManager.Ui.Addin.Helpers;
using MarketManager.Ui.Addin.Interfaces;
using MarketManager.Ui.Addin.TcpServer;
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.Settings.Classes;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using ProtoBuf;
using Galsato.DataAnalyticsXL.Data.Web;
using Galsato.DataAnalyticsXL.Logging;
using Galsato.DataAnalyticsXL.UI;
using Galsato.DataAnalyticsXL.UI.Controls;
using Galsato.DataAnalyticsXL.UI.Data;
using Galsato.DataAnalyticsXL.UI.Forms;
using Galsato.DataAnalyticsXL.UI.Interfaces;
using Galsato.DataAnalyticsXL.UI.Registry;
using Galsato.DataAnalyticsXL.UI.Settings;
using static MarketManager.Data.DataCore;
using static MarketManager.Data.DataCore.Login;
using static MarketManager.Data.DataCore.Permissions;
using AE2003 = ObroVik.MSO;
using Form = System.Windows.Forms.Form;
using Settings = Galsato.DataAnalyticsXL.UI.Settings;

namespace MarketManager.Ui.Addin
{
   /// <summary>
   ///   AddinModule implements the code for the Add-in module.
   /// </summary>
   public partial class AddinModule : ADXAddinModule, IContributionExcelAddin, IDataCoreConsumer
   {
      #region Private 

      #region methods

      private bool IsInvestmentManagerDaxlUser()
      {
         // Returns false unconditionally, so InitializeAddin keeps the credentials already in the
         // settings, and LoginStatus_Changed always continues to the final login step on an
         // Accepted status.
         return false;
      }

      /// <summary>
      /// Starts the Websocket-Server if it has not already been started.
      /// </summary>
      private void StartWebsocketServer()
      {
         // Guard that makes repeated calls harmless: only one server is created, and
         // SessionStatusChanged is never subscribed twice.
         if (socketServer != null)
         {
            return;
         }

         DataCore.MagicCallFromUiThread();
         socketServer = new SessionTcpServer();
         socketServer.SessionStatusChanged += SocketServer_SessionStatusChanged;
      }

      private void SocketServer_SessionStatusChanged(object sender, EventArgs e)
      {
         // Dispatch on the server's current status when the event fires; any status not listed
         // here only closes the wait dialog and re-enables B_SHOW_LOGIN.
         switch (socketServer.SessionTcpStatus)
         {
            case SessionTcpStatus.Login:
               ProcessLogin();
               break;
            case SessionTcpStatus.Reconnect:
               ProcessReconnect();

               break;
            case SessionTcpStatus.Disconnect:
               ProcessDisconnect();

               break;
            case SessionTcpStatus.InvalidCredentials:
               ProcessInvalidCredentials();
               break;
            default:
               DisposeWaitDialogStatus();
               break;
         }
      }

      private void ProcessLogin()
      {
         // Clears the RTD stop flag that ProcessDisconnect sets, before the add-in is initialised
         // again.
         this.RtdStopped = false;
         // The wait dialog loses its hide button and the cancel handler is detached, so the wait
         // dialog cannot be closed by the user while the login runs.
         this.waitDialog.RemoveHideButton(MarketManager.Ui.Addin.Resources.Addin.TEXT_VERBINDEN_BITTE_WARTEN);
         this.waitDialog.HideButton.Click -= CancelButton_Click;
         // InitializeAddin starts the market server, and the following call builds the data
         // context with isAsyncCall true, which also resets the connect and reconnect buttons and
         // the connected flag.
         this.InitializeAddin();
         this.CreateDataContextAndInitializeFinalLogin(true);
      }

      private void ProcessDisconnect()
      {
         // A disconnect hides the composite form, stops RTD and disables every ribbon control
         // except B_CONNECT.
         this.HideCompositeForm();
         this.RtdStopped = true;
         this.ChangeRibbonControlState(false);
      }

      private void ProcessReconnect()
      {
         // Reverses ProcessDisconnect: RTD runs again and the ribbon controls are enabled, without
         // a new login.
         RtdStopped = false;
         this.ChangeRibbonControlState(true);
      }

      private void ProcessInvalidCredentials()
      {
         MessageBox.Show(MarketManager.Ui.Addin.Resources.Addin.ERROR_INVALID_CREDENTIALS_RECONNECT);
      }

      /// <summary>
      /// Walks every ribbon group of adxRibbonTab1 and sets Enabled on each ribbon component inside
      /// it.
      /// </summary>
      private void ChangeRibbonControlState(bool enabled)
      {
         foreach (var group in this.adxRibbonTab1?.Controls?.OfType<ADXRibbonGroup>())
         {
            foreach (var control in group?.Controls?.OfType<IADXRibbonComponent>())
            {
               // B_CONNECT is left unchanged, so it keeps its own state when the rest of the
               // ribbon is disabled.
               if (control != this.B_CONNECT)
               {
                  control.Enabled = enabled;
               }
            }
         }
      }

      [ComVisible(false)]
      private void InitializeAddin()
      {
         if (IsInvestmentManagerDaxlUser())
         {
            SettingsObject.Instance.Login.UserName = socketServer?.Credentials?.GalsatoId;
            SettingsObject.Instance.Login.Password = socketServer?.Credentials?.Password;
         }

         // ShowLogin returns true when credentials are already stored or the user confirms the
         // dialog with both user name and password filled; otherwise the else branch closes the
         // wait dialog and nothing is started.
         if (ShowLogin(false))
         {
            B_CONNECT.Enabled = false;

            // Does nothing when ShowLogin has already created the data core, since CreateDataCore
            // only builds one when m_dataCore is null.
            CreateDataCore();
            if (AppUtils.Settings != null)
            {
               AppUtils.Settings["CULTURE"] = GetTwoLetteISOLanguage();
            }
            #region load server config if allowed
            ExcelAddin.Instance.AddMessage(new StatusMessage(MessageType.Normal, this.TranslateWithCurrentCulture("START_COPY_ALLUSERS")));
            // Files from the all-users directory are copied only for an all-users registration;
            // the start and end status messages are posted in both cases.
            if (RegisterForAllUsers)
            {
               CopyFilesFromAllUsersDirectory();
            }
            ExcelAddin.Instance.AddMessage(new StatusMessage(MessageType.Normal, this.TranslateWithCurrentCulture("END_COPY_ALLUSERS")));
            #endregion


            #region config update
            // A failed config update is reported as a status message only; initialisation still
            // continues with the data core step below.
            try
            {
               this.configUpdater = new ConfigUpdater();
               ExcelAddin.Instance.AddMessage(new StatusMessage(MessageType.Normal, this.TranslateWithCurrentCulture("START_UPDATE")));

               this.configUpdater.UpdateFiles(
                  SettingsObject.Instance.Login.UserName
                  , AppUtils.Settings.GetDirectory(Core.Settings.Directory.User, false)
                  , Properties.Settings.Default.AppConfigDirName);
            }
            catch (Exception e)
            {
               ExcelAddin.Instance.AddMessage(new StatusMessage(MessageType.Error, this.TranslateWithCurrentCulture("ERROR_UPDATE") + e.Message));
            }
            finally
            {
               // Runs whether or not the update threw, so the END_UPDATE message always follows
               // START_UPDATE.
               ExcelAddin.Instance.AddMessage(new StatusMessage(MessageType.Normal, this.TranslateWithCurrentCulture("END_UPDATE")));
            }
            #endregion

            #region market server initialization
            try
            {
               ExcelAddin.Instance.AddMessage(new StatusMessage(MessageType.Normal, this.TranslateWithCurrentCulture("INITIALIZE_DATACORE")));
               // The data core re-reads its configuration after the update, and only then is the
               // market server started with the stored credentials.
               m_dataCore.InitializeAfterConfigUpdate();
               InitialiseDataCore(SettingsObject.Instance.Login.UserName, SettingsObject.Instance.Login.Password);
            }
            catch (Exception e)
            {
               // Any exception from the data core start leaves B_CONNECT disabled; a missing
               // config file is reported with its path, any other error with its full text.
               B_CONNECT.Enabled = false;
               if (e is Core.MissingConfigFileException)
               {
                  Core.MissingConfigFileException ex = e as Core.MissingConfigFileException;
                  AppUtils.Logger.Info("Fehler während der Initialisierung des Datenkerns: " + ex.Message + " (" + ex.Path + ")");
                  AddMessage(new StatusMessage(MessageType.Error, this.TranslateWithCurrentCulture("MISSING_CONFIG_FILE") + ": " + ex.Path));
                  MessageBox.Show(ex.Message + " (" + ex.Path + ")", this.TranslateWithCurrentCulture("INITIALISE_DATA_CONNECTION_ERROR"));
               }
               else
               {
                  AppUtils.Logger.Info("Fehler während der Initialisierung des Datenkerns: " + e.ToString());
                  MessageBox.Show(e.ToString(), this.TranslateWithCurrentCulture("INITIALISE_DATA_CONNECTION_ERROR"));
               }
            }
            #endregion
            // Set even when the data core start threw, so later ShowLogin calls skip their
            // CreateDataCore call.
            this.m_isAlreadyConnected = true;
         }
         else
         {
            DisposeWaitDialogStatus();
         }
      }


      #region methods

      [ComVisible(false)]
      private void RequestPermissions()
      {

         #region Convensys
         // App ids "6" and "155" never get Convensys, whatever the data context reports.
         if (this.AppId.Equals("6") || this.AppId.Equals("155"))
         {
            m_isConvensysPermissioned = false;
         }
         else
         {
            // With no data context every permission below falls back to false through the
            // null-coalescing operator.
            m_isConvensysPermissioned = dataContext?.IsPermissioned(PermissionableFunction.UsesConvensys) ?? false;
         }
         #endregion

         #region rtd
         // RTD counts as permissioned when either IntradayQuotes or UsesDaxlRtd is granted; the
         // second is only asked when the first is false.
         m_isRtdPermissioned = dataContext?.IsPermissioned(PermissionableFunction.IntradayQuotes) ?? false;
         if (!m_isRtdPermissioned)
         {
            m_isRtdPermissioned = dataContext?.IsPermissioned(PermissionableFunction.UsesDaxlRtd) ?? false;
         }
         #endregion

         #region contribution store
         m_isContributionPermissioned = dataContext?.IsPermissioned(PermissionableFunction.UsesContributionStore) ?? false;
         #endregion

         #region reuters national archive feature
         m_isReutersNationalPermissioned = dataContext?.IsPermissioned(PermissionableFunction.UsesReutersNationalHistoricalDataFetch) ?? false;
         #endregion

         #region reuters international archive feature
         m_isReutersInternationalPermissioned = dataContext?.IsPermissioned(PermissionableFunction.UsesIntlHistoricalDataFetch) ?? false;
         #endregion

         #region throttle
         m_isThrottlePermissioned = dataContext?.IsPermissioned(PermissionableFunction.UsesDaxlThrottle) ?? false;
         #endregion

         #region InterestRateStructure
         m_isInterestRateStructurePermissioned = dataContext?.IsPermissioned(PermissionableFunction.UsesInterestRateStructure) ?? false;
         #endregion

         #region PagesContribution
         isPagesPermissioned = dataContext?.IsPermissioned(PermissionableFunction.UsesPagesContribution) ?? false;
         #endregion
         // Marks that the flags above have been filled; they stay false until the first call.
         this.PermissionsRequested = true;

         // Writes a single log line with the resulting flags, for example "Convensys: False, Rtd:
         // True, ..." for app id "6".
         AppUtils.Logger.Info("User Permissions --> Convensys: " + m_isConvensysPermissioned.ToString()
            + ", Rtd: " + m_isRtdPermissioned.ToString()
            + ", Contribution: " + m_isContributionPermissioned.ToString()
            + ", ReutersNational: " + m_isReutersNationalPermissioned.ToString()
            + ", Throttle: " + m_isThrottlePermissioned.ToString()
            + ", InterestRateStructure: " + m_isInterestRateStructurePermissioned.ToString());
      }



      [ComVisible(false)]
      private void InitialiseDataCore(string user, string password)
      {
         // Called on the data core before any handlers are touched or the server is started.
         m_dataCore.MagicCallFromUiThread();
         try
         {
            // Handlers are detached before they are attached again below, so a repeated start does
            // not fire LoginStatus_Changed or the session handler twice.
            m_dataCore.LoginStatusChanged -= this.LoginStatus_Changed;
            m_dataCore.SessionStatusChanged -= this.m_dataCore_SessionStatusChanged;

            // Falls back to app id "23" when the application settings have no AppId entry.
            string appId = AppUtils.ApplicationSettings.GetString("AppId", "23");
            ExcelAddin.Instance.AddMessage(new StatusMessage(MessageType.Normal, TranslateWithCurrentCulture("START_DATA_CONNECTION") + ". Application ID:" + appId));
            StatusMessage waitDataConnectionMessage = new StatusMessage(MessageType.Normal, this.TranslateWithCurrentCulture("WAIT_FOR_CONNECTION"));
            ExcelAddin.Instance.AddMessage(waitDataConnectionMessage);
            bool hasError = false;

            AppUtils.Logger.Info("Initialisiere DataCore für User '" + user + "' mit AppId '" + appId + "'.");
            m_dataCore.LoginStatusChanged += this.LoginStatus_Changed;
            m_dataCore.SessionStatusChanged += this.m_dataCore_SessionStatusChanged;
            // The add-in's own file version is passed with the credentials; a null or empty return
            // means the server started, any other text is the error shown to the user.
            string errorText = m_dataCore.StartMarketServer(user, password, "DAXL", appId
                  , System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).FileVersion, false);

            if (!string.IsNullOrEmpty(errorText))
            {
               hasError = true;
               ExcelAddin.Instance.AddMessage(new StatusMessage(MessageType.Error, errorText));
               AppUtils.Logger.Info("Fehler beim Starten des MarketServer: " + errorText);
               MessageBox.Show(errorText, TranslateWithCurrentCulture("DATA_CONNECTION_START_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            // The field server events are subscribed only after a successful start; on an error
            // the wait dialog is closed instead.
            if (!hasError)
            {
               m_dataCore.FieldServer.ProviderAvailable += this.FieldServer_ProviderAvailable;
               m_dataCore.FieldServer.ProviderUnavailable += this.FieldServer_ProviderUnavailable;
               m_dataCore.FieldServer.HasSnapshotInstrumentsChanged += this.FieldServer_HasSnapshotInstrumentsChanged;
               AppUtils.Logger.Info("MarketServer erfolgreich gestartet.");
            }
            else
            {
               DisposeWaitDialogStatus();
            }
         }
         catch (Exception e)
         {
            // An exception while starting shows the connection-settings hint with the exception
            // text, logs it and puts the UI into its uninitialised state.
            MessageBox.Show(this.TranslateWithCurrentCulture("CHECK_CONNECTION_SETTINGS") + "\n(" + e.ToString() + ")", this.TranslateWithCurrentCulture("DATA_CONNECTION_START_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            AppUtils.Logger.Info("Fehler beim Starten des MarketServer: " + e.ToString());
            this.InitialiseAddinUi(false);
         }
      }

      /// <summary>
      /// Handles the data core's login result: Accepted continues to the final login step, and
      /// every other status disables the UI, stops session notifications, logs, informs the user
      /// and closes the wait dialog.
      /// </summary>
      public void LoginStatus_Changed(object o, EventArgs e)
      {
         LoginStatus status = m_dataCore.LoginStatus.Status;

         if (status.Equals(LoginStatus.Accepted))
         {
            if (!IsInvestmentManagerDaxlUser())
            {
               // Called with isAsyncCall false, so the connect and reconnect buttons and the
               // connected flag are not touched there.
               this.CreateDataContextAndInitializeFinalLogin(false);
            }
         }
         else if (status.Equals(LoginStatus.WrongPass) ||
                  status.Equals(LoginStatus.UnknownUser))
         {
            InitialiseAddinUi(false);
            m_dataCore.SessionStatusChanged -= this.m_dataCore_SessionStatusChanged;
            AppUtils.Logger.Info("Fehler bei der Initialisierung, Logindaten ungültig.");
            MessageBox.Show(this.TranslateWithCurrentCulture("ERROR_INITIALIZATION_CHECK_LOGINDATA"), HelperFunctions.AssemblyProductName,
                            MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            DisposeWaitDialogStatus();
         }
         else if (status.Equals(LoginStatus.ApiTimeout))
         {
            InitialiseAddinUi(false);
            m_dataCore.SessionStatusChanged -= this.m_dataCore_SessionStatusChanged;
            AppUtils.Logger.Info("Fehler bei der Initialisierung: " + m_dataCore.LoginStatus.Status.ToString());
            // Timeout and permission-load failures append the raw status name to the translated
            // message.
            MessageBox.Show(this.TranslateWithCurrentCulture("ERROR_INITIALIZATION_TIMEOUT") + m_dataCore.LoginStatus.Status.ToString(), HelperFunctions.AssemblyProductName,
                            MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            DisposeWaitDialogStatus();
         }
         else if (status.Equals(LoginStatus.FailedToLoadPermissions))
         {
            InitialiseAddinUi(false);
            m_dataCore.SessionStatusChanged -= this.m_dataCore_SessionStatusChanged;
            AppUtils.Logger.Info("Fehler bei der Initialisierung, Permissions konnten nicht geladen werden: " + m_dataCore.LoginStatus.Status.ToString());
            MessageBox.Show(this.TranslateWithCurrentCulture("ERROR_INITIALIZATION_LOAD_PERMISSIONS_FAILED") + m_dataCore.LoginStatus.Status.ToString(), HelperFunctions.AssemblyProductName,
                            MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            DisposeWaitDialogStatus();
         }
         else
         {
            // Any other status, including ones added to LoginStatus later, ends up here with the
            // generic connection hint and the user name in the log.
            this.InitialiseAddinUi(false);
            m_dataCore.SessionStatusChanged -= this.m_dataCore_SessionStatusChanged;
            AppUtils.Logger.Info("Initialisierung fehlgeschlagen, bitte Verbindungsdaten prüfen (User: '" + m_dataCore.LoginStatus.User + "', LoginStatus: '" + m_dataCore.LoginStatus.Status + "'.");
            MessageBox.Show(this.TranslateWithCurrentCulture("ERROR_INITIALIZATION_CHECK_CONNECTION"), HelperFunctions.AssemblyProductName,
                            MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            DisposeWaitDialogStatus();
         }
      }

      private void CancelButton_Click(object sender, EventArgs e)
      {
      
               // Closes the wait dialog; ProcessLogin detaches this handler from the hide button
               // before the login runs.
               DisposeWaitDialogStatus();
      }

      /// <summary>
      /// Final login step: builds the data context, reads permissions and either enables the add-in
      /// (RTD permissioned) or shows NOT_PERMISSIONED and leaves the UI uninitialised.
      /// </summary>
      public void CreateDataContextAndInitializeFinalLogin(bool isAsyncCall)
      {
         // Settings are read again before the data context is created from them.
         this.m_settings.Read();
         this.dataContext = DataCore.DataContextManager.GetContext(this);
         this.dataContext.ConnectionStatusChanged += this.dataContext_ConnectionStatusChanged;
         this.chainMonitor.InitChainMonitor(this.dataContext);

         // Must run after dataContext is assigned, since every permission flag is read from it;
         // before this line all flags keep their earlier values.
         RequestPermissions();

         // Worksheet observation starts and pending worksheet changes are processed only when
         // contribution is enabled and a page processor exists.
         if (IsContributionEnabled)
         {
            if (m_pageProcessor != null)
            {
               m_worksheetObserver.Start();
               m_pageProcessor.ProcessWorksheetChange();
            }
         }
         // The RTD permission decides whether the add-in becomes usable at all; the other
         // permission flags do not gate this step.
         if (m_isRtdPermissioned)
         {
            #region Function Name
            // The RTD formula name is taken from DataExchangeUtil and RTD use is recorded in the
            // settings.
            this.RTDFunction = DataExchangeUtil.GetRtdFormulaName();
            AppUtils.Settings["USE_RTD"] = true.ToString();
            #endregion
            int rtdLogEnabledValue = 0;
            ((IExcelAddin)ExcelContributionAddin.ContributionAddinInstance).RegHelper.GetRTDLogging(out rtdLogEnabledValue);
            // Only a registry value of exactly 1 turns RTD logging on; 0, or any other value,
            // leaves it off and no RTD logger is created.
            if (rtdLogEnabledValue == 1)
            {
               m_isRTDLoggingEnabled = true;
               // The RTD log is placed under the contribution subdirectory of the user's
               // application data path.
               this.m_rtdLogger = new BaseLogger(Path.Combine(HelperFunctions.UserAppDataPath, ContributionStore.ContributionSubDir), "RTDLogger", "log_config.xml");
               AppUtils.Logger.Info("RTD logging ist aktiviert");
            }
            else
            {
               m_isRTDLoggingEnabled = false;
               AppUtils.Logger.Info("RTD logging ist deaktiviert");
            }
            // DataCoreInitialized subscribers are told before the UI is initialised; with no
            // subscribers the event is skipped.
            if (this.DataCoreInitialized != null)
            {
               this.DataCoreInitialized(this, new EventArgs());
            }
            // The add-in's UI with the data connection available: the module counts as initialised.
            InitialiseAddinUi(true);
         }
         else
         {
            InitialiseAddinUi(false);
            // Without RTD permission session notifications from the data core are no longer
            // handled.
            m_dataCore.SessionStatusChanged -= this.m_dataCore_SessionStatusChanged;
            this.DisposeWaitDialogStatus();
            AppUtils.Logger.Info("User '" + m_dataCore.LoginStatus.User + "' nicht permissioniert für die Nutzung des AddTeldetra, LoginStatus: " + m_dataCore.LoginStatus.Status);
            MessageBox.Show(this.TranslateWithCurrentCulture("NOT_PERMISSIONED"), HelperFunctions.AssemblyProductName,
                            MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
         }

         // Set in both branches, before the request-status visibility is applied to the task pane.
         lastStatFieldProvider = true;
         this.DisplaySettings_ShowRequestStatusChanged(this, EventArgs.Empty);
         // The contribution store is created only when the market server is running, and its
         // console window is hidden first.
         if (m_dataCore.IsMarketServerStarted)
         {
            DisposeWaitDialogStatus();

            m_dataCore.MarketServerConsoleVisible = false;
            this.CreateAndStartContributionStore();
         }
         else
         {
            DisposeWaitDialogStatus();
         }

         // Closing the wait dialog again is harmless: DisposeWaitDialogStatus does nothing once
         // the dialog is disposed, apart from enabling B_SHOW_LOGIN.
         DisposeWaitDialogStatus();
         // Only the call from ProcessLogin passes true; there the connect button replaces the
         // reconnect button and the add-in is marked connected.
         if (isAsyncCall)
         {
            SetButtonsStateAfterInitialise(true);
            btReconnect.Visible = false;
            B_CONNECT.Visible = true;
            connected = true;
         }
      }

      private void dataContext_ConnectionStatusChanged(object sender, DataContext.ConnectionStatusChangedEventArgs e)
      {
         // Disconnected is treated as the session being taken by another application: buttons are
         // disabled, reconnect is offered, the composite form is hidden and connected becomes
         // false.
         if (e.Status == DataContext.ConnectionStatus.Disconnected)
         {
            MarketManager.Core.AppUtils.Logger.Warn(this.TranslateWithCurrentCulture("SESSION_TAKEN_BY_OTHER_APPLICATION"));
            AddMessage(new StatusMessage(MessageType.Warning, this.TranslateWithCurrentCulture("SESSION_TAKEN_BY_OTHER_APPLICATION")));
            SetButtonsStateAfterInitialise(false);
            btReconnect.Visible = true;
            B_CONNECT.Visible = false;
            HideCompositeForm();
            connected = false;
         }
         else
         {
            MarketManager.Core.AppUtils.Logger.Info(this.TranslateWithCurrentCulture("SESSION_TAKEN_BACK"));
            AddMessage(new StatusMessage(MessageType.Normal, this.TranslateWithCurrentCulture("SESSION_TAKEN_BACK")));
            // Any other status counts as the session being taken back, but the buttons return only
            // for an RTD-permissioned user; otherwise only the message is posted.
            if (this.m_isRtdPermissioned)
            {
               SetButtonsStateAfterInitialise(true);
               btReconnect.Visible = false;
               B_CONNECT.Visible = true;
               connected = true;
            }
         }
      }

      /// <summary>
      /// Returns whether usable credentials are available, after showing the settings dialog when
      /// user name or password is empty or forceShow is true.
      /// </summary>
      private bool ShowLogin(bool forceShow)
      {
         bool retVal = true;
         if (!m_isAlreadyConnected)
         {
            // The data core is only created while no connection has been made yet; CreateDataCore
            // itself also skips creation when one exists.
            CreateDataCore();
         }
         //Sprache einstellen
         if (AppUtils.Settings != null)
         {
            AppUtils.Settings["CULTURE"] = GetTwoLetteISOLanguage();
            // Sets the culture from the current language and lets the data core re-read its
            // configuration, only when settings exist.
            m_dataCore.InitializeAfterConfigUpdate();
         }
         // Example: stored user and password with forceShow false skips the dialog and returns
         // true; forceShow true followed by Cancel returns false.
         if (string.IsNullOrEmpty(SettingsObject.Instance.Login.UserName) ||
             string.IsNullOrEmpty(SettingsObject.Instance.Login.Password) ||
             forceShow)
         {
            // The wait dialog is hidden while the settings dialog is open and shown again
            // afterwards.
            SetWaitDialogStatusVisibility(false);
            var settingsForm = new DaxlConfigurationForm();

            // The window-size handler is attached only while connected, and detached below under
            // the same check.
            if (IsConnected())
            {
               settingsForm.DisplaySettings.ManualSizeInputWindowChanged += this.DisplaySettings_ManualSizeInputWindowChanged;
            }
            settingsForm.CommonSettings.ShowRequestStatusChanged += this.DisplaySettings_ShowRequestStatusChanged;
            DialogResult res = ThemeDialog.ShowConfigControl(settingsForm, Translator.Translation("UNIVERSAL.Settings"));
            if (res == DialogResult.OK)
            {
               // OK alone is not enough: both user name and password must be non-empty after the
               // dialog closes.
               retVal = !string.IsNullOrEmpty(SettingsObject.Instance.Login.UserName) && !string.IsNullOrEmpty(SettingsObject.Instance.Login.Password);
            }
            else
            {
               retVal = false;
            }
            if (IsConnected())
            {
               settingsForm.DisplaySettings.ManualSizeInputWindowChanged -= this.DisplaySettings_ManualSizeInputWindowChanged;
            }
            settingsForm.CommonSettings.ShowRequestStatusChanged -= this.DisplaySettings_ShowRequestStatusChanged;
            settingsForm.Visible = false;
            // The settings form and its event subscriptions are dropped before returning, so each
            // call works on a new form.
            settingsForm.Dispose();
            SetWaitDialogStatusVisibility(true);
         }
         return retVal;
      }

      private void SetWaitDialogStatusVisibility(bool visible)
      {
         // B_SHOW_LOGIN is enabled exactly when the wait dialog is hidden; with no dialog, or a
         // disposed one, nothing changes.
         if (this.waitDialog != null && !waitDialog.IsDisposed)
         {
            this.waitDialog.Visible = visible;
            this.B_SHOW_LOGIN.Enabled = !visible;
         }
      }

      private void DisposeWaitDialogStatus()
      {
         if (this.waitDialog != null && !waitDialog.IsDisposed)
         {
            // Only a visible dialog is disposed; a hidden one, such as while the settings dialog
            // is open, is kept.
            if (this.waitDialog.Visible)
            {
               this.waitDialog.Dispose();
            }
         }
         // Always re-enables B_SHOW_LOGIN, even when there was no dialog to close.
         this.B_SHOW_LOGIN.Enabled = true;
      }

      private void DisplaySettings_ManualSizeInputWindowChanged(object sender, EventArgs e)
      {
         if (this.compositeForm != null)
         {
            this.compositeForm.UpdateForm();
         }
      }

      private void DisplaySettings_ShowRequestStatusChanged(object sender, EventArgs e)
      {
         // Applies ShowRequestState to the second control of the first task pane, and only when
         // that pane exists and has more than one control.
         if (this.taskPanesManager != null && this.taskPanesManager.Items != null
             && this.taskPanesManager.Items[0].TaskPaneInstance != null && this.taskPanesManager.Items[0].TaskPaneInstance.Controls.Count > 1)
         {
            this.taskPanesManager.Items[0].TaskPaneInstance.Controls[1].Visible = ShowRequestState;
         }
      }

      private void ClearTraceListeners()
      {
         // Each listener is closed before the collection is cleared, so the resources they hold
         // are released and not just dropped.
         foreach (object listener in Trace.Listeners)
         {
            ((TraceListener)listener).Close();
         }
         Trace.Listeners.Clear();
      }

      private void CreateDataCore()
      {
         // The data core is created once; later calls return without touching trace listeners,
         // paths or the environment.
         if (m_dataCore == null)
         {
            ClearTraceListeners();
            string assembliesPath = this.ADXAppDomain.BaseDirectory;

            // For an all-users registration the common and user application data paths are used;
            // otherwise both point to the folder of the executing assembly, e.g.
            // "...\Addin\Module.dll" gives "...\Addin".
            string appData = this.RegisterForAllUsers ? HelperFunctions.CommonAppDataPath : Assembly.GetExecutingAssembly().Location.Substring(0, Assembly.GetExecutingAssembly().Location.LastIndexOf("\\"));
            string userAppData = this.RegisterForAllUsers ? HelperFunctions.UserAppDataPath : Assembly.GetExecutingAssembly().Location.Substring(0, Assembly.GetExecutingAssembly().Location.LastIndexOf("\\"));

            ((IExcelAddin)ExcelContributionAddin.ContributionAddinInstance).RegHelper.SetConfigPath(appData);

            // The original PATH is kept in m_originEnvPath before the add-in's base directory is
            // appended for this process.
            m_originEnvPath = Environment.GetEnvironmentVariable("path");
            string pathEnv = m_originEnvPath + ";" + assembliesPath;
            Environment.SetEnvironmentVariable("path", pathEnv);
            AppUtils.Logger.Info("Erzeuge DataCore mit AppDataPath '" + appData + "' und UserAppPath '" + userAppData + "'");
            m_dataCore = new DataCore(appData, userAppData);
            // Detaching first keeps MarketServerPermissionChanged from being subscribed twice to
            // the shared Permissions instance.
            Permissions.Instance.Changed -= MarketServerPermissionChanged;
            Permissions.Instance.Changed += MarketServerPermissionChanged;
         }
      }

      #endregion
      #endregion

      #endregion
   }
}
