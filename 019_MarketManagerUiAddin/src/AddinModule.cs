/*
 * Runs the add-in module inside Excel. The constructor reads registry settings (enabled flag,
 * auto-connect, request status, UI language) and builds the ribbon. AddinInitialize copies
 * per-user config files and starts a one-second timer, and AddinStartupComplete creates the data
 * core and restores the refresh check boxes; with auto-connect set it also starts a websocket
 * server or calls InitializeAddin. Deferred work goes through a command queue: once Excel is
 * ready, the timer turns itself off and runs a VBA timer macro, and ProcessCommandQueue invokes
 * the due entries by reflection, requeues the rest and turns the timer back on. BeginShutdown sets
 * a flag that silences the timer handler, saves the check box states, then tears down the timer,
 * contribution store and workbook observer.
 */
using ObroVik.MSO;
using ObroVik.RTD;
using ObroVik.ToolbarControls;
using ObroVik.XL;
using MarketManager.Core;
using MarketManager.Data;
using MarketManager.Data.Contribution;
using MarketManager.Data.Contribution.Interfaces;
using MarketManager.Data.Update;
using MarketManager.Ui;
using MarketManager.Ui.Addin;
using MarketManager.Ui.Addin.Contribution;
using MarketManager.Ui.Addin.Helpers;
using MarketManager.Ui.Addin.Interfaces;
using MarketManager.Ui.Addin.Resources;
using MarketManager.Ui.Addin.TcpServer;
using Microsoft.Office.Interop.Excel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Galsato.DataAnalyticsXL.Logging;

namespace MarketManager.Ui.Addin {
    [ComVisible(true)]
    [Guid("8827CA88-3A7E-4C66-9D58-3143A120BEA2")]
    [ProgId("MarketManager.ExcelAddin")]
    public partial class AddinModule : ADXAddinModule, IContributionExcelAddin, IDataCoreConsumer, Extensibility.IDTExtensibility2, IContributionAddin, IDataContextOwner {
        #region Constants

        /// <summary>
        /// Windows locale identifiers, passed straight to CultureInfo, for German and US English.
        /// These are the only two UI languages the code accepts; any other value falls back to
        /// LOCALE_EN, both in the constructor and in GetTwoLetteISOLanguage.
        /// </summary>
        private readonly int LOCALE_DE = 1031;
        private readonly int LOCALE_EN = 1033;

        #endregion Constants

        #region Fields

        /// <summary>
        /// Holds a fresh GUID string for each add-in instance, set once in the constructor and
        /// never regenerated, so two Excel processes running the add-in get different values.
        /// </summary>
        private string _excelID;

        [ComVisible(false)]
        private global::Galsato.DataAnalyticsXL.UI.Forms.CompositeForm compositeForm;

        [ComVisible(false)]
        private ADXRibbonGroup RG_SNAPSHOT_DATA;

        private ADXRibbonButton B_INSERT_FIELDMAP;

        private ADXRibbonGroup RG_OTHER;

        private ADXRibbonButton B_SHOW_LOGIN;

        private ADXRibbonButton B_SHOW_PROCESS_EXPLORER;

        private ADXRibbonButton B_SNAPSHOT_REFRESH;

        private ADXExcelAppEvents adxExcelEvents;
        private ADXRibbonLabel L_VERSION;
        private ADXRibbonGroup VERSION;

        private ADXRibbonButton B_CONNECT;

        private ADXRibbonGroup RG_CONTRIBUTION;

        private ImageList IL_CONTRIBUTION_STATE_LARGE;

        private ADXRibbonButton B_CONTRIBUTION_START;

        private ADXRibbonButton B_CONTRIBUTION_STOP;

        private ADXRibbonButton adxRibbonButton1;
        private ADXRibbonSeparator adxRibbonSeparator1;
        private ADXRibbonButton B_CONTRIBUTION_STATE;
        private ImageList IL_LARGE;
        private ADXRibbonGroup adxRibbonGroup1;
        private ADXRibbonButton B_CONTRIBUTION_REALTIME_LOAD;
        private ImageList IL_REALTIMELOAD_LARGE;
        private ADXRibbonButton B_CONTRIBUTION_QUEUE_LOAD;
        private ADXRibbonButton B_CONTRIBUTION_MONITOR;

        private ADXRibbonGroup adxRibbonGroup2;

        private ADXRibbonButton B_FUNCTIONS_INPUT;
        private ADXRibbonButton B_SHOW_MESSAGEFORM;

