#region using +++

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection.Emit;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using System.Xml.Serialization;

using Xceed.Zip;
using Xceed.FileSystem;
using Xceed.Grid;

using AppUtils = MarketManager.Core.AppUtils;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.Misc;
using KeyCode = System.Windows.Forms.Keys;


using StatusBar = Infragistics.Win.UltraWinStatusBar.UltraStatusBar;
using BRANODOR.Serialize;
using BRANODOR.Statusbar;
using BRANODOR.Workspace;
using BRANODOR.SplashScreen;
using MarketManager.Core;
using static MarketManager.Core.Settings;
using MarketManager.Data;
using MarketManager.Ui.Frame.Helpers;
using MarketManager.Ui.Frame.TabControl;
using MarketManager.Ui.Frame.Controls;
using MarketManager.Ui.Frame.Keyboard;
using MarketManager.Ui.Frame.Workspace;
using MarketManager.Ui.Alerts;
using MarketManager.Ui.Alerts.Controls;
using MarketManager.Ui.Bankordner;
using MarketManager.Ui.Look;
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.Navigator;
using MarketManager.Ui.Reporting;
using MarketManager.Ui.Search;
using MarketManager.Ui.Serialization;
using MarketManager.Ui.Settings;
using MarketManager.Ui.Tools;


using ToolBase = Infragistics.Win.UltraWinToolbars.ToolBase;
using ContextMenu = System.Windows.Forms.ContextMenu;
using Panel = System.Windows.Forms.Panel;
using MarketManager.Ui.TimesAndSales;

#endregion using +++

namespace MarketManager.Ui.Frame
{
    public partial class MainForm : Form, IMainUi, IToolEventHandler, IDataContextOwner
    {
        #region Constants

        private const string traceClassId = "MainForm";
        private const string DZ_PROSPECTUS_KEY = "DZ_PROSPECTUS";
        private const string FUND_PROSPECTUS_KEY = "FUND_PROSPECTUS";
        private const string UNION_PIF_KEY = "UNION_PIF";
        private const string QUOTE_INDEX_KEY = "QUOTE_INDEX";
        private const string QUOTE_LIST_KEY = "QUOTE_LIST";
        private const string VALORDATA_INSTRUMENT_DETAIL_KEY = "VALORDATA_INSTRUMENT_DETAIL";
        private const string APPLY_CURRENT_UI_CULTURE_KEY = "APPLY_CURRENT_UI_CULTURE_KEY";
        private const string USE_SYSTEM_FORMATINFOS_KEY = "USE_SYSTEM_FORMATINFOS";
        private const string MAXIMIZE_APPLICAITION_SPACE_KEY = "MAXIMIZE_APPLICATION_SPACE";
        private const string zipExtention = ".wss";
        private const bool zipSave = true;
        private const string TRANSLATION_PREFIX = "FRAME_MAINFORM_";
        private const int minTabWidth = 50;
        private const int minTabHeight = 20;
        private const int WORKSHEET_FIND_DOCKPANEL_COUNTER = 15;

        #endregion Constants

        #region eines gaaanz langen Tages error Arbeit

        public event EventHandler BeforeDispose;

        private void OnBeforeDispose()
        {
            if (BeforeDispose != null)
            {
                BeforeDispose(this, EventArgs.Empty);
            }
        }

        public event EventHandler AfterDispose;

        private void OnAfterDispose()
        {
            if (AfterDispose != null)
            {
                AfterDispose(this, EventArgs.Empty);
            }
        }

        #endregion eines gaaanz langen Tages error Arbeit

        #region Private Enum Declarations

        // Repeat of the class in MainForm.Worksheets.cs, which compiles (MainForm.WorksheetFeed builds it from row and column).
#if MAINFORM_REPEATS
        private enum ToolbarDockPosition
        {
            DockedTop,
            DockedBottom,
            DockedLeft,
            DockedRight,
            Floating
        }
#endif

        #endregion Priavte Enum Declarations

        #region Public Object Declarations
        public MarketManager.Ui.Reporting.ReportManager reportManager;
        #endregion Public Object Declarations

