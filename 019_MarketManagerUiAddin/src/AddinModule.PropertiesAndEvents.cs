/*
 * Connects the Excel add-in to its web data services and to the user. Completion and failure
 * callbacks for yield-structure and intraday requests write results into worksheets through
 * WorksheetHelper and then recount outstanding and failed requests on the task pane. Ribbon click
 * handlers open forms, connect, reconnect and start or stop contribution. Excel workbook-open,
 * sheet-change and calculate events re-check contribution pages unless the module is shutting
 * down. Late-bound Excel calls go through wrappers that log failures and return null, and status
 * messages, the throttle, settings and template loading build on that messaging and on the shared
 * command queue.
 */
using System;
using System.Resources;
using System.Runtime.InteropServices;
using Extensibility;
using Microsoft.Office.Interop.Excel;
using Galsato.DataAnalyticsXL.UI;
using ObroVik.MSO;
using MarketManager.Core;
using MarketManager.Data;
using MarketManager.Ui.Addin.Helpers;
using MarketManager.Ui.Addin.Interfaces;
using Galsato.DataAnalyticsXL.Data.Web.Events;
using Galsato.DataAnalyticsXL.Data.Web.Interfaces;
using Galsato.DataAnalyticsXL.Data.Web;
using Worksheet = Microsoft.Office.Interop.Excel.Worksheet;
using Range = Microsoft.Office.Interop.Excel.Range;
using Galsato.DataAnalyticsXL.UI.Convensys;
using Galsato.DataAnalyticsXL.UI.Forms;
using Galsato.DataAnalyticsXL.UI.Interfaces;
using Galsato.DataAnalyticsXL.UI.Registry;
using Galsato.DataAnalyticsXL.UI.Settings;
using Galsato.DataAnalyticsXL.UI.Xls;
using ObroVik.XL;
using MineNex.Helper;
using Microsoft.Win32;
using MarketManager.Ui.Addin.Controls;
using MarketManager.Ui.Addin.Data.UDF;
using MarketManager.Data.Contribution;
using Galsato.DataAnalyticsXL.Logging;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Reflection;
using MarketManager.Ui.Addin.RTD;
using MarketManager.Ui.Addin.Resources;
using MarketManager.Ui.Addin.VBA;
using MarketManager.Ui.Settings.Classes;
using MarketManager.Ui.Settings.Controls;

namespace MarketManager.Ui.Addin
{
    public partial class AddinModule : ADXAddinModule, IContributionExcelAddin
    {
        /// <summary>
        /// Success callback for a yield-structure request: it logs, stores the result in the
        /// worksheets, then recomputes the task pane counters. The counter refresh sits after the
        /// write inside the try, so it runs only when the write returns; an exception from either
        /// step is logged and not rethrown.
        /// </summary>
        private void ProcessYieldStructure(object sender, YieldStructureCompletedEventArgs e)
        {
            try
            {
                AppUtils.Logger.Info("Die Indexzusammensetzung f�r das Instrument '" + e.Parameters.Instrument + "' wurde erfolgreich abgerufen.");

                // Save data to worksheets
                WorksheetHelper.SetYieldStructureData(e);

                // Update web request counter
                ((IExcelAddin)ExcelContributionAddin.ContributionAddinInstance).RefreshWebRequestInfos(RunningRequestInfo.RequestInfoTypeEnum.YieldStructure);
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info(ex);
            }
        }

        /// <summary>
        /// Failure callback: it first recounts the outstanding and failed YieldStructure requests,
        /// then posts an error status message and a log line built from the instrument in
        /// e.Parameter.
        /// </summary>
        private void ProcessYieldStructureFailed(object sender, YieldStructureFailedEventArgs e)
        {
            // Update web request counter
            ((IExcelAddin)ExcelContributionAddin.ContributionAddinInstance).RefreshWebRequestInfos(RunningRequestInfo.RequestInfoTypeEnum.YieldStructure);

            ExcelAddin.Instance.AddMessage(new global::Galsato.DataAnalyticsXL.UI.Data.StatusMessage(global::Galsato.DataAnalyticsXL.UI.Controls.MessageType.Error, "Yieldstructure could not be refreshed for " + e.Parameter.Instrument));
            AppUtils.Logger.Info("Die Zinsstrukturkurve f�r das Instrument '" + e.Parameter.Instrument + "' konnte nicht abgerufen werden.");
        }

        /// <summary>
        /// Success callback for intraday data; it follows the same log, write and recount order as
        /// the yield-structure handler, using the IntradayData counter type.
        /// </summary>
        private void ProcessIntradayData(object sender, IntradayCompletedEventArgs e)
        {
            try
            {
                AppUtils.Logger.Info("Die Intradaydaten wurden erfolgreich abgerufen.");

                // Save data to worksheets
                WorksheetHelper.SetIntradayData(e);

                // Update web request counter
                ((IExcelAddin)ExcelContributionAddin.ContributionAddinInstance).RefreshWebRequestInfos(RunningRequestInfo.RequestInfoTypeEnum.IntradayData);
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info(ex);
            }
        }