        private ADXRibbonGallery GAL_MORE_FUNCTIONS_REFRESH_ALL;
        private ADXRibbonGallery GAL_MORE_FUNCTIONS_REFRESH_WORKSHEET;
        private ADXRibbonItem itemWSIndexInstruments;
        private ADXRibbonItem itemWSYieldStructure;
        private ADXRibbonItem itemWBIndexInstruments;
        private ADXRibbonItem itemWBYieldStrucure;
        private ADXRibbonGroup RG_CONVENSYS;
        private ADXRibbonButton B_INPUT_CONVENSYS;
        private ADXRibbonButton B_ADD_INSTRUMENT;
        private ADXRibbonButton B_ADD_FIELD;

        private bool connected;
        private bool m_isAlreadyConnected;
        private BaseLogger m_rtdLogger;

        private global::Galsato.DataAnalyticsXL.UI.Forms.WaitDialog waitDialog;

        /// <summary>
        /// Looks up localized strings from the add-in's Addin resource set. Which language it
        /// returns follows the thread UI culture, and the constructor sets that culture from
        /// uiLanguage.
        /// </summary>
        private System.Resources.ResourceManager LocRM = new System.Resources.ResourceManager("MarketManager.Ui.Addin.Resources.Addin", typeof(MarketManager.Ui.Addin.Resources.Addin).Assembly);

        private BaseLogger m_convensysLogger;

        private ImageList IL_NEW;

        private VBA.VBAConnection m_vbaConnection;
        private bool m_IsInitialised = false;

        private ADXRibbonGroup gbRefreshData;
        private ADXRibbonCheckBox cbHistoricalData;
        private ADXRibbonButton btRefreshAll;
        private ADXRibbonButton btRefreshWorksheet;
        private ImageList IL_SMALL;
        private ADXRibbonItem itemWBHistory;
        private ADXRibbonItem itemWBIntraday;
        private ADXRibbonItem itemWBAll;
        private ADXRibbonItem itemWSHistory;
        private ADXRibbonItem itemWSIntraday;
        private ADXRibbonItem itemWSConvensys;
        private ADXRibbonItem itemWSAll;
        private ADXRibbonItem itemWBConvensys;
        private ADXRibbonCheckBox adxRibbonCheckBox1;

        private ADXRibbonCheckBox cbIndexInstruments;

        private ADXRibbonCheckBox cbConvensys;
        private bool m_AutoFormatHistory = true;
        private bool m_AutoFormatIntraday = true;
        private bool manuallSizeInputWindow = true;
        private ADXRibbonCheckBox cbIntradayData;

        private ContributionStore m_contributionStore;
        private bool m_contributionDiagnosticsMode = true;
        private bool m_isRTDLoggingEnabled;
        private bool m_invalidateGalsatoGetFieldOnWorkbookLoad = true;
        private bool m_isInShutdown;
        private DateTime m_lastWorkbookCheckTime = DateTime.MinValue;
        private ADXExcelTaskPanesManager taskPanesManager;
        public ADXExcelTaskPanesCollectionItem adxExcelTaskPanesCollectionItem1;
        private global::Galsato.DataAnalyticsXL.UI.Registry.RegistryHelper m_registryHelper;

        private global::Galsato.DataAnalyticsXL.UI.Settings.Settings m_settings;

        private MarketManager.Data.DataCore m_dataCore;
        private MineNex.Helper.ConvensysHelper m_convensysHelper;

        private string m_originEnvPath = null;

        private string m_RTDFunction = null;
        /// <summary>
        /// Holds the RTD throttle interval that SetButtonsStateAfterInitialise writes to Excel's
        /// RTD.ThrottleInterval. It is set to 0 when throttling is not permissioned, but in that
        /// case the value is not written back to Excel.
        /// </summary>
        private int m_throttle;
        private int m_oldThrottle;

        /// <summary>
        /// Holds the permission flags that SetButtonsStateAfterInitialise reads. Without RTD
        /// permission, every control it manages is forced off, whatever the caller passed.
        /// </summary>
        private bool m_isRtdPermissioned;
        private bool m_isContributionPermissioned;
        private bool m_isReutersNationalPermissioned;
        private bool m_isReutersInternationalPermissioned;
        private bool m_isThrottlePermissioned;
        private bool m_isInterestRateStructurePermissioned;
        private bool m_isConvensysPermissioned;
        private bool isPagesPermissioned;
        private bool permissionsRequested;
        private bool isTerminalMode;