        #region Private Object Delarations
        private MarketManager.Data.DataContext dataContext;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _MainForm_Toolbars_Dock_Area_Bottom;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _MainForm_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _MainForm_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _MainForm_Toolbars_Dock_Area_Top;
        private System.ComponentModel.IContainer components;
        private BRANODOR.Serialize.Config config;
        private MarketManager.Data.Update.ConfigUpdater configUpdater;
        private ControlFileInfos controlFilesInfo;
        private MarketManager.Data.DataCore dataCore;
        private DevExpress.LookAndFeel.DefaultLookAndFeel defaultLookAndFeel1;
        private MarketManager.Ui.Look.Controls.ThemeExplorerBar explorerBar;
        private MarketManager.Ui.Navigator.FieldmapNavigator fieldmapNavigator1;
        private MarketManager.Ui.News.CustomerNewsControl genoTicker;
        private bool genoTickerVisible;
        private bool hasChanged;
        internal bool isWorkspaceLoading;
        private Infragistics.Win.UltraWinDock.DockableControlPane keyOptionPane;
        internal BRANODOR.SplashScreen.LoadApplicationScreen loadWorkspaceScreen;
        private MarketManager.Ui.Frame.Helpers.NavigatorServerHelper navigatorServerHelper;
        private MarketManager.Ui.Frame.Helpers.AlertServerHelper alertServerHelper;
        private MarketManager.Ui.Frame.TabControl.MainTab MAIN_TAB;
        private System.Windows.Forms.Panel MainForm_Fill_Panel;
        private int numWorkspaces;
        private System.Windows.Forms.OpenFileDialog OPEN_DIALOG;
        private System.Windows.Forms.OpenFileDialog OPEN_DIALOG_LAYOUT;
        private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl P_BANKORDNER;
        private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl P_FIELDMAP_NAVIGATOR;
        private System.Windows.Forms.SaveFileDialog SAVE_DIALOG;
        private System.Windows.Forms.SaveFileDialog SAVE_DIALOG_LAYOUT;
        private System.Windows.Forms.SplitContainer splitContainer;
        private int splitterDistanceBeforeCollapsed;
        private StatusBar STATUSBAR;
        private System.Timers.Timer T_GC;
        private MarketManager.Ui.Tools.ToolbarsCreator toolbarCreator;
        private MarketManager.Ui.Tools.ToolbarsHelper toolbarsHelper;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager toolbarsManager;
        private MarketManager.Ui.Alerts.AlertWindow alertWindow;
        private MarketManager.Ui.Alerts.Controls.CustomDesktopAlert desktopAlert;
        private Infragistics.Win.UltraWinDock.DockableControlPane windowReplacementPane;
        private string workspaceFilesFileName;
        private System.Windows.Forms.Timer timRefreshSnapshot;
        private MarketManager.Ui.Frame.Keyboard.KeysConfiguration m_keysConfiguration;
        private MarketManager.BaseTypes.Scheme.ToolBarSettings initialToolBarSettings;
        private MarketManager.Ui.Look.ThemeManagerHelper themeManagerHelper;

        private readonly StateButton stateButton = new StateButton();
        private readonly List<Form> externalWindows = new List<Form>();
        private ArrayList tradeLinkOrderDeskWindows = new ArrayList();
        private readonly Dictionary<string, ToolbarDockPosition> toolbarPositions = new Dictionary<string, ToolbarDockPosition>();
        private readonly List<Worksheet> worksheets = new List<Worksheet>();