        /// <summary>
        /// Failure callback; it passes the same IntradayData value as the plain intraday handlers,
        /// so plain and aggregated requests share one pair of task pane counts.
        /// </summary>
        private void ProcessFailedIntradayAggregatedData(object sender, IntradayFailedEventArgs e)
        {
            // Update web request counter
            ((IExcelAddin)ExcelContributionAddin.ContributionAddinInstance).RefreshWebRequestInfos(RunningRequestInfo.RequestInfoTypeEnum.IntradayData);

            ExcelAddin.Instance.AddMessage(new global::Galsato.DataAnalyticsXL.UI.Data.StatusMessage(global::Galsato.DataAnalyticsXL.UI.Controls.MessageType.Error, "Intradaydata could not be refreshed for " + e.Parameters.Instrument));
            AppUtils.Logger.Info("Die Intradaydaten f�r das Instrument '" + e.Parameters.Instrument + "' konnten nicht abgerufen werden.");
        }

        /// <summary>
        /// Success callback for aggregated intraday data; it reports to the IntradayData counters
        /// because it passes the same value as the plain intraday handler.
        /// </summary>
        private void ProcessIntradayAggregatedData(object sender, IntradayAggregatedCompletedEventArgs e)
        {
            try
            {
                AppUtils.Logger.Info("Die Intradaydaten-aggregiert wurden erfolgreich abgerufen.");

                // Save data to worksheets
                WorksheetHelper.SetIntradayAggregatedData(e);

                // Update web request counter
                ((IExcelAddin)ExcelContributionAddin.ContributionAddinInstance).RefreshWebRequestInfos(RunningRequestInfo.RequestInfoTypeEnum.IntradayData);
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info(ex);
            }
        }

        /// <summary>
        /// Failure callback; it recounts the IntradayData counters first, then posts an error
        /// message and logs the instrument from e.Parameters.
        /// </summary>
        private void ProcessFailedIntradayData(object sender, IntradayFailedEventArgs e)
        {
            // Update web request counter
            ((IExcelAddin)ExcelContributionAddin.ContributionAddinInstance).RefreshWebRequestInfos(RunningRequestInfo.RequestInfoTypeEnum.IntradayData);

            ExcelAddin.Instance.AddMessage(new global::Galsato.DataAnalyticsXL.UI.Data.StatusMessage(global::Galsato.DataAnalyticsXL.UI.Controls.MessageType.Error, "Intradaydata aggregated could not be refreshed for " + e.Parameters.Instrument));
            AppUtils.Logger.Info("Die Intradaydaten-aggregiert f�r das Instrument '" + e.Parameters.Instrument + "' konnten nicht abgerufen werden.");
        }

        #region Excel Helper Methods

        /// <summary>
        /// Reads a property late-bound through ExcelInvokeHelper. Any exception is logged and null
        /// is returned, so a null result can mean either a failed call or a property that really is
        /// empty.
        /// </summary>
        public object GetProperty1033(object target, string name, params object[] args)
        {
            object property = null;
            try
            {
                property = ExcelInvokeHelper.GetProperty1033(target, name, args);
            }
            catch (Exception e)
            {
                AppUtils.Logger.Info(e);
            }
            return property;
        }

        /// <summary>
        /// Same logging wrapper for method calls: a failed call yields null instead of an
        /// exception.
        /// </summary>
        public object InvokeMethod1033(object target, string name, params object[] args)
        {
            object value = null;
            try
            {
                value = ExcelInvokeHelper.InvokeMethod1033(target, name, args);
            }
            catch (Exception e)
            {
                AppUtils.Logger.Info(e);
            }
            return value;
        }

        /// <summary>
        /// Variant that lets exceptions reach the caller, as ProcessLoadTemplate needs so that it
        /// can tell the user the load failed.
        /// </summary>
        public object InvokeMethod1033WithoutExceptionHandling(object target, string name, params object[] args)
        {
            object value = ExcelInvokeHelper.InvokeMethod1033(target, name, args);
            return value;
        }


        /// <summary>
        /// Invokes a method resolved on the given targetType rather than on the runtime type of
        /// target; errors are logged and turn into null.
        /// </summary>
        public object InvokeMethodInfo1033(object target, Type targetType, string methodName, params object[] args)
        {
            object value = null;
            try
            {
                value = ExcelInvokeHelper.InvokeMethodInfo1033(target, targetType, methodName, args);
            }
            catch (Exception e)
            {
                AppUtils.Logger.Info(e);
            }
            return value;
        }


        #endregion

        /// <summary>
        /// Hides the composite form, then asks the data core to show the market server console; the
        /// console is not shown when DataCore is null.
        /// </summary>
        private void B_SHOW_PROCESS_EXPLORER_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            HideCompositeForm();
            ShowMarketServerConsole();
        }