        private DataContext dataContext;
        /// <summary>
        /// Both dictionaries start empty and are keyed by string. Nothing in this class removes
        /// entries from them.
        /// </summary>
        private Dictionary<string, galsatoPutRecordRegisterInfo> m_galsatoPutRecordFunctions = new Dictionary<string, galsatoPutRecordRegisterInfo>();

        private Dictionary<string, galsatoPutRecordRegisterInfo> m_galsatoPutRecordFunctionsInfo
            = new Dictionary<string, galsatoPutRecordRegisterInfo>();

        private ContributionForm m_contributionForm;

        /// <summary>
        /// Remembered image indices for the load buttons. They start at -1, which is outside any
        /// valid ImageList index, so the first real index always counts as a change.
        /// </summary>
        private int m_contributionRealtimeLoadOldImageIndex = -1;
        private int m_contributionQueueLoadOldImageIndex = -1;

        #endregion Fields

        #region ctor.

        public AddinModule() {
            // A new GUID per module instance gives each running add-in its own identifier.
            _excelID = Guid.NewGuid().ToString();

            m_commandQueue = new CommandQueue();
            chainMonitor = new ChainMonitor();
            m_statusMessages = new List<global::Galsato.DataAnalyticsXL.UI.Data.StatusMessage>();
            // The static instance references are assigned first, because the next line reads
            // RegHelper back through ContributionAddinInstance cast to IExcelAddin.
            ExcelContributionAddin.ContributionAddinInstance = this;
            global::Galsato.DataAnalyticsXL.UI.ExcelAddin.Instance = this;

            var excelAddin = (global::Galsato.DataAnalyticsXL.UI.Interfaces.IExcelAddin)ExcelContributionAddin.ContributionAddinInstance;
            // Setup continues when the enabled flag cannot be read or when it is non-zero. Only a
            // readable zero skips the rest, and then InitializeComponent never runs and m_settings
            // and m_worksheetObserver stay null.
            if (!excelAddin.RegHelper.GetEnabled(out int bEnabled) || bEnabled != 0) {
                excelAddin.RegHelper.GetAutoConnect(out this.m_autoConnect);

                if (this.isTerminalMode && m_autoConnect == 0) {
                    //wenn das AddIn im Terminalmode an ist und der AutoConnect noch nicht an ist, dann AutoConnect einschalten
                    m_autoConnect = 1;
                    RegHelper.SetAutoConnect(true);
                }

                excelAddin.RegHelper.GetShowRequestStatus(out m_showRequestStatus);

                // When no language is stored in the registry, the last Excel UI language is used.
                // Anything other than 1031 or 1033 becomes 1033, and the result is written back so
                // later starts read it directly.
                if (!excelAddin.RegHelper.GetUiLanguage(out this.uiLanguage)) {
                    // Default auf Englisch setzen bzw. Excel UiLang ermitteln
                    this.uiLanguage = ExcelRegistryHelper.GetExcelLastUILang(true);
                    if (!(this.uiLanguage == this.LOCALE_EN || this.uiLanguage == this.LOCALE_DE)) {
                        this.uiLanguage = this.LOCALE_EN;
                    }
                    excelAddin.RegHelper.SetUiLanguage(this.uiLanguage);
                }

                // Contribution is switched on in both the field and the registry every time this
                // branch runs, whatever value was stored before.
                this.m_contributionEnabledInRegistry = 1;
                excelAddin.RegHelper.SetContributionEnabled(true);
                m_settings = new global::Galsato.DataAnalyticsXL.UI.Settings.Settings();

                // The UI culture is set before InitializeComponent, so resource lookups made
                // afterwards on this thread use the chosen language.
                System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(this.uiLanguage);

                m_worksheetObserver = new WorkbooksObserver();
                // The observer is created and subscribed before the ribbon components are built.
                // Later code, such as the shutdown handler, relies on it being non-null whenever
                // the add-in is enabled.
                m_worksheetObserver.WorksheetAddOrRemove += m_worksheetObserver_WorksheetAddOrRemove;

                this.InitializeComponent();
            }
        }

        #endregion ctor.