        private ApplicationContext applicationContext;
        private bool breakLoadingdueFutureVersion = false;
        private bool breakLoadingdueIncompatibleVersion = false;
        private MarketManager.Ui.Frame.Controls.IControlCreator controlCreator = null;
        private MarketManager.Ui.Controls.IContextMenuHelper contextMenuHelper = null;
        private MarketManager.Ui.Frame.Controls.IControlConverter controlConverter = null;
        private MarketManager.Ui.Controls.IAdvertisementHelperConfig advertisementHelperConfig = null;
        private MarketManager.Ui.Controls.IAlertConverter alertConverter = null;
        private MarketManager.Ui.Controls.ISearchMetaDataLoadHelper searchMetaDataLoadHelper = null;
        private string oldCompositeKey = string.Empty;
        private bool captionsVisible = true;
        private ValueList cbtSearchValues = new ValueList();
        private CultureInfo ci = new CultureInfo(CultureInfo.CurrentUICulture.Name);
        private ControlPermissionList controlPermissionList = new ControlPermissionList();
        private int initializedByLoginCount = 0;
        private MarketManager.Ui.Controls.DataCoreStatusHelper dataCoreStatusHelper = null;
        private string valueToCopy = "";
        private System.Version InfragisticsMinVersion = new System.Version("8.1");
        private System.Version InfragisticsMaxVersion = new System.Version("12.1");
        private System.Collections.Hashtable marketMakers = new System.Collections.Hashtable();
        private string password = string.Empty;
        private System.Threading.Mutex saveMutex = new System.Threading.Mutex();
        private MarketManager.BaseTypes.Scheme.ToolBarSettings toolbarSettings = new MarketManager.BaseTypes.Scheme.ToolBarSettings();
        private MarketManager.Ui.Tools.ToolPermissionList toolPermissionList = new MarketManager.Ui.Tools.ToolPermissionList();
        private string userId = string.Empty;
        private string versionString = "";
        private string workspaceFileName = "";
        private MarketManager.Ui.Bankordner.BankTree bankOrdnerTree;
        private MarketManager.Data.Bankordner.BankTreeData bankTreeData;
        private BankTreeForm bankTreeForm;
        private AutoCompleteControl autocomplete = null;
        private bool forceReconnect = false;
        private DisconnectWorksheetQueue disconnectWorksheetQueue = new DisconnectWorksheetQueue();
        private bool isDisconnectComponentsFromFeedEnabled = true;
        private bool m_isReplaceControlMode = false;
        private int suspendMessageFilter = 0;
        private List<string> loadedAssembyList = new List<string>();
        private readonly Dictionary<ControlType, ControlTypeAssembly> controlType2AssemblyName = new Dictionary<ControlType, ControlTypeAssembly>();

        #region class ControlTypeAssembly

        private enum AssemblyType
        {
            RC4Control,
            Genomat
        }

        // Repeat of the class in MainForm.Worksheets.cs, which compiles (MainForm.WorkspaceSaving registers the dynamic controls with it).
#if MAINFORM_REPEATS
        private class ControlTypeAssembly
        {
            public string AssemblyPath
            {
                get;
            }
            public string TypeName
            {
                get;
            }
            public AssemblyType AssemblyType
            {
                get;
            }

            public ControlTypeAssembly(AssemblyType assemblyType, string assemblyPath, string typeName)
            {
                this.AssemblyType = assemblyType;
                this.AssemblyPath = assemblyPath;
                this.TypeName = typeName;
            }
        }
#endif

        #endregion class ControlTypeAssembly

        private MarketManager.Ui.Serialization.Defaults defaults = null;
        private MarketManager.Ui.Look.ThemeManager themeManager = null;
        private int numberOfWorkspaceParts = 1;
        private bool isLoadingWorkSheet = false;
        private bool cancelDeserialization = false;
        private int worksheetCount = 0;
        #endregion Private Object Delarations

        #region Property Declarations

        /// <summary>
        /// The change state is the stored flag or the result of CheckHasChanged, so it can be true
        /// even when the flag is false. Setting the property calls SetHasChanged before it stores
        /// the flag.
        /// </summary>
        private bool HasChanged
        {
            get
            {
                if (this.hasChanged)
                {
                    return true;
                }

                if (this.CheckHasChanged())
                {
                    return true;
                }

                return false;
            }
            set
            {
                this.SetHasChanged( value );
                this.hasChanged = value;
            }
        }
        public List<Worksheet> WorksheetList
        {
            get
            {
                return worksheets;
            }
        }
        /// <summary>
        /// Gibt den Anwendungskontext zurück
        /// </summary>
        public ApplicationContext ApplicationContext
        {
            get
            {
                return applicationContext;
            }
        }
        /// <summary>
        /// Gibt die ControlCreator Instanz der Main form zurück
        /// </summary>
        public MarketManager.Ui.Frame.Controls.IControlCreator ControlCreator
        {
            get
            {
                return controlCreator;
            }
        }
        /// <summary>
        /// Gibt den ControlConverter zurück
        /// </summary>
        public MarketManager.Ui.Frame.Controls.IControlConverter ControlConverter
        {
            get
            {
                return controlConverter;
            }
            set
            {
                controlConverter = value;
            }
        }
        public MarketManager.Ui.Controls.IAdvertisementHelperConfig AdvertisementHelperConfig
        {
            get
            {
                return advertisementHelperConfig;
            }
            set
            {
                advertisementHelperConfig = value;
            }
        }
        public MarketManager.Ui.Controls.IContextMenuHelper ContextMenuHelper
        {
            get
            {
                return contextMenuHelper;
            }
            set
            {
                contextMenuHelper = value;
            }
        }
        private bool disposed = false;
        private MainFormOverlay overlay;
        private MarketManager.Ui.Controls.ISplashScreen splashScreen;
        private MarketManager.Ui.Frame.Controls.BrandControlBase brandControl;
        private bool noMessageFilterWmKeyup;
        /// <summary>
        /// The overlay is created on first access and its button handlers are attached at that
        /// point only, so each handler is bound once however often the property is read.
        /// </summary>
        private MainFormOverlay Overlay
        {
            get
            {
                if (this.overlay == null)
                {
                    this.overlay = new MainFormOverlay();
                    this.overlay.Location = Point.Empty;
                    this.overlay.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                    this.overlay.ReconnectButtonClicked += Overlay_ReconnectButtonClicked;
                    this.overlay.CloseButtonClicked += Overlay_CloseButtonClicked;
                    this.overlay.AboutButtonClicked += Overlay_AboutButtonClicked;
                    this.overlay.SaveButtonClicked += Overlay_SaveButtonClicked;
                }

                return this.overlay;
            }
        }