        [ComVisible(false)]
        private void B_INSERT_FIELDMAP_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            InsertFieldMap();
        }


        [ComVisible(false)]
        private void B_SHOW_LOGIN_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            // The composite form is hidden before the login is shown, in the same order as the
            // console button.
            HideCompositeForm();
            ShowLogin(true);
        }

        /// <summary>
        /// Only hides the form. The instance stays alive, so ShowFunctionsInputWindow can show it
        /// again without rebuilding it unless it was disposed in the meantime.
        /// </summary>
        private void HideCompositeForm()
        {
            if (compositeForm != null)
            {
                compositeForm.Visible = false;
            }
        }

        /// <summary>
        /// Login/ConnectButton
        /// </summary>
        private void B_CONNECT_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            // The login button stays disabled while connecting; within this method it is enabled
            // again only when an exception is caught.
            B_SHOW_LOGIN.Enabled = false;
            waitDialog = new WaitDialog("galsato data analytics XL", Resources.Addin.TEXT_VERBINDEN_BITTE_WARTEN);
            waitDialog.Show();
            waitDialog.Refresh(); //make sure the dialog is painted instantly before other operations are performed

            try
            {
                // When IsInvestmentManagerDaxlUser is true, the wait dialog gets a hide button
                // wired to CancelButton_Click and the connection goes through the websocket
                // server; otherwise InitializeAddin runs directly. On success the wait dialog
                // stays open after this method returns.
                if (IsInvestmentManagerDaxlUser())
                {
                    waitDialog.AddHideButton(Resources.Addin.TEXT_VERBINDEN_MIT_IM_BITTE_WARTEN, Resources.Addin.TEXT_BUTTON_HIDE);
                    waitDialog.HideButton.Click += this.CancelButton_Click;
                    StartWebsocketServer();
                }
                else
                {
                    InitializeAddin();
                }
            }
            catch (Exception ex)
            {
                // On failure both ribbon buttons are enabled again and the wait dialog is
                // disposed, so the user can retry the connection.
                AppUtils.Logger.Info(ex);
                B_CONNECT.Enabled = true;
                B_SHOW_LOGIN.Enabled = true;
                DisposeWaitDialogStatus();
            }
        }

        private void B_SNAPSHOT_REFRESH_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            RefreshSnapshot();
        }

        private void B_CONTRIBUTION_STOP_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            // Stopping only tells the contribution store; no recalculation follows, unlike the
            // start button.
            m_contributionStore.StopContribution();
        }

        private void B_CONTRIBUTION_START_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            m_contributionStore.StartContribution();
            // Starting contribution is followed by a full Excel Calculate, so the formulas on the
            // open sheets are evaluated again right after the store starts.
            InvokeMethod1033(ExcelApp, "Calculate");
        }

        /// <summary>
        /// COM-visible entry that hands out a single VBAConnection through an out parameter. It is
        /// created on the first call and the same instance is returned on every later call.
        /// </summary>
        [ComVisible(true)]
        public void GetEventSink(out VBAConnection util)
        {
            if (m_vbaConnection == null)
            {
                m_vbaConnection = new VBAConnection();
            }

            util = m_vbaConnection;
        }

        private void ShowMarketServerConsole()
        {
            if (DataCore != null)
            {
                DataCore.MarketServerConsoleVisible = true;
            }
        }

        /// <summary>
        /// Delegates the snapshot refresh to the field server of the current DataCore.
        /// </summary>
        private void RefreshSnapshot()
        {
            DataCore.FieldServer.RefreshSnapshotInstruments();
        }

        /// <summary>
        /// Reads the setting as text; when it is absent the default is the current time formatted
        /// by DateTime.ToString, which drops fractions of a second.
        /// </summary>
        public DateTime LoadDateTimeSetting(string name)
        {
            var date = MarketManager.Core.AppUtils.Settings.GetString(name, DateTime.Now.ToString());
            DateTime dt = DateTime.Now;
            // If the text does not parse, TryParse sets dt to DateTime.MinValue, so the
            // DateTime.Now assigned on the line before does not survive a failed parse.
            DateTime.TryParse(date, out dt);
            return dt;
        }

        public void SaveSetting(string name, object propertyValue)
        {
            // Every value is stored as its ToString text, so the Load methods get it back by
            // parsing that text.
            MarketManager.Core.AppUtils.Settings[name] = propertyValue.ToString();
        }

        public bool LoadBoolSetting(string name, bool defaultValue)
        {
            return MarketManager.Core.AppUtils.Settings.GetBool(name, defaultValue);
        }

        public string LoadStringSetting(string name, string defaultValue)
        {
            return MarketManager.Core.AppUtils.Settings.GetString(name, defaultValue);
        }

        private void SetVersion(string versionText)
        {
            L_VERSION.Caption = versionText;
        }

        /// <summary>
        /// Reads each cell's formula text and assigns it back, which makes Excel re-enter the
        /// formula and recalculate that cell.
        /// </summary>
        private void RefreshFunction(List<Range> rangesToRefresh)
        {
            foreach (var range in rangesToRefresh)
            {
                string strFormula = GetProperty1033(range, "Formula").ToString();
                range.Formula = strFormula;
            }
        }

        /// <summary>
        /// Translates a given key
        /// </summary>
        public string TranslateWithCurrentCulture(string key)
        {
            string result = string.Empty;
            try
            {
                // If the resource set cannot be found, the key itself is returned instead, so
                // callers still get text such as "THROTTLE_OVER_MAXIMUM" rather than an exception.
                result = LocRM.GetString(key);
            }
            catch (MissingManifestResourceException ex)
            {
                AppUtils.Logger.Warn("Resource string not found: " + key + ", Exception: " + ex.ToString());
                result = key;
            }
            return result;
        }

        #region AddinModule members

        #region Properties

        public bool IsInitialised
        {
            get { return m_IsInitialised; }
        }

        public bool AutoFormatHistory
        {
            get { return m_AutoFormatHistory; }
            set { m_AutoFormatHistory = value; }
        }

        public bool AutoFormatIntraday
        {
            get { return m_AutoFormatIntraday; }
            set { m_AutoFormatIntraday = value; }
        }

        public bool ManuallSizeInputWindow
        {
            get { return manuallSizeInputWindow; }
            set { manuallSizeInputWindow = value; }
        }

        #endregion

        #endregion

        #region IDataCoreConsumer Members

        public event EventHandler DataCoreInitialized;

        #endregion

        #region IDataAnalyticsXLAddin Members

        public string ListSeparator
        {
            get { return ExcelLocaleHelper.ListSeparator; }
        }
        #endregion

        #region IContributionAddin Members

        public ContributionStore ContributionStore
        {
            get { return m_contributionStore; }
        }

        /// <summary>
        /// Contribution counts as enabled only when all four conditions hold: a DataCore exists,
        /// its market server is started, the registry flag is not 0 and the user is permissioned.
        /// Example: DataCore set, server started and registry flag 1, but permission false, gives
        /// false.
        /// </summary>
        public bool IsContributionEnabled
        {
            get
            {
                if (this.DataCore == null || (this.DataCore != null && !this.DataCore.IsMarketServerStarted) || m_contributionEnabledInRegistry == 0)
                    return false;

                return m_isContributionPermissioned;
            }
        }

        public bool ContributionDiagnosticsMode
        {
            get { return m_contributionDiagnosticsMode; }
            set
            {
                m_contributionDiagnosticsMode = value;
            }
        }

        /// <summary>
        /// Returns the enabled flag of the RTD-logging.
        /// </summary>
        public bool IsRTDLogginEnabled
        {
            get { return m_isRTDLoggingEnabled; }
        }

        /// <summary>
        /// Returns the RTD-Logger to log the RTD actions to the specified csv file.
        /// </summary>
        public BaseLogger RTDLogger
        {
            get { return m_rtdLogger; }
        }

        public bool InvalidateGalsatoGetFieldOnWorkbookLoad
        {
            get { return m_invalidateGalsatoGetFieldOnWorkbookLoad; }
            set { m_invalidateGalsatoGetFieldOnWorkbookLoad = value; }
        }

        #endregion
        
        #region IDataContextOwner Members

        public event EventHandler Shutdown;

        public event EventHandler WorksheetChanged;

        public event EventHandler WorkbookOpen;

        public bool IsInShutdown
        {
            get { return m_isInShutdown; }
        }

        #endregion
        
        #region Excel events

        /// <summary>
        /// Returns at once during shutdown. Otherwise the page processor, if one exists, re-checks
        /// the worksheets before WorkbookOpen subscribers are raised, so they run after that
        /// processing.
        /// </summary>
        private void adxExcelEvents_WorkbookOpen(object sender, object hostObj)
        {
            if (m_isInShutdown)
                return;

            // workbook has been opened and all sheets are visible
            // before that we only process the update of the visible worksheets (processor.ProcessWorksheetChange())
            if (m_pageProcessor != null)
                m_pageProcessor.ProcessWorksheetChange();

            if (WorkbookOpen != null)
                WorkbookOpen(this, new EventArgs());
        }


        /// <summary>
        /// Outside shutdown, every sheet edit re-checks changed contribution pages when
        /// contribution is enabled and always raises WorksheetChanged.
        /// </summary>
        private void adxExcelEvents_SheetChange(object sender, object sheet, object _range)
        {
            if (m_isInShutdown)
                return;

            if (IsContributionEnabled)
            {
                CheckChangedPages();
            }

            if (WorksheetChanged != null)
                WorksheetChanged(this, new EventArgs());
        }

        /// <summary>
        /// Runs action with the SheetChange handler detached, so edits made by the action trigger
        /// neither CheckChangedPages nor WorksheetChanged. The finally re-attaches the handler even
        /// if action or onError throws, then calls onCompleted. A null action is rejected before
        /// the handler is removed.
        /// </summary>
        public void HandleSheetAction(Action action, Action<Exception> onError, Action onCompleted = null)
        {
            if (action == null)
                throw new ArgumentNullException(nameof(action));

            try
            {
                this.RemoveSheetChange();
                // process specified action and run all commands directly
                action();
            }
            catch (Exception ex)
            {
                // Exceptions from action go to onError instead of being rethrown.
                onError(ex);
            }
            finally
            {
                // add the SheetChange event handler again
                this.AppendSheetChange();

                if (onCompleted != null)
                    onCompleted.Invoke();
            }
        }
        
        /// <summary>
        /// This method fires when the worksheet is added or removed
        /// </summary>
        private void CheckContributionFunctionsAfterWorksheetAddOrRemove()
        {
            // Reached through m_worksheetObserver when a sheet is added or removed. Page
            // processing needs both a contribution store and a PageProcessor and is skipped during
            // shutdown.
            if (m_isInShutdown)
                return;

            if (m_contributionStore != null && PageProcessor != null)
            {
                PageProcessor.ProcessWorksheetChange();
            }
        }

        private void adxExcelEvents_SheetCalculate(object sender, object hostObj)
        {
            if (m_isInShutdown)
                return;

            // A calculate event while Excel reports itself not ready is only logged; the page
            // check below still runs.
            if (!ExcelApp.Ready)
                AppUtils.Logger.Info("Sheet calculate but Excel App ist not ready");

            if (IsContributionEnabled)
            {
                CheckChangedPages();
            }
        }

        #endregion

        #region Helper method

        /// <summary>
        /// Creates the RegistryHelper on first access and reuses it afterwards; the Throttle setter
        /// creates its own RegistryHelper instead of using this one.
        /// </summary>
        public global::Galsato.DataAnalyticsXL.UI.Registry.RegistryHelper RegHelper
        {
            get
            {
                if (m_registryHelper == null)
                {
                    m_registryHelper = new RegistryHelper();
                }

                return m_registryHelper;
            }
        }

        public global::Galsato.DataAnalyticsXL.UI.Settings.Settings Settings
        {
            get
            {
                return m_settings;
            }
        }
        #endregion
        
        public DataCore DataCore
        {
            get { return m_dataCore; }
            set { m_dataCore = value; }
        }
        
        public ConvensysHelper ConvensysHelper
        {
            get { return m_convensysHelper; }
            set { m_convensysHelper = value; }
        }

        public string RTDFunction
        {
            get { return m_RTDFunction; }
            set { m_RTDFunction = value; }
        }
        
        /// <summary>
        /// A disposed form cannot be shown again, so a new CompositeForm bound to dataContext
        /// replaces it, while a live form is kept.
        /// </summary>
        private void CreateCompositeForm()
        {
            // make sure the form object is created and accessible to other control elements
            if (this.compositeForm == null || (this.compositeForm != null && this.compositeForm.IsDisposed))
            {
                this.compositeForm = new CompositeForm(this.dataContext);
            }
        }

        /// <summary>
        /// Initialize runs once per form instance, guarded by Initialized, and receives the
        /// interest-rate, convensys and pages permission flags; a form recreated after disposal is
        /// initialized again.
        /// </summary>
        private void InitializeCompositeForm()
        {
            this.CreateCompositeForm();

            if (this.compositeForm != null && !this.compositeForm.IsDisposed && !this.compositeForm.Initialized)
            {
                this.compositeForm.Initialize(m_isInterestRateStructurePermissioned, IsConvensysPermissioned, this.isPagesPermissioned);
                this.compositeForm.UpdateForm();
            }
        }

        /// <summary>
        /// Shows the form if it is hidden, restores it if it is minimized, and otherwise calls Show
        /// again; in each case it then brings the form to the front.
        /// </summary>
        private void ShowFunctionsInputWindow()
        {
            InitializeCompositeForm();

            if (!this.compositeForm.Visible)
            {
                this.compositeForm.Show();
            }
            else if (this.compositeForm.Visible && this.compositeForm.WindowState == FormWindowState.Minimized)
            {
                this.compositeForm.WindowState = FormWindowState.Normal;
            }
            else
            {
                this.compositeForm.Show();
            }

            this.compositeForm.BringToFront();
        }

        private void B_FUNCTIONS_INPUT_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            ShowFunctionsInputWindow();
        }

        /// <summary>
        /// Every message is kept in m_statusMessages even when no task pane exists. It is then
        /// passed to the task pane, if present, and raised through OnStatusMessage.
        /// </summary>
        public void AddMessage(global::Galsato.DataAnalyticsXL.UI.Data.StatusMessage message)
        {
            m_statusMessages.Add(message);

            DaxlTaskPane taskPane = GetTaskPane();

            if (taskPane != null)
            {
                taskPane.AddMessage(message);
            }

            if (this.OnStatusMessage != null)
                OnStatusMessage(this, new global::Galsato.DataAnalyticsXL.UI.Data.StatusMessageEventArgs(message));
        }

        public event EventHandler<global::Galsato.DataAnalyticsXL.UI.Data.StatusMessageEventArgs> OnStatusMessage;

        /// <summary>
        /// Only the first task pane item is used. Null is returned when the manager, its item list
        /// or the instance is missing, or when the instance is not a DaxlTaskPane.
        /// </summary>
        private DaxlTaskPane GetTaskPane()
        {
            if (taskPanesManager != null && taskPanesManager.Items != null && taskPanesManager.Items[0].TaskPaneInstance != null &&
                taskPanesManager.Items[0].TaskPaneInstance is DaxlTaskPane)
            {
                return (DaxlTaskPane)taskPanesManager.Items[0].TaskPaneInstance;
            }
            return null;
        }

        /// <summary>
        /// Toggles the message pane: Normal becomes Hidden, and any other state becomes Normal.
        /// </summary>
        private void B_SHOW_MESSAGEFORM_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            DaxlTaskPane taskPane = GetTaskPane();

            if (taskPane != null)
            {
                if (taskPane.RegionState == ADXRegionState.Normal)
                {
                    taskPane.RegionState = ADXRegionState.Hidden;
                }
                else
                {
                    taskPane.RegionState = ADXRegionState.Normal;
                }
            }
        }


        /// <summary>
        /// True when either the national or the international flag is set.
        /// </summary>
        public bool IsReutersPermissioned
        {
            get
            {
                if (m_isReutersNationalPermissioned || m_isReutersInternationalPermissioned)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public bool IsRtdPermissioned
        {
            get { return m_isRtdPermissioned; }
        }

        public bool IsConvensysPermissioned
        {
            get { return m_isConvensysPermissioned; }
        }

        /// <summary>
        /// A new value is ignored without any message when it equals the last applied one
        /// (m_oldThrottle) or when it is non-zero and below MinThrottleInterval. Zero turns
        /// throttling off, and values above MaxThrottleInterval are clamped to it with a warning.
        /// </summary>
        public int Throttle
        {
            get { return m_throttle; }
            set
            {
                // m_oldThrottle is compared with the value before clamping. Example: once the
                // maximum has been applied, setting a value above it again still differs from
                // m_oldThrottle, so it is clamped, written and warned about again.
                if (value != m_oldThrottle)
                {
                    // Zero passes even though it is below the minimum, because it stands for no
                    // throttling.
                    if (value >= RTDFieldsConsumer.MinThrottleInterval || value == 0)
                    {
                        if (value > RTDFieldsConsumer.MaxThrottleInterval)
                        {
                            value = RTDFieldsConsumer.MaxThrottleInterval;
                            this.AddMessage(new global::Galsato.DataAnalyticsXL.UI.Data.StatusMessage(global::Galsato.DataAnalyticsXL.UI.Controls.MessageType.Warning, TranslateWithCurrentCulture("THROTTLE_OVER_MAXIMUM") + value + " [ms]."));
                        }

                        m_throttle = value;
                        try
                        {
                            // The value goes to the registry before it is applied to Excel's RTD
                            // ThrottleInterval. m_oldThrottle is updated only after both steps
                            // succeed and subscribers are told, so after a failure m_throttle
                            // already holds the value and setting the same value again retries it.
                            new RegistryHelper().SetThrottle(m_throttle);

                            ExcelApp.RTD.ThrottleInterval = m_throttle;

                            if (m_throttle != 0)
                            {
                                this.AddMessage(new global::Galsato.DataAnalyticsXL.UI.Data.StatusMessage(global::Galsato.DataAnalyticsXL.UI.Controls.MessageType.Normal, TranslateWithCurrentCulture("ADJUST_THROTTLE_TO") + " " + m_throttle + " [ms]."));
                            }
                            else
                            {
                                this.AddMessage(new global::Galsato.DataAnalyticsXL.UI.Data.StatusMessage(global::Galsato.DataAnalyticsXL.UI.Controls.MessageType.Normal, TranslateWithCurrentCulture("DISBALE_THROTTLING") + " " + m_throttle + " [ms]."));
                            }

                            if (OnThrottleChanged != null)
                            {
                                OnThrottleChanged(this, new EventArgs());
                            }

                            m_oldThrottle = m_throttle;
                        }
                        catch (Exception ex)
                        {
                            AppUtils.Logger.Info(ex);
                        }
                    }
                }
            }
        }

        public event EventHandler OnThrottleChanged;

        /// <summary>
        /// Unlike the Throttle setter, this check reports a too-small value as an error message and
        /// a log entry. Zero and any value at or above the minimum count as valid, and no upper
        /// bound is checked here.
        /// </summary>
        private bool IsValidThrottle(int throttle)
        {
            bool isValidThrottle = false;

            if (throttle == 0)
            {
                isValidThrottle = true;
            }
            else if (throttle < RTDFieldsConsumer.MinThrottleInterval)
            {
                isValidThrottle = false;
                this.AddMessage(new global::Galsato.DataAnalyticsXL.UI.Data.StatusMessage(global::Galsato.DataAnalyticsXL.UI.Controls.MessageType.Error, TranslateWithCurrentCulture("TROTTLE_BELOW_MINIMUM") + " " + RTDFieldsConsumer.MinThrottleInterval + " [ms]."));
                AppUtils.Logger.Info("Throttlewert " + throttle + "[ms] unter Minimumwert, setzte Throttlewert auf Minimumwert von " + RTDFieldsConsumer.MinThrottleInterval + "[ms]."); 
            }
            else
            {
                isValidThrottle = true;
            }

            return isValidThrottle;
        }
        
        public void LoadTemplate(string fileName)
        {
            // Does not open the template now. It queues a CommandQueueEntry that names
            // ProcessLoadTemplate, carries the file name as its single argument and is stamped
            // with the current time, on the shared contribution add-in instance.
            CommandQueueEntry cqe = new CommandQueueEntry(this, "ProcessLoadTemplate", new List<object>() { fileName }, DateTime.Now);
            ExcelContributionAddin.ContributionAddinInstance.EnqueueCommand(cqe);
        }

        private void ProcessLoadTemplate(string fileName)
        {
            // A missing file is skipped without any message.
            if (System.IO.File.Exists(fileName))
            {
                try
                {
                    // The path goes in as the fourth argument of Sheets.Add, the Type argument,
                    // which makes Excel insert the sheets of that template. The non-handling
                    // invoke variant is used so that a failure reaches the catch and the user gets
                    // an error message.
                    InvokeMethod1033WithoutExceptionHandling(ExcelApp.Sheets, "Add", Type.Missing, Type.Missing, Type.Missing, fileName);
                }
                catch (Exception ex)
                {
                    AppUtils.Logger.Info(ex);
                    ExcelAddin.Instance.AddMessage(new global::Galsato.DataAnalyticsXL.UI.Data.StatusMessage(global::Galsato.DataAnalyticsXL.UI.Controls.MessageType.Error, TranslateWithCurrentCulture("TEMPLATE_NOT_FOUND") + ": " + fileName));
                }
            }
        }
        public string AppId
        {
            get {
                    // Read from the application settings on every access, with a default when the
                    // key is absent.
                    return AppUtils.ApplicationSettings.GetString("AppId", "23");
            }
        }

        public ChainMonitor ChainMonitor => this.chainMonitor;

        public string DmXmlAuthType => "vwddz";

        public string User => SettingsObject.Instance.Login.UserName;

        public void EnqueueCommand(CommandQueueEntry cqe)
        {
            // Entries without a target or without a method name are dropped silently; only
            // complete entries reach m_commandQueue.
            if (cqe != null && cqe.Target != null && !string.IsNullOrEmpty(cqe.MethodName))
            {
                m_commandQueue.Enqueue(cqe);
            }
        }

        /// <summary>
        /// Sets both counters of the given request type to zero without consulting
        /// WebRequestHelper.
        /// </summary>
        public void ResetWebRequestInfos(RunningRequestInfo.RequestInfoTypeEnum requestType)
        {
            DaxlTaskPane taskPane = GetTaskPane();

            if (taskPane != null)
            {
                taskPane.SetOutstandingRequestCount(requestType, 0);
                taskPane.SetFailedRequestCount(requestType, 0);
            }
        }

        /// <summary>
        /// Recounts from WebRequestHelper, so each completion or failure handler leaves the task
        /// pane showing the current numbers; without a task pane nothing happens.
        /// </summary>
        public void RefreshWebRequestInfos(RunningRequestInfo.RequestInfoTypeEnum requestType)
        {
            DaxlTaskPane taskPane = GetTaskPane();

            if (taskPane != null)
            {
                taskPane.SetOutstandingRequestCount(requestType, WebRequestHelper.GetCurrentRequestsFromType(requestType).Count);
                taskPane.SetFailedRequestCount(requestType, WebRequestHelper.GetFailedRequestsFromType(requestType).Count);
            }
        }

        /// <summary>
        /// Rewrites each field found in the symbols row into a column of RTD formulas, one per
        /// symbol below the symbols cell. Example: symbols in B3 and a field in E3; data starts at
        /// B4, and with B4 to B6 filled and B7 empty the formulas reference $B4, $B5 and $B6 and
        /// are written to E4:E6 in one assignment when CountSymbols reports 3.
        /// </summary>
        private void ActualizeJustConv(Range rangeSymbols)
        {
            DateTime timestampStart = DateTime.Now;
            
            // Get all Convensys fields                      
            List<Range> ranges = Helpers.HelperFunctions.FindConvensysFields(rangeSymbols.Row, true);

            // Find the only data row from the symbols
            Range dataCols = rangeSymbols.Offset[1, 0];

            // Get the first data cell
            Range dataCol = rangeSymbols.Offset[1, 0];

            // Get the count of symbols
            var symbolCount = ConvensysExcelHelper.CountSymbols(rangeSymbols.Column, rangeSymbols.Row);

            // Go thru all ranges
            foreach (var range in ranges)
            {
                // One array row per counted symbol; the loop below fills one row per non-empty
                // cell under the symbols cell, so both counts must agree.
                object[,] formula = new object[symbolCount, 1];

                string strFormula = ((IExcelAddin)ExcelContributionAddin.ContributionAddinInstance).GetProperty1033(range, "Formula") as string;


                ((IExcelAddin)ExcelContributionAddin.ContributionAddinInstance).InvokeMethod1033(range.Worksheet, "Activate");

                ConvensysFieldParamater convensysFieldParameter = new ConvensysFieldParamater();

                // Fields whose formula fails to parse are left as they are.
                if (!convensysFieldParameter.Parse(strFormula, ExcelApp).Error)
                {
                    int column = range.Column;
                    int row = dataCol.Row;

                    string startRange = global::Galsato.DataAnalyticsXL.UI.Xls.ExcelHelper.GetCellReferenceFromColumnRow(column, row);

                    if (dataCol != null)
                    {
                        int i = 0;

                        // Walks down the symbol column until the first empty cell. Each generated
                        // formula points at its symbol with an absolute column and a relative row.
                        while (GetProperty1033(dataCol, "Value2", null) != null)
                        {
                            int row1 = dataCol.Row;
                            int col1 = dataCol.Column;

                            string rtdFunction = ConvensysExcelHelper.GenerateConvensysRTD("$" + ExcelHelper.GetColumnLetter(col1) + row1, convensysFieldParameter.FieldId);

                            formula[i++, 0] = rtdFunction;
                            
                            dataCol = dataCol.Offset[1, 0];
                        }

                        Range rangeToSet = ExcelAddin.Instance.ExcelApp.Range[startRange];

                        Worksheet sheet = rangeToSet.Worksheet;

                        // The whole block is written at once from the two-dimensional array, from
                        // the start cell down through symbolCount rows.
                        sheet.Range[rangeToSet.Offset[0, 0], rangeToSet.Offset[symbolCount - 1, 0]].Formula = formula;

                        // Set back to first field
                        dataCol = dataCols;
                    }

                }
            }
        }

        public int MinThrottleInterval => RTDFieldsConsumer.MinThrottleInterval;
        public bool IsThrottlingPermissioned => m_isThrottlePermissioned;
        /// <summary>
        /// Backed by an int, with 1 for true and 0 for false; any stored value other than 1 reads
        /// as false.
        /// </summary>
        public bool AutoConnect
        {
            get => m_autoConnect == 1;
            set => m_autoConnect = value ? 1 : 0;
        }

        /// <summary>
        /// Same int-backed rule: only 1 reads as true.
        /// </summary>
        public bool ShowRequestState
        {
            get => m_showRequestStatus == 1;
            set => m_showRequestStatus = value ? 1 : 0;
        }

        public int UiLanguage
        {
            get => uiLanguage;
            set => uiLanguage = value;
        }

        /// <summary>
        /// Assigns the region state only when it differs from the current one, and does nothing
        /// without a task pane.
        /// </summary>
        private void SetTaskPaneState(ADXRegionState state)
        {
            DaxlTaskPane taskPane = GetTaskPane();

            if (taskPane != null && taskPane.RegionState != state)
            {
                taskPane.RegionState = state;
            }
        }

        public bool IsTerminalMode => isTerminalMode;

        public bool PermissionsRequested
        {
            get => permissionsRequested;
            set => permissionsRequested = value;
        }

        /// <summary>
        /// Close the existing proxy connections and reconnect.
        /// </summary>
        private void btReconnect_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            // Checks dataContext, then sets forceReconnect before calling ReconnectSession on
            // m_dataCore, so the flag is already true while the reconnect runs.
            if (dataContext != null)
            {
                this.forceReconnect = true;

                m_dataCore.ReconnectSession();
            }
        }

        /// <summary>
        /// Forwards sheet add and remove notifications to the contribution page check.
        /// </summary>
        private void m_worksheetObserver_WorksheetAddOrRemove(object sender, WorksheetAddOrRemoveEventArgs e)
        {
            CheckContributionFunctionsAfterWorksheetAddOrRemove();
        }
    }
}