        /// <summary>
        /// Empties the queue completely in one pass. Each entry whose ExecutionTime has passed is
        /// invoked once through reflection on its Target, using MethodName and Parameters. Entries
        /// not yet due are held aside and put back after the loop. Requeuing them inside the loop
        /// would make it spin forever, because GetCount would never reach zero. Example: entry A is
        /// due one second ago and B is due in five seconds. A is invoked, B is set aside, B is
        /// enqueued again, and the timer is turned back on.
        /// </summary>
        public void ProcessCommandQueue() {
            var deferredEntries = new List<CommandQueueEntry>();
            while (m_commandQueue.GetCount() > 0) {
                var entry = m_commandQueue.Dequeue();
                // Entries with a null target or an empty method name are logged and dropped, not
                // requeued.
                if (entry.ExecutionTime <= System.DateTime.Now) {
                    if (entry.Target != null) {
                        if (!String.IsNullOrEmpty(entry.MethodName)) {
                            var t = entry.Target.GetType();
                            System.Reflection.MethodInfo method = null;
                            try {
                                // Public and non-public instance methods are both found. An
                                // overloaded name throws AmbiguousMatchException, which is caught
                                // below and logged.
                                method = t.GetMethod(entry.MethodName, System.Reflection.BindingFlags.Public
                                        | System.Reflection.BindingFlags.Instance
                                        | System.Reflection.BindingFlags.NonPublic);
                                if (method != null) {
                                    try {
                                        // Arguments are bound with the default binder under the US
                                        // English culture, so any conversions do not depend on the
                                        // user's locale. An exception thrown by the target method
                                        // is caught and logged, and that entry is discarded.
                                        method.Invoke(entry.Target, System.Reflection.BindingFlags.Public
                                                    | System.Reflection.BindingFlags.NonPublic
                                                    | System.Reflection.BindingFlags.Instance
                                                    | System.Reflection.BindingFlags.InvokeMethod, null, entry.Parameters.ToArray(),
                                                    new CultureInfo(LOCALE_EN));
                                    } catch (Exception ex) {
                                        AppUtils.Logger.Info(ex);
                                    }
                                } else
                                    AppUtils.Logger.Info("CommandQueue - method with name " + entry.MethodName + " does not exists in the target object " + entry.Target.ToString());
                            } catch (ArgumentException ex) {
                                AppUtils.Logger.Info("CommandQueue - method with name " + entry.MethodName + " does not exists in the target object " + entry.Target.ToString() + ", Exception: " + ex);
                            } catch (System.Reflection.AmbiguousMatchException ex) {
                                AppUtils.Logger.Info("CommandQueue - method with name " + entry.MethodName + " exists more than once in the target object " + entry.Target.ToString() + ", Exception: " + ex);
                            }
                        } else AppUtils.Logger.Info("CommandQueue - the method name is null or empty");
                    } else AppUtils.Logger.Info("CommandQueue - the target is null");
                } else {
                    deferredEntries.Add(entry);
                }
            }

            // Entries that are not yet due go back into the queue in their original relative
            // order.
            foreach (var queueEntry in deferredEntries) {
                m_commandQueue.Enqueue(queueEntry);
            }
            // The tick handler turns the timer off before it runs the macro. The timer starts
            // again here, after a pass over the queue, so it does not fire again while a pass is
            // still running.
            m_commandQueueCheckTimer.Enabled = true;
        }