        private void Overlay_SaveButtonClicked(object sender, EventArgs e)
        {
            this.SaveApplicationAs();
        }

        private void Overlay_AboutButtonClicked(object sender, EventArgs e)
        {
            this.ShowInfoScreen();
        }

        private void Overlay_CloseButtonClicked(object sender, EventArgs e)
        {
            Close();
        }

        private void Overlay_ReconnectButtonClicked(object sender, EventArgs e)
        {
            // forceReconnect is set before asking DataCore to reconnect, so it is already true
            // while the reconnect runs.
            this.forceReconnect = true;
            this.DataCore.ReconnectSession();
        }
        #endregion Property Declarations

        #region Construction & Initialization

        /// <summary>
        /// appIcon and controlCreator are required and checked first, because the splash screen at
        /// the end of construction is created through controlCreator with the icon.
        /// </summary>
        public MainForm(bool configUpdate, Icon appIcon, MarketManager.Ui.Frame.Controls.IControlCreator controlCreator, MarketManager.Ui.Look.ThemeManager.Themes themes)
        {
            if (appIcon == null)
            {
                throw new ArgumentNullException("appIcon");
            }
            if (controlCreator == null)
            {
                throw new ArgumentNullException("controlCreator");
            }
            
            // The Infragistics colour scheme is a process-wide setting, so it is set before
            // InitializeComponent creates any Infragistics controls.
            Infragistics.Win.Office2007ColorTable.ColorScheme = (Infragistics.Win.Office2007ColorScheme)IGOffice2007ColorSchemes.Gray;

            #region TEST CODE: do not remove!
            CreateTestAssemblyList();
            #endregion TEST CODE: do not remove!

            this.InitializeComponent();

            this.Icon = appIcon;

            this.InitializeFileDialogs();

            this.KeyUp += this.MainForm_KeyUp;

            // Wichtig, vorm ersten Zugriff auf DataCore erstellen
            this.InitializeDataCore(configUpdate);
            // The data context comes from the DataContextManager of DataCore, so
            // InitializeDataCore must run first.
            this.dataContext = this.DataCore.DataContextManager.GetContext(this);

            this.InitializeThread();

            // language (before login screen because of messages)
            this.InitializeLanguageOnStartup();

            this.applicationContext = new ApplicationContext();

            // save ourselfs in the instance parameter for other user controls to access this form like
            // doOnProminentStock callbacks.
            MainUi.Instance = this;
            this.controlCreator = controlCreator;
            this.InitializeThemeManager(themes);
            this.InitializeMainTab();
            this.InitializeToolbars();
            this.InitializeBrandControl();

            this.desktopAlert = new Alerts.Controls.CustomDesktopAlert();
            // The print preview and image export of the windows (PrintControls, ExportControlAsImage).
            this.reportManager = new MarketManager.Ui.Reporting.ReportManager();
            // The file filters come from the translations, so they are set only after the language
            // has been set up above.
            this.SAVE_DIALOG.Filter = AppUtils.Translations["DateiFormat.wss Dateien"];
            this.OPEN_DIALOG.Filter = AppUtils.Translations["DateiFormat.wss Dateien"];

            this.CustomizeInfragisticsRessources();

            // The splash screen goes last because it uses versionString, applicationContext and
            // controlCreator, which are all set above.
            this.InitializeSplashScreen(Icon);
        }

