/*
 * Routes ribbon and menu commands of the Excel add-in to refresh routines, opens the functions
 * input window at named nodes, and converts DDE formulas in each used cell to RTD through a queued
 * command. Workbook close, new, save and print events hide the shared compositeForm. When
 * contribution is enabled, a ContributionStore is built over m_dataCore. Its message, state and
 * throttle events drive message boxes, button states and load images on the ribbon, and a page
 * processor created over the store is announced through PageProcessorAvailable. Put-record
 * registrations are kept twice, once per A1 cell reference and once per composite instrument key,
 * and the contribution handlers skip all work once m_isInShutdown is set.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Windows.Forms;

using ObroVik.MSO;
using ObroVik.RTD;
using ObroVik.XL;

using Extensibility;

using log4net;

using Microsoft.CSharp.RuntimeBinder;
using Microsoft.Office.Interop.Excel;

using Galsato.DataAnalyticsXL.Data.Web;
using Galsato.DataAnalyticsXL.Logging;
using Logger = Galsato.DataAnalyticsXL.Logging.Logger;
using Galsato.DataAnalyticsXL.UI.Data;

using MarketManager.Core;
using MarketManager.Data;
using MarketManager.Data.Contribution;
using MarketManager.Ui.Addin.Contribution.Events;
using MarketManager.Ui.Addin.Helpers;
using MarketManager.Ui.Addin.Interfaces;
using MarketManager.Ui.Settings;




namespace MarketManager.Ui.Addin
{
  //--------------------------------------------------------------------------------------------------------------------
  public partial class AddinModule : ADXAddinModule, IContributionExcelAddin, IDataCoreConsumer, IDTExtensibility2, MarketManager.Data.Contribution.Interfaces.IContributionAddin, IDataContextOwner
  {
    /// <summary>
    /// ComVisible(false) hides this value from COM clients of the add-in module.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public static readonly string VBATimerModuleName = "GALSATO_DAXL_Timer";

    /// <summary>
    /// Unlike the module name, this field is static but not readonly, so any code in the class can
    /// replace the macro name at run time. ComVisible(false) again keeps it off COM.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public static string DAXLTimerStartMacroName = "DAXL_StartTimer";


    #region Neue galsato Funcktion

    /// <summary>
    /// Handles the workbook-wide refresh menu: selectedId picks one refresh family, and
    /// ID_REFRESH_ALL_WB runs them in turn. Unknown ids fall to default and do nothing.
    /// </summary>
    private void GAL_MORE_FUNCTIONS_REFRESH_ALL_OnAction(object sender, IRibbonControl Control, string selectedId, int selectedIndex)
    {
      // The task pane is set back to Normal before any refresh runs, and only when
      // ShowRequestState is set.
      if (ShowRequestState)
      {
        this.SetTaskPaneState(ADXRegionState.Normal);
      }

      switch (selectedId)
      {
        case "ID_REFRESH_HISTORY_WB":
          RefreshHistoryData();
          break;

        case "ID_REFRESH_INTRADAY_WB":
          // An intraday refresh calls both the Intraday2 function and the aggregated function. The
          // false argument covers the whole workbook, while the worksheet handler passes true.
          HelperFunctions.ExecuteGalsatoIntraday2Function(false);
          HelperFunctions.ExecuteGalsatoIntradayAggregatedFunction(false);
          break;

        case "ID_REFRESH_INDEX_COMPOSITION_WB":
          RefreshIndexComposition();
          break;

        case "ID_REFRESH_YIELD_STRUCTURE_WB":
          RefreshYieldStructure();
          break;

        case "ID_REFRESH_CHAINS_WB":
          RefreshChains(false);
          break;

        case "ID_REFRESH_CONVENSYS_WB":
          RefreshConvensys(false, false, false);
          break;

        // Runs history, intraday, chains, Convensys and index composition in that order. Yield
        // structure runs last, and only when m_isInterestRateStructurePermissioned is set.
        case "ID_REFRESH_ALL_WB":
          RefreshHistoryData();
          HelperFunctions.ExecuteGalsatoIntraday2Function(false);
          HelperFunctions.ExecuteGalsatoIntradayAggregatedFunction(false);
          RefreshChains(false);
          RefreshConvensys(false, false, false);
          RefreshIndexComposition();
          if (m_isInterestRateStructurePermissioned)
          {
            RefreshYieldStructure();
          }

          break;

        default:
          break;
      }
    }

    /// <summary>
    /// Same dispatch as the workbook menu, but each routine is limited to the active sheet, either
    /// through its OnActiveSheet variant or through a true argument.
    /// </summary>
    private void GAL_MORE_FUNCTIONS_REFRESH_WORKSHEET_OnAction(object sender, IRibbonControl Control, string selectedId, int selectedIndex)
    {
      if (ShowRequestState)
      {
        this.SetTaskPaneState(ADXRegionState.Normal);
      }

      switch (selectedId)
      {
        case "ID_REFRESH_HISTORY_WS":
          RefreshHistoryDataOnActiveSheet();
          break;

        case "ID_REFRESH_INTRADAY_WS":
          HelperFunctions.ExecuteGalsatoIntraday2Function(true);
          HelperFunctions.ExecuteGalsatoIntradayAggregatedFunction(true);
          break;

        case "ID_REFRESH_INDEX_INSTRUMENTS_WS":
          RefreshIndexCompositionOnActiveSheet();
          break;

        case "ID_REFRESH_YIELD_STRUCTURE_WS":
          RefreshYieldStructureOnActiveSheet();
          break;

        case "ID_REFRESH_CHAINS_WS":
          RefreshChains(true);
          break;

        case "ID_REFRESH_CONVENSYS_WS":
          RefreshConvensys(true, false, false);
          break;

        // The order differs from the workbook case because Convensys runs before chains here.
        // Yield structure again depends on the permission flag.
        case "ID_REFRESH_ALL_WS":
          RefreshHistoryDataOnActiveSheet();
          HelperFunctions.ExecuteGalsatoIntraday2Function(true);
          HelperFunctions.ExecuteGalsatoIntradayAggregatedFunction(true);
          RefreshConvensys(true, false, false);
          RefreshChains(true);
          RefreshIndexCompositionOnActiveSheet();
          if (m_isInterestRateStructurePermissioned)
          {
            this.RefreshYieldStructureOnActiveSheet();
          }

          break;

        default:
          break;
      }
    }

    /// <summary>
    /// Plain menu click handlers that forward to the same refresh routines the ribbon uses; the
    /// sender is ignored.
    /// </summary>
    private void M_REFRESH_INDEX_COMPOSITION_Click(object sender)
    {
      this.RefreshIndexComposition();
    }

    private void M_REFRESH_INDEX_COMPOSITION_WORKSHEET_Click(object sender)
    {
      this.RefreshIndexCompositionOnActiveSheet();
    }

    private void M_REFRESH_YIELD_STRUCTURE_Click(object sender)
    {
      this.RefreshYieldStructure();
    }

    private void M_REFRESH_YIELD_STRUCTURE_WORKSHEET_Click(object sender)
    {
      this.RefreshYieldStructureOnActiveSheet();
    }

    /// <summary>
    /// Opens the functions input window and selects the CONVENSYS_INPUT node. Nothing happens when
    /// the active workbook has no worksheets, and the pressed argument is ignored.
    /// </summary>
    private void B_INPUT_CONVENSYS_OnClick(object sender, IRibbonControl control, bool pressed)
    {
      if (HelperFunctions.WorksheetsInActiveWorkbook.Count > 0)
      {
        ShowFunctionsInputWindow();
        this.compositeForm.SelectNode("CONVENSYS_INPUT");
      }
    }

    /// <summary>
    /// Opens the functions input window at the field map, as the Convensys buttons open it at
    /// their nodes.
    /// </summary>
    private void InsertFieldMap()
    {
      if (HelperFunctions.WorksheetsInActiveWorkbook.Count > 0)
      {
        ShowFunctionsInputWindow();
        this.compositeForm.SelectNode("FIELDMAP");
      }
    }

    /// <summary>
    /// Same pattern as the input button, with CONVENSYS_ADD_FIELDS as the selected node.
    /// </summary>
    private void B_ADD_FIELD_OnClick(object sender, IRibbonControl control, bool pressed)
    {
      if (HelperFunctions.WorksheetsInActiveWorkbook.Count > 0)
      {
        ShowFunctionsInputWindow();
        this.compositeForm.SelectNode("CONVENSYS_ADD_FIELDS");
      }
    }

    /// <summary>
    /// Selects CONVENSYS_ADD_INSTRUMENTS under the same worksheet-count guard.
    /// </summary>
    private void B_ADD_INSTRUMENT_OnClick(object sender, IRibbonControl control, bool pressed)
    {
      if (HelperFunctions.WorksheetsInActiveWorkbook.Count > 0)
      {
        ShowFunctionsInputWindow();
        this.compositeForm.SelectNode("CONVENSYS_ADD_INSTRUMENTS");
      }
    }

    /// <summary>
    /// Refreshes the whole workbook for each data kind whose check box is pressed. The order is
    /// history, intraday, yield structure, index composition, chains, then Convensys.
    /// </summary>
    private void btRefreshAll_OnClick(object sender, IRibbonControl control, bool pressed)
    {
      if (ShowRequestState)
      {
        this.SetTaskPaneState(ADXRegionState.Normal);
      }

      if (this.cbHistoricalData.Pressed)
      {
        RefreshHistoryData();
      }

      if (this.cbIntradayData.Pressed)
      {
        HelperFunctions.ExecuteGalsatoIntraday2Function(false);
        HelperFunctions.ExecuteGalsatoIntradayAggregatedFunction(false);
      }

      // Yield structure has no check box and runs on every click, between intraday and index
      // composition.
      RefreshYieldStructure();

      if (this.cbIndexInstruments.Pressed)
      {
        RefreshIndexComposition();
      }

      if (this.cbChains.Pressed)
      {
        RefreshChains(false);
      }

      if (this.cbConvensys.Pressed)
      {
        RefreshConvensys(false, false, false);
      }
    }

    /// <summary>
    /// Active-sheet counterpart of btRefreshAll_OnClick, reading the same check boxes in the same
    /// order.
    /// </summary>
    private void btRefreshWorksheet_OnClick(object sender, IRibbonControl control, bool pressed)
    {
      if (ShowRequestState)
      {
        this.SetTaskPaneState(ADXRegionState.Normal);
      }

      if (this.cbHistoricalData.Pressed)
      {
        RefreshHistoryDataOnActiveSheet();
      }

      if (cbIntradayData.Pressed)
      {
        HelperFunctions.ExecuteGalsatoIntraday2Function(true);
        HelperFunctions.ExecuteGalsatoIntradayAggregatedFunction(true);
      }

      // As in the workbook button, the yield structure refresh runs on every click.
      RefreshYieldStructureOnActiveSheet();

      if (this.cbIndexInstruments.Pressed)
      {
        RefreshIndexCompositionOnActiveSheet();
      }

      if (this.cbChains.Pressed)
      {
        RefreshChains(true);
      }

      if (this.cbConvensys.Pressed)
      {
        RefreshConvensys(true, false, false);
      }
    }

    #endregion

    #region Vba Timer handling

    /// <summary>
    ///     Workbook addin install.
    /// </summary>
    /// <param name="sender">sender.</param>
    /// <param name="hostObj">hostObj.</param>
    private void adxExcelEvents_WorkbookAddinInstall(object sender, object hostObj)
    {
    }

    /// <summary>
    /// This method and the four below have empty bodies, so calls to them change nothing.
    /// </summary>
    public void OnAddTeldetraUpdate(ref Array custom)
    {
    }

    public void OnBeginShutdown(ref Array custom)
    {
    }

    public void OnConnection(object Application, ext_ConnectMode ConnectMode, object AddInInst, ref Array custom)
    {
    }

    public void OnDisconnection(ext_DisconnectMode RemoveMode, ref Array custom)
    {
    }

    public void OnStartupComplete(ref Array custom)
    {
    }

    /// <summary>
    /// Hides the composite form before a workbook closes. The null check covers the case where the
    /// form has not been created.
    /// </summary>
    private void adxExcelEvents_WorkbookBeforeClose(object sender, ADXHostBeforeActionEventArgs e)
    {

      if (this.compositeForm != null)
      {
        this.compositeForm.Visible = false;
      }
    }

    /// <summary>
    /// Creating, saving and printing a workbook hide the form in the same way as closing one.
    /// </summary>
    private void adxExcelEvents_NewWorkbook(object sender, object hostObj)
    {
      if (this.compositeForm != null)
      {
        this.compositeForm.Visible = false;
      }
    }

    private void adxExcelEvents_WorkbookBeforeSave(object sender, ADXHostBeforeSaveEventArgs e)
    {
      if (this.compositeForm != null)
      {
        this.compositeForm.Visible = false;
      }
    }

    private void adxExcelEvents_WorkbookBeforePrint(object sender, ADXHostBeforeActionEventArgs e)
    {
      if (this.compositeForm != null)
      {
        this.compositeForm.Visible = false;
      }
    }

    #endregion


    /// <summary>
    /// Raised by OnBeforeDispose, with this module as sender and EventArgs.Empty.
    /// </summary>
    public event EventHandler BeforeDispose;

    private void OnBeforeDispose()
    {
      // The null check skips raising when there are no subscribers; invoking a null delegate would
      // throw a NullReferenceException.
      if (this.BeforeDispose != null)
      {
        this.BeforeDispose(this, EventArgs.Empty);
      }
    }


    public event EventHandler AfterDispose;

    private void OnAfterDispose()
    {
      if (this.AfterDispose != null)
      {
        this.AfterDispose(this, EventArgs.Empty);
      }
    }



    #region IDataContextOwner Members

    /// <summary>
    /// Das DataContext-Objekt
    /// </summary>
    public DataContext DataContext
    {
      get
      {
        return this.dataContext;
      }
    }
    #endregion



    #region Event Handler

    /// <summary>
    ///     Hinzufuegen des Event-Handlers
    /// </summary>
    public void AppendSheetChange()
    {
      // Each call adds one more subscription, so calling it twice makes adxExcelEvents_SheetChange
      // run twice per change. Calls should therefore pair with RemoveSheetChange.
      this.adxExcelEvents.SheetChange += this.adxExcelEvents_SheetChange;
    }

    /// <summary>
    ///     Entfernen des Event-Handlers
    /// </summary>
    public void RemoveSheetChange()
    {
      this.adxExcelEvents.SheetChange -= this.adxExcelEvents_SheetChange;
    }

    #endregion

    #region Dde2RtdConverter

    /// <summary>
    /// The button does no conversion itself. It queues an entry that names
    /// ConvertAllDde2RtdFormuals as a string, with an empty argument list and the current time, on
    /// the contribution add-in instance's command queue.
    /// </summary>
    private void B_ConvertDde2Rtd_OnClick(object sender, IRibbonControl control, bool pressed)
    {
      CommandQueueEntry entry = new CommandQueueEntry(this, "ConvertAllDde2RtdFormuals", new List<object>(), DateTime.Now);
      ExcelContributionAddin.ContributionAddinInstance.EnqueueCommand(entry);
    }

    /// <summary>
    /// Asks for confirmation, then, if connected, walks every cell of each worksheet's used range
    /// in the active workbook. Each formula the converter accepts is replaced with its RTD form.
    /// Convert2RTD returns true, and the new text through newFormula, only for formulas it
    /// converts; other cells stay untouched.
    /// </summary>
    private void ConvertAllDde2RtdFormuals()
    {
      if (MessageBox.Show(MarketManager.Ui.Addin.Resources.Addin.CONVERTER_RTD_DDE_INFO_MB, MarketManager.Ui.Addin.Resources.Addin.CONVERTER_RTD_DDE_INFO_MB_TITLE, MessageBoxButtons.OKCancel) == DialogResult.Cancel)
      {
        return;
      }

      if (this.IsConnected())
      {
        string currentFormula = "";
        string newFormula = "";

        int convertedFormulas = 0;

        Helpers.Dde2RtdConverter.Dde2RtdConverter converter = new Helpers.Dde2RtdConverter.Dde2RtdConverter();

        if (HelperFunctions.WorksheetsInActiveWorkbook.Count > 0)
        {
          foreach (Worksheet sheet in HelperFunctions.WorksheetsInActiveWorkbook)
          {
            // UsedRange is read through GetProperty1033 and cast with as, so a sheet whose result
            // is not a Range is skipped instead of throwing.
            Range usedRange = GetProperty1033(sheet, "UsedRange", new object[0]) as Range;

            if (usedRange != null)
            {
              foreach (Range cellRange in usedRange.Cells)
              {
                currentFormula = cellRange.Formula;

                newFormula = "";

                if (converter.Convert2RTD(currentFormula, out newFormula))
                {
                  // The counter rises before the write, so a formula whose write then fails still
                  // counts toward the total shown at the end.
                  convertedFormulas++;

                  // A failed write is reported to the status messages and the log, and the loop
                  // carries on with the next cell.
                  try
                  {
                    cellRange.Formula = newFormula;
                  }
                  catch (Exception ex)
                  {
                    this.AddMessage(new StatusMessage(global::Galsato.DataAnalyticsXL.UI.Controls.MessageType.Error, ex.ToString()));
                    AppUtils.Logger.Error(ex);
                  }
                }
              }
            }
          }

          // The same translated completion text is shown in a box and added to the status
          // messages, with the count filled in; for example, 12 accepted formulas give 12. It
          // appears only when the add-in is connected and the workbook has worksheets.
          MessageBox.Show(string.Format(this.TranslateWithCurrentCulture("DDE2RTDCONVERTER_COMPLETED"), convertedFormulas));
          this.AddMessage(new StatusMessage(global::Galsato.DataAnalyticsXL.UI.Controls.MessageType.Normal, string.Format(this.TranslateWithCurrentCulture("DDE2RTDCONVERTER_COMPLETED"), convertedFormulas)));
        }
      }
    }

    #endregion


    #region Contribution

    /// <summary>
    /// Builds the contribution objects only when IsContributionEnabled is set. Otherwise the
    /// contribution ribbon group is hidden and nothing is created.
    /// </summary>
    private void CreateAndStartContributionStore()
    {
      if (this.IsContributionEnabled)
      {
        Logger.Instance.Info("Contribution ist aktiviert, erzeuge Contribution GUI.", "D:\\dev\\bitbucket\\mdd-dataanalyticsxl\\Galsato.DataAnalytics.XL\\AddinModuleContribution.cs");
        RG_CONTRIBUTION.Visible = true;

        Logger.Instance.Info("Erzeuge ContributionStore.", "D:\\dev\\bitbucket\\mdd-dataanalyticsxl\\Galsato.DataAnalytics.XL\\AddinModuleContribution.cs");
        // The store works on m_dataCore and the user's application data path. Its data mode and
        // delete mode are set before Start.
        m_contributionStore = new ContributionStore(m_dataCore, HelperFunctions.UserAppDataPath);
        m_contributionStore.ContributionDataMode = ContributionDataMode.RealtimeAndFeedback;
        m_contributionStore.ContributionDataDeleteMode = ContributionDataDeleteMode.FeedbackOnly;
        // The three handlers are attached before Start, so events the store raises while starting
        // already reach the ribbon.
        m_contributionStore.ContributionStoreMessageEvent += m_contributionStore_ContributionStoreMessageEvent;
        m_contributionStore.CoreContributionStateChangedEvent += m_contributionStore_CoreContributionStateChangedEvent;
        m_contributionStore.CoreContributionThrottleEvent += m_contributionStore_CoreContributionThrottleEvent;
        m_contributionStore.Start();

        Logger.Instance.Info("Erzeuge GalsatoPutPageProcessor.", "D:\\dev\\bitbucket\\mdd-dataanalyticsxl\\Galsato.DataAnalytics.XL\\AddinModuleContribution.cs");
        // The page processor is created right after the store starts, then ProcessWorksheetChange
        // runs once.
        m_pageProcessor = new Contribution.GalsatoPutPageProcessorExcel(m_contributionStore);
        m_pageProcessor.ProcessWorksheetChange();

        // Removing each handler before adding it keeps a single subscription if this method runs
        // more than once.
        B_CONTRIBUTION_START.OnClick -= B_CONTRIBUTION_START_OnClick;
        B_CONTRIBUTION_START.OnClick += B_CONTRIBUTION_START_OnClick;

        B_CONTRIBUTION_STOP.OnClick -= B_CONTRIBUTION_STOP_OnClick;
        B_CONTRIBUTION_STOP.OnClick += B_CONTRIBUTION_STOP_OnClick;

        B_CONTRIBUTION_MONITOR.OnClick += B_CONTRIBUTION_MONITOR_OnClick;
      }
      else
      {
        Logger.Instance.Info("Contribution ist deaktiviert, Contribution GUI wird nicht aktiviert.", "D:\\dev\\bitbucket\\mdd-dataanalyticsxl\\Galsato.DataAnalytics.XL\\AddinModuleContribution.cs");
        RG_CONTRIBUTION.Visible = false;
      }
    }

    #region Contribution Monitor

    private void B_CONTRIBUTION_MONITOR_2003_Click(object sender)
    {
      ShowContributionMonitor();
    }

    private void B_CONTRIBUTION_MONITOR_OnClick(object sender, IRibbonControl control, bool pressed)
    {
      ShowContributionMonitor();
    }

    /// <summary>
    /// Reuses the monitor form while it is alive. A new form, wired to the current store, is
    /// created when none exists or the previous one was disposed, as happens when a form shown with
    /// Show is closed.
    /// </summary>
    private void ShowContributionMonitor()
    {
      if (m_contributionForm == null || (m_contributionForm != null && m_contributionForm.IsDisposed))
      {
        m_contributionForm = new ContributionForm();
        m_contributionForm.Store = m_contributionStore;
      }

      // A hidden form is shown and a minimized one is restored to Normal. In every case the form
      // is then brought to the front.
      if (!m_contributionForm.Visible)
      {
        m_contributionForm.Show();
      }
      else if (m_contributionForm.Visible && m_contributionForm.WindowState == FormWindowState.Minimized)
      {
        m_contributionForm.WindowState = FormWindowState.Normal;
      }
      else
      {
        m_contributionForm.Show();
      }

      m_contributionForm.BringToFront();
    }

    private void m_contributionStore_ContributionStoreMessageEvent(object sender, ContributionStoreMessageEventArgs e)
    {
      // During shutdown, no message boxes are shown.
      if (m_isInShutdown) { return; }

      // Only Error and Warning messages reach the user, each as a modal box with its matching
      // icon. Other message types are dropped.
      if (e.MessageType == ContributionStoreMessageType.Error || e.MessageType == ContributionStoreMessageType.Warning)
      {
        if (e.MessageType == ContributionStoreMessageType.Error)
        {
          MessageBox.Show(e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        else if (e.MessageType == ContributionStoreMessageType.Warning)
        {
          MessageBox.Show(e.Message, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
      }
    }

    /// <summary>
    /// Updates the ribbon to match the store state. Start is offered only in Unavailable, UserStop
    /// and StoppedDueProcessingError. Stop is offered only in Available. A Published event leaves both buttons as they are
    /// and only changes the state image.
    /// </summary>
    private void m_contributionStore_CoreContributionStateChangedEvent(object sender, MarketManager.Data.Contribution.Core.CoreContributionStateChangedEventArgs e)
    {
      // Once shutdown has begun, the ribbon is left as it is.
      if (m_isInShutdown) { return; }

      // Connected, Initialising and NotStarted each disable both buttons.
      if (e.Type == MarketManager.Data.Contribution.Core.StateType.Connected)
      {
        B_CONTRIBUTION_START.Enabled = false;
        B_CONTRIBUTION_STOP.Enabled = false;
      }
      else if (e.Type == MarketManager.Data.Contribution.Core.StateType.Initialising)
      {
        B_CONTRIBUTION_START.Enabled = false;
        B_CONTRIBUTION_STOP.Enabled = false;
      }
      else if (e.Type == MarketManager.Data.Contribution.Core.StateType.Available)
      {
        B_CONTRIBUTION_START.Enabled = false;
        B_CONTRIBUTION_STOP.Enabled = true;
      }
      else if (e.Type == MarketManager.Data.Contribution.Core.StateType.NotStarted)
      {
        B_CONTRIBUTION_START.Enabled = false;
        B_CONTRIBUTION_STOP.Enabled = false;
      }
      else if (e.Type == MarketManager.Data.Contribution.Core.StateType.Unavailable)
      {
        B_CONTRIBUTION_START.Enabled = true;
        B_CONTRIBUTION_STOP.Enabled = false;
      }
      else if (e.Type == MarketManager.Data.Contribution.Core.StateType.UserStop)
      {
        B_CONTRIBUTION_START.Enabled = true;
        B_CONTRIBUTION_STOP.Enabled = false;
      }
      else if (e.Type == MarketManager.Data.Contribution.Core.StateType.StoppedDueProcessingError)
      {
        B_CONTRIBUTION_START.Enabled = true;
        B_CONTRIBUTION_STOP.Enabled = false;
      }

      // State image 0 is used for Available, 1 for Published and 2 for every other state.
      if (e.Type == MarketManager.Data.Contribution.Core.StateType.Available)
      {
        B_CONTRIBUTION_STATE.Image = 0;
      }
      else if (e.Type == MarketManager.Data.Contribution.Core.StateType.Published)
      {
        B_CONTRIBUTION_STATE.Image = 1;
      }
      else
      {
        B_CONTRIBUTION_STATE.Image = 2;
      }

      // While the store can contribute, each state event makes sure a page processor exists and
      // raises PageProcessorAvailable again. Subscribers may therefore be called several times.
      if (m_contributionStore.CanContribute)
      {
        if (m_pageProcessor == null)
        {
          m_pageProcessor = new Contribution.GalsatoPutPageProcessorExcel(m_contributionStore);
        }

        if (this.PageProcessorAvailable != null)
        {
          this.PageProcessorAvailable(this, new PageProcessorAvailableEventArgs());
        }
      }
    }

    /// <summary>
    /// Turns the store's credit counts into two ribbon load images. Realtime load measures how far
    /// CurrentCredits has fallen below InitialCredits, and queue load measures how far it has gone
    /// below zero toward MinCredits.
    /// </summary>
    private void m_contributionStore_CoreContributionThrottleEvent(object sender, MarketManager.Data.Contribution.Core.CoreContributionThrottleEventArgs e)
    {
      if (m_isInShutdown) { return; }

      int a1LoadPercentImage = 0;
      int queueLoadPercentImage = 0;

      // When InitialCredits is zero or less, no percentage is computed and both images fall back
      // to 0, so the division never runs with a zero divisor.
      if (e.InitialCredits > 0)
      {
        // Example: Initial 200 and Current 150 give 150/200*100 = 75, so the load is 25. Current
        // 199 gives 99.5, cast down to 99, so the load is 1. A negative Current pushes the load
        // above 100.
        int throttleInPercent = 100 - (int)((double)e.CurrentCredits / (double)e.InitialCredits * 100.0);
        int queueThrottleInPercent = 0;
        if (e.CurrentCredits < 0)
        {
          // Only negative credits produce a queue load; for example, Current -20 with MinCredits
          // -100 gives -20/-100*100 = 20.
          queueThrottleInPercent = (int)((double)e.CurrentCredits / (double)e.MinCredits * 100.0);
        }

        string creditsInfo = "Current: " + e.CurrentCredits + " Initial: " + e.InitialCredits + " Min: " + e.MinCredits;
        // The super tip shows the raw credit numbers, for example "Current: 150 Initial: 200 Min:
        // -100".
        B_CONTRIBUTION_REALTIME_LOAD.SuperTip = creditsInfo;

        a1LoadPercentImage = GetLoadPercentImage(a1LoadPercentImage, throttleInPercent);

        if (e.CurrentCredits < 0)
        {
          queueLoadPercentImage = GetLoadPercentImage(queueLoadPercentImage, queueThrottleInPercent);
        }
      }
      else
      {
        a1LoadPercentImage = 0;
        queueLoadPercentImage = 0;
      }

      // Each new image index is compared with the last one set, so the button is reassigned and
      // invalidated only when its image actually changes.
      if (a1LoadPercentImage != m_contributionRealtimeLoadOldImageIndex)
      {
        B_CONTRIBUTION_REALTIME_LOAD.Image = a1LoadPercentImage;
        m_contributionRealtimeLoadOldImageIndex = a1LoadPercentImage;
        B_CONTRIBUTION_REALTIME_LOAD.Invalidate();
      }

      if (queueLoadPercentImage != m_contributionQueueLoadOldImageIndex)
      {
        B_CONTRIBUTION_QUEUE_LOAD.Image = queueLoadPercentImage;
        m_contributionQueueLoadOldImageIndex = queueLoadPercentImage;
        B_CONTRIBUTION_QUEUE_LOAD.Invalidate();
      }
    }

    /// <summary>
    /// Maps a percentage onto 21 images in 5-point steps, with inclusive upper bounds. For example,
    /// 0 gives 0, 1 to 5 give 1, 25 gives 5, 26 gives 6, and anything above 95 gives 20. A negative
    /// percentage matches no branch and returns newImageIndex unchanged, which both callers pass as
    /// 0.
    /// </summary>
    private static int GetLoadPercentImage(int newImageIndex, int throttleInPercent)
    {
      if (throttleInPercent == 0)
      {
        newImageIndex = 0;
      }
      if (throttleInPercent > 0 && throttleInPercent <= 5)
      {
        newImageIndex = 1;
      }
      else if (throttleInPercent > 5 && throttleInPercent <= 10)
      {
        newImageIndex = 2;
      }
      else if (throttleInPercent > 10 && throttleInPercent <= 15)
      {
        newImageIndex = 3;
      }
      else if (throttleInPercent > 15 && throttleInPercent <= 20)
      {
        newImageIndex = 4;
      }
      else if (throttleInPercent > 20 && throttleInPercent <= 25)
      {
        newImageIndex = 5;
      }
      else if (throttleInPercent > 25 && throttleInPercent <= 30)
      {
        newImageIndex = 6;
      }
      else if (throttleInPercent > 30 && throttleInPercent <= 35)
      {
        newImageIndex = 7;
      }
      else if (throttleInPercent > 35 && throttleInPercent <= 40)
      {
        newImageIndex = 8;
      }
      else if (throttleInPercent > 40 && throttleInPercent <= 45)
      {
        newImageIndex = 9;
      }
      else if (throttleInPercent > 45 && throttleInPercent <= 50)
      {
        newImageIndex = 10;
      }
      else if (throttleInPercent > 50 && throttleInPercent <= 55)
      {
        newImageIndex = 11;
      }
      else if (throttleInPercent > 55 && throttleInPercent <= 60)
      {
        newImageIndex = 12;
      }
      else if (throttleInPercent > 60 && throttleInPercent <= 65)
      {
        newImageIndex = 13;
      }
      else if (throttleInPercent > 65 && throttleInPercent <= 70)
      {
        newImageIndex = 14; ;
      }
      else if (throttleInPercent > 70 && throttleInPercent <= 75)
      {
        newImageIndex = 15;
      }
      else if (throttleInPercent > 75 && throttleInPercent <= 80)
      {
        newImageIndex = 16;
      }
      else if (throttleInPercent > 80 && throttleInPercent <= 85)
      {
        newImageIndex = 17;
      }
      else if (throttleInPercent > 85 && throttleInPercent <= 90)
      {
        newImageIndex = 18;
      }
      else if (throttleInPercent > 90 && throttleInPercent <= 95)
      {
        newImageIndex = 19;
      }
      else if (throttleInPercent > 95)
      {
        newImageIndex = 20;
      }
      return newImageIndex;
    }

    /// <summary>
    /// Raised from the state handler whenever the store reports CanContribute.
    /// </summary>
    public event EventHandler<PageProcessorAvailableEventArgs> PageProcessorAvailable;

    /// <summary>
    /// Null until contribution is enabled and the store has been created, or until a state event
    /// finds the store able to contribute.
    /// </summary>
    public Contribution.GalsatoPutPageProcessorExcel PageProcessor
    {
      get
      {
        return m_pageProcessor;
      }
    }



    #region class galsatoPutRecordRegisterInfo

    /// <summary>
    /// Holds one put-record registration, and Key joins its four fields with hyphens.
    /// </summary>
    private class galsatoPutRecordRegisterInfo
    {
      public string Instrument;
      public string Exchange;
      public int SecType;
      public string Destination;

      public string Key
      {
        get
        {
          return BuildKey(this.Instrument, this.Exchange, this.SecType, this.Destination);
        }
      }

      /// <summary>
      /// Example: instrument ABC, exchange X1, secType 3 and destination D1 give ABC-X1-3-D1. Null
      /// strings are joined as empty text.
      /// </summary>
      public static string BuildKey(string instrument, string exchange, int secType, string destination)
      {
        return instrument + "-" + exchange + "-" + secType + "-" + destination;
      }
    }
    #endregion



    /// <summary>
    /// Records a registration twice: by the cell's A1 reference in m_galsatoPutRecordFunctions and
    /// by the composite key in m_galsatoPutRecordFunctionsInfo. Each dictionary gets its own
    /// object. An existing entry is updated in place instead of added, so Add never meets a
    /// duplicate key.
    /// </summary>
    public void RegisterGalsatoPutRecordFunction(string a1Reference, string Instrument, string Exchange, int SecType, string Destination)
    {
      galsatoPutRecordRegisterInfo registerInfo = null;
      if (m_galsatoPutRecordFunctions.TryGetValue(a1Reference, out registerInfo))
      {
        registerInfo.Instrument = Instrument;
        registerInfo.Exchange = Exchange;
        registerInfo.SecType = SecType;
        registerInfo.Destination = Destination;
      }
      else
      {
        registerInfo = new galsatoPutRecordRegisterInfo();
        registerInfo.Instrument = Instrument;
        registerInfo.Exchange = Exchange;
        registerInfo.SecType = SecType;
        registerInfo.Destination = Destination;
        m_galsatoPutRecordFunctions.Add(a1Reference, registerInfo);
      }

      // The key lookup reuses registerInfo, so from here on that variable refers to the
      // key-indexed entry, not the cell entry.
      string key = galsatoPutRecordRegisterInfo.BuildKey(Instrument, Exchange, SecType, Destination);
      if (m_galsatoPutRecordFunctionsInfo.TryGetValue(key, out registerInfo))
      {
        registerInfo.Instrument = Instrument;
        registerInfo.Exchange = Exchange;
        registerInfo.SecType = SecType;
        registerInfo.Destination = Destination;
      }
      else
      {
        registerInfo = new galsatoPutRecordRegisterInfo();
        registerInfo.Instrument = Instrument;
        registerInfo.Exchange = Exchange;
        registerInfo.SecType = SecType;
        registerInfo.Destination = Destination;
        m_galsatoPutRecordFunctionsInfo.Add(registerInfo.Key, registerInfo);
      }
    }


    /// <summary>
    /// Processes changed pages only when a page processor exists and the store can contribute;
    /// otherwise the call does nothing.
    /// </summary>
    private void CheckChangedPages()
    {
      if (m_pageProcessor != null && m_contributionStore.CanContribute)
      {
        m_pageProcessor.ProcessChangedPages();
      }
    }

    #endregion

    #endregion
  }
}