        /// <summary>
        /// Applies permissions and the connected state to the ribbon. The connect button is always
        /// disabled, whatever enable is.
        /// </summary>
        private void SetButtonsStateAfterInitialise(bool enable) {
            if (!m_isRtdPermissioned) {
                enable = false;
            }

            B_ConvertDde2Rtd.Enabled = enable;
            B_INSERT_FIELDMAP.Enabled = enable;
            B_FUNCTIONS_INPUT.Enabled = enable;
            B_CONNECT.Enabled = false;
            B_SHOW_PROCESS_EXPLORER.Visible = enable;
            B_SHOW_PROCESS_EXPLORER.Enabled = enable;

            GAL_MORE_FUNCTIONS_REFRESH_ALL.Enabled = enable;
            GAL_MORE_FUNCTIONS_REFRESH_WORKSHEET.Enabled = enable;

            cbConvensys.Visible = IsConvensysPermissioned;

            // Gallery items are removed, not hidden. Once removed they do not come back if this
            // method runs again with the permission now granted.
            if (!IsConvensysPermissioned) {
                this.GAL_MORE_FUNCTIONS_REFRESH_ALL.Items.Remove(this.itemWBConvensys);
                this.GAL_MORE_FUNCTIONS_REFRESH_WORKSHEET.Items.Remove(this.itemWSConvensys);
            }

            if (!m_isInterestRateStructurePermissioned) {
                this.GAL_MORE_FUNCTIONS_REFRESH_ALL.Items.Remove(this.itemWBYieldStrucure);
                this.GAL_MORE_FUNCTIONS_REFRESH_WORKSHEET.Items.Remove(this.itemWSYieldStructure);
            }

            cbHistoricalData.Enabled = enable;
            cbIntradayData.Enabled = enable;
            cbIndexInstruments.Enabled = enable;
            cbConvensys.Enabled = enable;
            cbChains.Enabled = enable;
            btRefreshAll.Enabled = enable;
            btRefreshWorksheet.Enabled = enable;

            // The throttle is taken from the registry only when it is permissioned and the value
            // can be read. An invalid registry value leaves Throttle unchanged, but the current
            // m_throttle is still pushed to Excel.
            if (m_isThrottlePermissioned) {
                int reg = 0;
                if (new global::Galsato.DataAnalyticsXL.UI.Registry.RegistryHelper().GetThrottle(out reg)) {
                    if (IsValidThrottle(reg)) {
                        Throttle = reg;
                    }
                    try {
                        // Writing Excel's RTD.ThrottleInterval can throw. The failure is reported
                        // in the status messages and the log, and the rest of the method still
                        // runs.
                        ExcelApp.RTD.ThrottleInterval = m_throttle;
                    } catch (Exception ex) {
                        AddMessage(new global::Galsato.DataAnalyticsXL.UI.Data.StatusMessage(global::Galsato.DataAnalyticsXL.UI.Controls.MessageType.Error, "Error while changing RegValue for 'RTDThrottleInterval'."));
                        AppUtils.Logger.Info("Error while changing RegValue for 'RTDThrottleInterval' : " + ex.Message);
                    }
                }
            } else {
                m_throttle = 0;
            }

            // The Convensys tools are set up only when the ribbon is enabled and Convensys is
            // permissioned. The helper is built with the request-server proxy and URL, the stored
            // login and the two-letter UI language.
            if (enable && m_isConvensysPermissioned) {
                bool convensysEnabled = true;
                try {
                    m_convensysLogger = new BaseLogger(System.IO.Path.Combine(HelperFunctions.UserAppDataPath, "Convensys"), "ConvensysLogger", "log_config.xml");
                    m_convensysHelper = new MineNex.Helper.ConvensysHelper(AppUtils.UrlManager.GetProxy("REQUEST_SERVER"),
                        AppUtils.UrlManager.GetUrl("REQUEST_SERVER"),
                        MarketManager.Ui.Settings.Classes.SettingsObject.Instance.Login.UserName,
                        MarketManager.Ui.Settings.Classes.SettingsObject.Instance.Login.Password,
                        GetTwoLetteISOLanguage()
                        );

                    // Collects the problems found. An empty string means both field definitions
                    // and field names are available. Note that the "disabled due to error" header
                    // is added only when the definitions are missing, so a message about missing
                    // names alone has no header.
                    string strMsg = "";
                    if (!m_convensysHelper.FieldDefinitionsAvailable) {
                        strMsg += this.TranslateWithCurrentCulture("CONVENSYS_DISABLED_DUE_TO_ERROR") + "\n\n";
                        strMsg += TranslateWithCurrentCulture("CONVENSYS_FIELDDEFINITIONS_NOT_AVAILABLE") + "\n";
                    }
                    if (!m_convensysHelper.FieldNamesAvailable) {
                        strMsg += TranslateWithCurrentCulture("CONVENSYS_FIELDTRANSLATIONS_NOT_AVAILABLE");
                    }
                    if (!string.IsNullOrEmpty(strMsg)) {
                        convensysEnabled = false;
                        System.Windows.Forms.MessageBox.Show(strMsg, this.TranslateWithCurrentCulture("WINDOWHEADER_ERROR"));
                    }
                } catch (Exception ex) {
                    convensysEnabled = false;
                    System.Windows.Forms.MessageBox.Show(ex.ToString(), MarketManager.Ui.Addin.Resources.Addin.ERROR_INITIALIZE_CONVENSYS);
                } finally {
                    // The finally block sets the Convensys buttons and group from a single flag,
                    // for success, reported problems and thrown exceptions alike.
                    B_INPUT_CONVENSYS.Enabled = convensysEnabled;
                    B_ADD_FIELD.Enabled = convensysEnabled;
                    B_ADD_INSTRUMENT.Enabled = convensysEnabled;
                    RG_CONVENSYS.Visible = convensysEnabled;
                }
            } else {
                // B_ADD_FIELD is not touched in this branch and keeps whatever state it already
                // had.
                B_INPUT_CONVENSYS.Enabled = false;
                B_ADD_INSTRUMENT.Enabled = false;
                RG_CONVENSYS.Visible = false;
            }
        }