        /// <summary>
        /// This constructor only builds the designer components. It sets none of the data core,
        /// context, application context or splash screen that the other constructor provides.
        /// </summary>
        public MainForm()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Reads the installed version from the manifest to show on the splash screen. If the
        /// splash screen is a Form, it becomes the main form of the application context, so its
        /// first activation starts the real initialisation.
        /// </summary>
        private void InitializeSplashScreen(Icon appIcon)
        {
            if (this.splashScreen == null)
            {
                string manifestLongPath = Path.Combine(AppUtils.Settings.GetDirectory(MarketManager.Core.Settings.Directory.Manifest), "Manifest.xml");
                MarketManager.Distribution.Core.Manifest manifest = new MarketManager.Distribution.Core.Manifest();
                manifest.ReadXml(manifestLongPath);
                // If the manifest has no info row, versionString stays empty and the splash screen
                // shows no version.
                if (manifest.ManifestInfo.Rows.Count > 0)
                {
                    MarketManager.Distribution.Core.Manifest.ManifestInfoRow manifestInfoRow = (MarketManager.Distribution.Core.Manifest.ManifestInfoRow) manifest.ManifestInfo.Rows[0];
                    this.versionString = AppUtils.Translations["UNIVERSAL.Version"] + " " + manifestInfoRow.Version + " (" + manifestInfoRow.Changed.ToShortDateString() + " " + manifestInfoRow.Changed.ToLongTimeString() + ")";
                }

                this.splashScreen = this.controlCreator.CreateSplashScreen(appIcon);

                if (this.splashScreen != null)
                {
                    this.splashScreen.Version = versionString;

                    if (this.splashScreen is Form)
                    {
                        applicationContext.MainForm = (Form)this.splashScreen;
                    }
                    else
                    {
                        AppUtils.Logger.Info("MainForm: SplashScreen ist kein Form.");
                    }
                }
                else
                {
                    AppUtils.Logger.Info("MainForm: SplashScreen wurde nicht instanziiert.");
                }
            }

            // This line runs even when no splash screen was made or the splash screen is not a
            // Form. In that case it relies on applicationContext.MainForm having been set
            // elsewhere.
            applicationContext.MainForm.Activated += FirstForm_Activated;
        }


        /// <summary>
        /// The handler removes itself on the first activation while the form is visible, so
        /// Initialize runs only once. An activation while the form is hidden keeps the handler
        /// attached for a later one.
        /// </summary>
        private void FirstForm_Activated(object sender, System.EventArgs e)
        {
            if (sender is Form)
            {
                Form f = (Form)sender;
                if (f.Visible == true)
                {
                    f.Activated -= FirstForm_Activated;
                    Initialize();
                }
            }
        }

        #endregion Construction & Initialization

        #region Selected worksheet helpers

        private Worksheet selectedWorksheet;

        public void PrintControl(IReportControl control)
        {
            List<IReportControl> l = new List<IReportControl>();
            l.Add(control);

            this.PrintControls(l);
        }

        /// <summary>
        /// Every item is logged as a Control, so each IReportControl passed in must also be a
        /// Control, or the cast in the first loop throws.
        /// </summary>
        private void PrintControls(List<IReportControl> controls)
        {
            AppUtils.Logger.Info("MainForm.PrintControls -> Start print preview for the following controls...");
            foreach (Control o in controls)
                AppUtils.Logger.Info(o.ToString());

            List<ReportInfo> reportInfos = new List<ReportInfo>();
            foreach (IReportControl o in controls)
            {
                ReportInfo reportInfo = new ReportInfo(o);
                reportInfos.Add(reportInfo);
            }

            this.reportManager.PrintControls(reportInfos);
        }


        public void ExportControlAsImage(IReportExportableControl control)
        {
            this.reportManager.ExportControlAsImage(control);
        }

        #endregion Private methods

        #region IToolEventHandler Members

        /// <summary>
        /// Gets called when a tool in a linked toolbar is clicked.
        /// </summary>
        /// <param name="e"></param>
        public void HandleToolClick(ToolbarsHelper.ToolClickEventArgs e)
        {
        }