        /// <summary>
        /// Restores the refresh check boxes from settings, with false as the default. The shutdown
        /// handler saves the same five keys from bool.ToString().
        /// </summary>
        private void SetSelectedRefreshBoxes() {
            cbHistoricalData.Pressed = LoadBoolSetting("CB_REFRESH_HISTORY", false);
            cbIntradayData.Pressed = LoadBoolSetting("CB_REFRESH_INTRADAY", false);
            cbIndexInstruments.Pressed = LoadBoolSetting("CB_REFRESH_INDEXINSTRUMENTS", false);
            cbConvensys.Pressed = LoadBoolSetting("CB_REFRESH_CONVENSYS", false);
            cbChains.Pressed = LoadBoolSetting("CB_REFRESH_CHAINS", false);
        }

        private void AddinModule_AddinStartupComplete(object sender, EventArgs e) {
            // The data core and composite form are created before any auto-connect attempt. The
            // shutdown handler saves settings only if both exist.
            CreateDataCore();

            SetSelectedRefreshBoxes();
            CreateCompositeForm();
            if (m_autoConnect == 1) {
                AppUtils.Logger.Info("AutoConnect wird ausgeführt.");
                // Login is disabled while auto-connect runs. The catch block below turns it back
                // on if connecting fails.
                B_SHOW_LOGIN.Enabled = false;

                waitDialog = new global::Galsato.DataAnalyticsXL.UI.Forms.WaitDialog("galsato data analytics XL", MarketManager.Ui.Addin.Resources.Addin.TEXT_VERBINDEN_BITTE_WARTEN);
                waitDialog.Show();
                waitDialog.Refresh();

                try {
                    // Investment-manager users get a wait dialog with a hide button and a
                    // websocket server. All other users go straight to InitializeAddin.
                    if (IsInvestmentManagerDaxlUser()) {
                        waitDialog.AddHideButton(MarketManager.Ui.Addin.Resources.Addin.TEXT_VERBINDEN_MIT_IM_BITTE_WARTEN, MarketManager.Ui.Addin.Resources.Addin.TEXT_BUTTON_HIDE);
                        waitDialog.HideButton.Click += CancelButton_Click;
                        StartWebsocketServer();
                    } else {
                        this.InitializeAddin();
                    }
                } catch (Exception ex) {
                    // The wait dialog is disposed first, so the error message box is not hidden
                    // behind it.
                    DisposeWaitDialogStatus();

                    // A missing configuration file is reported with its path in the status
                    // messages, the log and a message box. Any other exception is shown in full.
                    if (ex is MissingConfigFileException mcfe) {
                        AppUtils.Logger.Info("Fehler während der Initialisierung des Datenkerns: "
                            + mcfe.Message + " (" + mcfe.Path + ")");
                        this.AddMessage(new global::Galsato.DataAnalyticsXL.UI.Data.StatusMessage(global::Galsato.DataAnalyticsXL.UI.Controls.MessageType.Error, this.TranslateWithCurrentCulture("MISSING_CONFIG_FILE") +
                            ": " + mcfe.Path));
                        System.Windows.Forms.MessageBox.Show(mcfe.Message + " (" + mcfe.Path + ")",
                            this.TranslateWithCurrentCulture("INITIALISE_DATA_CONNECTION_ERROR"));
                    } else {
                        AppUtils.Logger.Info("Fehler während der Initialisierung des Datenkerns: " +
                            ex.ToString());
                        System.Windows.Forms.MessageBox.Show(ex.ToString(), this.TranslateWithCurrentCulture("INITIALISE_DATA_CONNECTION_ERROR"));
                    }
                    B_CONNECT.Enabled = false;
                    B_SHOW_LOGIN.Enabled = true;
                }
            }
        }