        /// <summary>
        /// Refreshes menu contents just before a popup opens, so the menus show the current
        /// selection, settings and permissions.
        /// </summary>
        public void HandleBeforeToolDropdown(BeforeToolDropdownEventArgs e)
        {
            // get tool Information
            if (e.Tool.Key.Equals("PM_INFO"))
            {
                PopupMenuTool tool = e.Tool as PopupMenuTool;
            }
            else if (e.Tool.Key.Equals("PM_WORKSPACE"))
            {
                // The standard workspace entry is shown only when a STANDARD_WORKSPACE setting is
                // configured.
                e.Tool.ToolbarsManager.Tools["OPEN_STANDARD_WORKSPACE"].SharedProps.Visible = !string.IsNullOrEmpty(AppUtils.Settings["STANDARD_WORKSPACE"]);
            }
            else if (e.Tool.Key.Equals("PM_WORKSHEET"))
            {
                if (e.Tool.ToolbarsManager.Tools.Exists("NAME"))
                {
                    TextBoxTool compositeNameTool = e.Tool.ToolbarsManager.Tools["NAME"] as TextBoxTool;
                    if (MAIN_TAB.SelectedTab != null)
                    {
                        if (compositeNameTool != null)
                        {
                            compositeNameTool.Text = MAIN_TAB.SelectedTab.Text;
                        }
                    }
                }

                if (e.Tool.ToolbarsManager.Tools.Exists("TB_WORKSHEET_COMPOSITE_KEY"))
                {
                    TextBoxTool compositeKeyTool = e.Tool.ToolbarsManager.Tools["TB_WORKSHEET_COMPOSITE_KEY"] as TextBoxTool;
                    if (this.GetSelectedWorksheet() != null)
                    {
                        compositeKeyTool.Text = this.GetSelectedWorksheet().WorkSheetKey;
                        // The key shown when the menu opens is remembered, so that on closeup the
                        // key is written back only if the user changed it.
                        this.oldCompositeKey = compositeKeyTool.Text;
                    }
                }
            }

            if (e.Tool.Key.Equals("PM_REPLACE_CONTROL"))
            {
                if (e.Tool.ToolbarsManager.Tools.Exists("PM_OPEN_AS"))
                {
                    e.Tool.ToolbarsManager.Tools["PM_OPEN_AS"].SharedProps.Enabled = true;
                }

                if (e.Tool.ToolbarsManager.Tools.Exists("TB_PANE_TITLE"))
                {
                    // The pane title comes from the DockableControlPane stored in the tag of the
                    // replace-control popup. Without that setting the title box keeps its old
                    // text.
                    PopupMenuTool popupMenuTool = this.toolbarsManager.Tools["PM_REPLACE_CONTROL"] as PopupMenuTool;
                    PopupMenuTag popupMenuTag = popupMenuTool.Tag as PopupMenuTag;
                    if (popupMenuTag != null)
                    {
                        if (popupMenuTag.ContainsSetting(PopupMenuTag.SettingKey.DockableControlPane))
                        {
                            DockableControlPane dockableControlPane = null;
                            popupMenuTag.GetValue(PopupMenuTag.SettingKey.DockableControlPane, ref dockableControlPane);
                            if (dockableControlPane != null)
                            {
                                (e.Tool.ToolbarsManager.Tools["TB_PANE_TITLE"] as TextBoxTool).Text = dockableControlPane.Text;
                            }
                        }
                    }
                }
            }

            if (e.Tool.Key.Equals("PM_FILE"))
            {
                PopupMenuTool popupMenuTool = e.Tool as PopupMenuTool;
                if (popupMenuTool != null)
                {
                    if (popupMenuTool.Tools.Exists("PM_OPEN_AS"))
                    {
                        popupMenuTool.Tools["PM_OPEN_AS"].SharedProps.Enabled = true;
                    }
                }
            }
            if (e.Tool.Key.Equals("PM_EXTRAS"))
            {
                var tool = e.Tool as PopupMenuTool;
                if (tool != null)
                    if (tool.Tools.Exists("ADVERTISEMENTADMIN"))
                    {
                        // The advertisement admin entry is shown only to users who have that
                        // additional permission.
                        tool.Tools["ADVERTISEMENTADMIN"].SharedProps.Visible = dataCore.AdditionalPermissions.IsPermissioned(MarketManager.Data.DataCore.Permissions.PermissionableFunction.AdvertisementAdmin);
                    }
            }
        }

        /// <summary>
        /// When the worksheet menu closes, a changed, non-empty composite key is stored in upper
        /// case. The remembered key is cleared every time, so the next opening starts fresh.
        /// </summary>
        public void HandleAfterToolCloseup(ToolDropdownEventArgs e)
        {
            if (e.Tool.Key.Equals("PM_WORKSHEET"))
            {
                ToolBase toolBase = null;

                if (MainUi.Instance.TryGetTool("TB_WORKSHEET_COMPOSITE_KEY", out toolBase))
                {
                    if (toolBase is TextBoxTool)
                    {
                        string name = (toolBase as TextBoxTool).Text;
                        if (!String.IsNullOrEmpty(name) && this.GetSelectedWorksheet() != null)
                        {
                            if (this.oldCompositeKey != name)
                            {
                                this.SetWorksheetCompositeKey(name.ToUpper());
                            }
                        }
                        this.oldCompositeKey = string.Empty;

                    }

                }

            }
            else if (e.Tool.Key.Equals("TB_QUICK_SEARCH"))
            {
                ShowQuickSearch(e.Tool as TextBoxTool);
            }
        }

        /// <summary>
        /// An empty text box means the search was started from a stored selection in the tool's
        /// Tag. That tag is wrapped, then cleared so the same selection does not open again, and
        /// nothing happens if there is no tag. Typed text is passed to the search control as it is.
        /// </summary>
        private void ShowQuickSearch(TextBoxTool textboxTool)
        {
            if (textboxTool != null)
            {
                string symbol = textboxTool.Text;
                DataObject dataObject = new DataObject();
                if (String.IsNullOrEmpty(symbol))
                {
                    if (toolbarsManager.Tools.Exists("TB_QUICK_SEARCH"))
                    {
                        object tag = (this.toolbarsManager.Tools["TB_QUICK_SEARCH"] as TextBoxTool).Tag;

                        if (tag != null)
                        {
                            if (tag is SearchInstrumentObject)
                            {
                                dataObject = new QuickSearchDataObject((SearchInstrumentObject)tag);
                            }
                            else
                            {
                                dataObject.SetData(tag);
                            }
                            (this.toolbarsManager.Tools["TB_QUICK_SEARCH"] as TextBoxTool).Tag = null;
                            ShowControl(ControlType.QuickSearch, dataObject);
                        }
                    }
                }
                else
                {
                    dataObject.SetData(symbol);
                    ShowControl(ControlType.QuickSearch, dataObject);
                }
            }
        }


        /// <summary>
        /// Gets called when the Value of a Tool has changed.
        /// </summary>
        /// <param name="e"></param>
        public void HandleToolValueChanged(ToolEventArgs e)
        {
            switch (e.Tool.Key)
            {
                case "NAME":
                    if (MAIN_TAB.SelectedTab != null)
                    {
                        TextBoxTool compositeNameTool = e.Tool as TextBoxTool;
                        if (compositeNameTool != null)
                        {
                            MAIN_TAB.SelectedTab.Text = compositeNameTool.Text;
                        }
                        // The tab sizes are recalculated because renaming the tab changes the
                        // width its caption needs.
                        SetTabSizes();
                    }
                    break;
            }
        }

        #endregion

        #region IDataContextOwner Members

        public DataCore DataCore
        {
            get
            {
                return dataCore;
            }
        }
        public DataContext DataContext
        {
            get
            {
                return dataContext;
            }
        }
        /// <summary>
        /// The file infos object is created on first access, so this property never returns null.
        /// </summary>
        public ControlFileInfos ControlFileInfos
        {
            get
            {
                if (this.controlFilesInfo == null)
                {
                    this.controlFilesInfo = new ControlFileInfos();
                }

                return this.controlFilesInfo;
            }
        }

        #endregion

        #region IMainUI Members