        [ComVisible(false)]
        private void AddinModule_AddinInitialize(object sender, EventArgs e) {
            // For all-users installs, logger and user-specific files are copied from the common
            // application data folder to the user's folder. A missing file stops initialization
            // before the GUI and command-queue timer are set up.
            if (RegisterForAllUsers) {
                var sourcePath = HelperFunctions.CommonAppDataPath;
                var destinationPath = HelperFunctions.UserAppDataPath;

                try {
                    this.CopyDaxlLoggerConfigFiles(sourcePath, destinationPath);
                    this.CopyUserSpecificFiles(sourcePath, destinationPath);
                } catch (MissingConfigFileException e1) {
                    System.Windows.Forms.MessageBox.Show(this.TranslateWithCurrentCulture("MISSING_CONFIG_FILE") + ": " + e1.Path, MarketManager.Ui.Addin.Resources.Addin.WINDOWHEADER_ERROR);
                    return;
                }
            }

            try {
                InitialiseGUI();
                // The timer checks the command queue once a second. It runs on the UI thread
                // because it is a Windows Forms timer.
                m_commandQueueCheckTimer = new System.Windows.Forms.Timer();
                m_commandQueueCheckTimer.Interval = 1000;
                m_commandQueueCheckTimer.Tick += m_commandQueueCheckTimer_Tick;
                m_commandQueueCheckTimer.Enabled = true;
            } catch (System.Exception ex) {
                AppUtils.Logger.Info("Fehler bei der Initialisierung des AddTeldetra: " + ex.ToString());
                System.Windows.Forms.MessageBox.Show(ex.ToString(), "galsato data analytics XL");
            }
        }

        private void AddinModule_AddinBeginShutdown(object sender, EventArgs e) {
            AppUtils.Logger.Info("Start AddinShutdown");
            // The flag is set first so that any timer tick that arrives during shutdown returns
            // without running the macro.
            m_isInShutdown = true;

            // The composite form is closed and settings are saved only when both the data core and
            // the form exist. After a failed or disabled startup, nothing is persisted.
            if (m_dataCore != null && compositeForm != null) {
                compositeForm.Close();
                compositeForm.Dispose();
                compositeForm = null;

                // Stored as "True" or "False", which SetSelectedRefreshBoxes reads back through
                // LoadBoolSetting.
                SaveSetting("CB_REFRESH_HISTORY", this.cbHistoricalData.Pressed.ToString());
                SaveSetting("CB_REFRESH_INTRADAY", this.cbIntradayData.Pressed.ToString());
                SaveSetting("CB_REFRESH_INDEXINSTRUMENTS", this.cbIndexInstruments.Pressed.ToString());
                SaveSetting("CB_REFRESH_CONVENSYS", this.cbConvensys.Pressed.ToString());
                SaveSetting("CB_REFRESH_CHAINS", this.cbChains.Pressed.ToString());
                AppUtils.Settings.Save();
                this.m_settings.Write();
            }

            // m_commandQueueCheckTimer may be null here. If AddinInitialize
            // returned early, it was never created.
            if (m_commandQueueCheckTimer != null) {
                m_commandQueueCheckTimer.Stop();
                m_commandQueueCheckTimer.Tick -= m_commandQueueCheckTimer_Tick;
                m_commandQueueCheckTimer.Enabled = false;
                m_commandQueueCheckTimer.Dispose();
                m_commandQueueCheckTimer = null;
            }

            // Subscribers to Shutdown are told after the timer is gone and before the contribution
            // store and the observer are stopped.
            if (Shutdown != null)
                Shutdown(this, new EventArgs());

            if (m_contributionStore != null) {
                m_contributionStore.Shutdown();
            }

            if (m_worksheetObserver != null) {
                m_worksheetObserver.Stop();
            }

            AppUtils.Logger.Info("Ende AddinShutdown");
        }

        /// <summary>
        /// Logs any unhandled add-in error with its stack trace and shows it with a request to send
        /// log files. It then marks the error as handled.
        /// </summary>
        private void AddinModule_OnError(ADXErrorEventArgs e) {
            AppUtils.Logger.Info(e.ADXError.ToString());
            AppUtils.Logger.Info(e.ADXError.StackTrace);
            System.Windows.Forms.MessageBox.Show(this.TranslateWithCurrentCulture("UNHANDLED_EXCEL_ERROR") + e.ADXError.ToString() + System.Environment.NewLine + System.Environment.NewLine +
                this.TranslateWithCurrentCulture("SEND_LOG_FILES"), " galsato data analytics XL");
            e.Handled = true;
        }