        public void AutoSizeRequest(Control control, Size newSize)
        {
            DockableControlPane dockableControlPane = GetDockPaneForControl(control);
            if (dockableControlPane != null)
            {
                if (dockableControlPane.DockedState == DockedState.Floating)
                {
                    DockAreaPane dockAreaPane = dockableControlPane.DockAreaPane;
                    Point oldLocation = dockAreaPane.FloatingLocation;
                    // The floating window is 12 pixels taller than the requested content size to
                    // leave room for the floating pane's caption bar. Only floating panes are
                    // resized; a docked pane ignores the request.
                    Size newFloatingSize = new Size(newSize.Width, newSize.Height + 12);  // 12 pixel für den floatingpanel-toolbar
                    // The 12 and 16 are the width and height margins passed to the fitting method.
                    FitControlBoundsToCurrentScreen(dockableControlPane.Control, this, ref oldLocation, ref newFloatingSize, 12, 16);
                    // Refloating with the fitted rectangle moves and resizes the pane in one call,
                    // keeping the original location unless it had to be clamped.
                    dockAreaPane.Float(true, new Rectangle(oldLocation, newFloatingSize));
                }
            }

        }

        /// <summary>
        /// Clamps a floating pane's bounds so it stays inside the working area of the screen that
        /// shows the control, and returns the result through location and newSize. The offsets are
        /// subtracted only when the bounds had to be shrunk or pushed back from the right or bottom
        /// edge.
        /// </summary>
        private static void FitControlBoundsToCurrentScreen(Control control, MainForm mainForm, ref Point location, ref Size newSize, int widthOffset = 0, int heightOffset = 0)
        {
            // The working area is taken from the control's own screen, not the main form's, so a
            // pane floated onto a second monitor is fitted to that monitor.
            Rectangle worksheetWorkingArea = Screen.GetWorkingArea(control);
            Rectangle controlBounds = new Rectangle(location, newSize);
            Screen screen = Screen.FromControl(control);
            Screen mainFormScreen = Screen.FromControl(mainForm);

            // Left and top are clamped first, so the later checks on size and on the right and
            // bottom edges work from a start point that is already on screen.
            if (controlBounds.X < worksheetWorkingArea.Left)
            {
                controlBounds.X = worksheetWorkingArea.Left;
            }
            if (controlBounds.Y < worksheetWorkingArea.Top)
            {
                controlBounds.Y = worksheetWorkingArea.Top;
            }

            // When the main form is maximized on the same screen, the height the fill panel cannot
            // use (toolbars, status bar, tabs) is kept free. For example, a working area of 1040
            // and a fill panel of 900 give differentHeight 140, so a pane may be at most 900 high
            // before it is shrunk.
            int differentHeight = 0;
            if (mainFormScreen.Equals(screen) && mainForm.WindowState == FormWindowState.Maximized)
            {
                differentHeight = worksheetWorkingArea.Height - mainForm.MainForm_Fill_Panel.DisplayRectangle.Height;
            }

            // A pane too tall for the usable height is moved to the top of the usable area and cut
            // to fit. With the numbers above and heightOffset 16 the height becomes 1040 - 16 -
            // 140 = 884.
            if (controlBounds.Height > worksheetWorkingArea.Height - differentHeight)
            {
                // The pane gets 17 pixels more width because cutting its height makes a vertical
                // scrollbar appear. This widening happens before the width check below, so it can
                // itself push the pane past the right edge and cause a shift or a cut.
                controlBounds.Width += 17; //Scrollbar Breite erhöhen

                controlBounds.Location = new Point(controlBounds.Location.X, worksheetWorkingArea.Top + differentHeight);
                controlBounds.Height = worksheetWorkingArea.Height - heightOffset - differentHeight;
            }
            else if (controlBounds.Bottom > worksheetWorkingArea.Bottom)
            {
                controlBounds.Location = new Point(controlBounds.Location.X, worksheetWorkingArea.Bottom - controlBounds.Height - heightOffset);
            }

            // Width is handled in the same way as height, but with no reserved strip: a pane that
            // is too wide starts at the left edge and is cut to the working width minus
            // widthOffset.
            if (controlBounds.Width > worksheetWorkingArea.Width)
            {
                controlBounds.Location = new Point(worksheetWorkingArea.Left, controlBounds.Location.Y);
                controlBounds.Width = worksheetWorkingArea.Width - widthOffset;
            }
            else if (controlBounds.Right > worksheetWorkingArea.Right)
            {
                controlBounds.Location = new Point(worksheetWorkingArea.Right - controlBounds.Width - widthOffset, controlBounds.Location.Y);
            }


            location = controlBounds.Location;
            newSize = controlBounds.Size;
        }



        #endregion

        public static MainForm MainFormInstance = null;
    }
}