        private bool lastStatFieldProvider;
        private ADXRibbonCheckBox cbChains;
        private ADXRibbonItem itemWBChains;
        private ADXRibbonItem itemWSChains;
        private ADXWordControlAdapter adxWordControlAdapter1;

        /// <summary>
        /// Does nothing during shutdown, when the queue is empty, or while Excel is busy
        /// (ExcelApp.Ready is false). Otherwise it turns itself off and starts the VBA timer macro.
        /// If the macro cannot run, the timer is turned back on so the next tick tries again.
        /// </summary>
        private void m_commandQueueCheckTimer_Tick(object sender, EventArgs e) {
            if (!m_isInShutdown) {
                if (m_commandQueue.GetCount() > 0) {
                    if (ExcelApp.Ready) {
                        m_commandQueueCheckTimer.Enabled = false;
                        try {
                            HelperFunctions.RunMacroWithoutExceptionHandling(new object[] { VBATimerModuleName + "." + DAXLTimerStartMacroName });
                        } catch (Exception ex) {
                            AppUtils.Logger.Info("Macro " + VBATimerModuleName + "." + DAXLTimerStartMacroName + " could not executed at this time: " + ex.ToString());
                            m_commandQueueCheckTimer.Enabled = true;
                        }
                    }
                }
            }
        }

        private void InitialiseGUI() {
            try {
                SetVersion("Version: " + FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion + " (" + Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToUpper() + ")");
                AppUtils.Logger.Info("Daxl Version: " + FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion + " (" + Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToUpper() + ")");
            } catch (Exception ex) {
                AppUtils.Logger.Info("Fehler beim Setzen der Version: " + ex.ToString());
                System.Windows.Forms.MessageBox.Show(ex.ToString());
            }

            RG_CONTRIBUTION.Visible = false;
            RG_CONVENSYS.Visible = false;
        }

        /// <summary>
        /// Maps the UI language to "de" or "en". An unsupported value is logged, uiLanguage is
        /// reset to English, and "en" is returned, so later calls see the corrected value.
        /// </summary>
        private string GetTwoLetteISOLanguage() {
            if (this.UiLanguage != this.LOCALE_DE && this.UiLanguage != this.LOCALE_EN) {
                AppUtils.Logger.Warn(this.TranslateWithCurrentCulture("NOT_SUPPORTED_LANGUAGE_1") + this.UiLanguage + this.TranslateWithCurrentCulture("NOT_SUPPORTED_LANGUAGE_2"));
                this.uiLanguage = this.LOCALE_EN;
                return "en";
            } else {
                if (this.uiLanguage == this.LOCALE_DE) {
                    return "de";
                } else {
                    return "en";
                }
            }
        }

        [ComVisible(false)]
        private MarketManager.Data.Update.ConfigUpdater configUpdater;

        [ComVisible(false)]
        private int uiLanguage;

        [ComVisible(false)]
        private int m_autoConnect;

        [ComVisible(false)]
        private int m_showRequestStatus;

        [ComVisible(false)]
        private MarketManager.Ui.Addin.Contribution.GalsatoPutPageProcessorExcel m_pageProcessor;

        [ComVisible(false)]
        private WorkbooksObserver m_worksheetObserver;

        [ComVisible(false)]
        private List<global::Galsato.DataAnalyticsXL.UI.Data.StatusMessage> m_statusMessages;

        [ComVisible(false)]
        private int m_contributionEnabledInRegistry;

        public bool RtdStopped { get; private set; }
        public bool IsDisposed { get; private set; }

        [ComVisible(false)]
        private CommandQueue m_commandQueue;

        [ComVisible(false)]
        private ChainMonitor chainMonitor;

        [ComVisible(false)]
        private System.Windows.Forms.Timer m_commandQueueCheckTimer;
        /// <summary>
        /// Starts as false. It is not changed anywhere in this class.
        /// </summary>
        private bool forceReconnect = false;
        private ADXRibbonButton btReconnect;
        private ADXRibbonSeparator adxRibbonSeparator2;
        private MarketManager.Ui.Addin.TcpServer.SessionTcpServer socketServer;
        private bool disposed;
        private ADXRibbonButton B_ConvertDde2Rtd;
        private ObroVik.MSO.ADXRibbonTab adxRibbonTab1;
        private System.ComponentModel.IContainer components;
    }
}
