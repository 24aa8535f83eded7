/*
 * Exposes market-data requests to VBA through COM, in a synchronous and an asynchronous form. The
 * Request methods build a parameter set, block on a WebRequestHelper sync call and return the data
 * object directly; on an exception or when no add-in is available they return a freshly created
 * object instead. The Get methods create a new WebRequestHelper for each call, subscribe completed
 * and failed handlers, and start the request without waiting. Each completed handler does not
 * convert data itself: it enqueues a CommandQueueEntry naming the matching Process method on
 * ExcelContributionAddin.ContributionAddinInstance. When that queue is processed, the Process
 * method copies the results into flat arrays and raises the COM event for VBA.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using MarketManager.Data.Contribution;
using System.Windows.Forms;
using System.IO.Pipes;
using System.Xml.Serialization;
using Galsato.DataAnalyticsXL.Data.Web;
using Galsato.DataAnalyticsXL.UI;
using Galsato.DataAnalyticsXL.Data.Web.Events;
using MarketManager.Ui.Addin.VBA.Data;
using Application = Microsoft.Office.Interop.Excel.Application;
using Range = Microsoft.Office.Interop.Excel.Range;
using MarketManager.Ui.Addin.Helpers;
using Galsato.DataAnalyticsXL.Logging;
using Galsato.DataAnalyticsXL.Data.Web.Helper;
using Galsato.DataAnalyticsXL.Data.Web.Data;


namespace MarketManager.Ui.Addin.VBA
{
  /// <summary>
  /// ClassInterfaceType.None exposes only the IAddInUtilities members to COM, and
  /// ComSourceInterfaces makes the events below visible to VBA as connection points through
  /// IAddInEvents. Deriving from StandardOleMarshalObject sends calls from other apartments through
  /// the standard OLE proxy instead of calling in directly.
  /// </summary>
  [ComVisible(true)]
  [ClassInterface(ClassInterfaceType.None)]
  [Guid("EFDE0EBD-9347-4d24-B86D-609E5F13F537")]
  [ComSourceInterfaces(typeof(IAddInEvents))]
  public class VBAConnection : StandardOleMarshalObject, IAddInUtilities
  {
    /// <summary>
    /// The four events are raised only from the matching Process method, and only when at least one
    /// handler is attached. Each hands VBA a single data object with parallel arrays.
    /// </summary>
    public event HistoryDataCompletedEventHandler HistoryDataCompleted;
    public event IntradayDataCompletedEventHandler IntradayDataCompleted;
    public event IndexCompositionCompletedEventHandler IndexCompositionCompleted;
    public event YieldStructureCompletedEventHandler YieldStructureCompleted;
    public delegate void CallbackMsg(IntPtr bstrMsg);
    /// <summary>
    /// Put before the text of every status message this class posts. Call sites that add their own
    /// leading space produce two spaces.
    /// </summary>
    private static string messagePrefix = "VBA:API ";

    /// <summary>
    /// Liefert eine ArbitrageData-Instanz die zuvor aus der WebAPI geholt und geparsed wird. Kann nur im synchronen Modus genutzt werden, da ansonsten (asynchron) ein Event gefiret wird, aus dem das Ergebnis dann abfragbar ist. Erlaubt keinen UI-Zugriff. Sollte mit der createInDataArrayRange-Methode der ArbitrageData genutzt werden um die erhaltenen Daten direkt in ein angegebenes Range zu schreiben.
    /// </summary>
    public global::Galsato.DataAnalyticsXL.Data.Web.Data.ArbitrageData RequestArbitrage(string instrument, string currency, string symbolStrategy, bool withEmptyCurrency = false)
    {
      // All three synchronous Request methods log their entry, then either return fetched data or
      // return a new empty data object. VBA therefore receives an object rather than null in the
      // handled cases.
      Logger.Instance.Info("Exceute VBA::RequestArbitrage");
      global::Galsato.DataAnalyticsXL.Data.Web.Data.ArbitrageData result = null;

            // A null or empty instrument falls into the else branch, because string.IsNullOrEmpty
            // covers both.
            if (global::Galsato.DataAnalyticsXL.UI.ExcelAddin.Instance != null && !string.IsNullOrEmpty(instrument))
      {
        // The helper is created before the try. An exception while creating it reaches the COM
        // caller instead of being turned into an empty result.
        WebRequestHelper webRequestHelper = new WebRequestHelper(ExcelContributionAddin.ContributionAddinInstance.DataCore.WebRequestServer);
        try
        {
          ExcelAddin.Instance.AddMessage(new global::Galsato.DataAnalyticsXL.UI.Data.StatusMessage(global::Galsato.DataAnalyticsXL.UI.Controls.MessageType.Normal, messagePrefix + "Arbitrageliste angefragt für " + instrument));
          Logger.Instance.Info("VBAConnection.RequestArbitrage: Arbitrage synchron angefragt für " + instrument);

          // Waits for the web response and returns the parsed data. The status message above is
          // posted before the call, so the user sees it even if the request then fails.
          result = webRequestHelper.RequestArbitrageSync(instrument, currency, symbolStrategy, withEmptyCurrency);
          Logger.Instance.Info("VBAConnection.RequestArbitrage: Arbitrage synchron erhalten für " + instrument);
        }
        catch (Exception ex)
        {
          // Fehlgeschlagen
          result = new global::Galsato.DataAnalyticsXL.Data.Web.Data.ArbitrageData(); 
          // HasData false lets VBA tell a failed fetch apart from a real list without checking for
          // null. Only the stack trace, not the exception message, goes to the log.
          result.HasData = false;
          ExcelAddin.Instance.AddMessage(new global::Galsato.DataAnalyticsXL.UI.Data.StatusMessage(global::Galsato.DataAnalyticsXL.UI.Controls.MessageType.Error, messagePrefix + "Fehler beim Abruf der Arbitrageliste für " + instrument));
          Logger.Instance.Error("VBAConnection.RequestArbitrage: Fehler beim synchronen Abruf der Arbitrageliste für " + instrument + ": " + ex.StackTrace); 
        }
      }
      else
      {
        // Anfrage nicht moeglich
        result = new global::Galsato.DataAnalyticsXL.Data.Web.Data.ArbitrageData();
        // Same empty result as the failure path, without a status message.
        result.HasData = false;
        Logger.Instance.Error("VBAConnection.RequestArbitrage: synchroner Arbitrage-Abruf nicht ausgeführt für " + instrument + ", keine Verbindung hergestellt.");
      } 
      
      // result is never null here, because every branch assigns an instance.
      return result;
    }

    /// <summary>
    /// Liefert eine HistoricData-Instanz die zuvor aus der WebAPI geholt und geparsed wird. Kann nur im synchronen Modus genutzt werden, da ansonsten (asynchron) ein Event gefiret wird, aus dem das Ergebnis dann abfragbar ist. Erlaubt keinen UI-Zugriff. Sollte mit der createInDataArrayRange-Methode der HistoricData genutzt werden um die erhaltenen Daten direkt in ein angegebenes Range zu schreiben.
    /// </summary>
    public global::Galsato.DataAnalyticsXL.Data.Web.Data.HistoricData RequestHistory(string instrument, DateTime dateFrom, DateTime dateTo, string fields)
    {
      Logger.Instance.Info("Exceute VBA::RequestHistory");

      global::Galsato.DataAnalyticsXL.Data.Web.Data.HistoricData result = null;
            // Unlike RequestArbitrage, this also requires DataCore, and it does not test the
            // instrument for empty.
            if (global::Galsato.DataAnalyticsXL.UI.ExcelAddin.Instance != null && global::Galsato.DataAnalyticsXL.UI.ExcelAddin.Instance.DataCore != null)
      {
        WebRequestHelper webRequestHelper = new WebRequestHelper(global::Galsato.DataAnalyticsXL.UI.ExcelAddin.Instance.DataCore.WebRequestServer);
        try
        {
          // AppId, AuthType and User are copied from the add-in, so this request carries the same
          // identity as the add-in's own requests.
          global::Galsato.DataAnalyticsXL.Data.Web.Parameters.HistoryParameterSet parameterSet = new global::Galsato.DataAnalyticsXL.Data.Web.Parameters.HistoryParameterSet();
          parameterSet.AppId = ExcelAddin.Instance.AppId;
          parameterSet.AuthType = ExcelAddin.Instance.DmXmlAuthType;
          parameterSet.User = ExcelAddin.Instance.User;
          parameterSet.DateFrom = dateFrom;
          parameterSet.DateFrom = dateFrom;
          parameterSet.DateTo = dateTo;
          // No gap filling, and ascending order, so the first row is the oldest day.
          parameterSet.FillData = false;
          parameterSet.Instrument = instrument;
          parameterSet.SortDescending = false;
          // (1, 0, 0, 0) selects daily rows, following the dayAggregation meaning documented on
          // GetHistoryData.
          parameterSet.DetermineTimeUnit(1, 0, 0, 0);
          // Every request in this class sets DIRECT_TO_WORKSHEET to false, in both the sync and
          // the async paths.
          parameterSet.SetAdditionalParameter("DIRECT_TO_WORKSHEET", false);
          
          if (!fields.Contains("R") || !fields.Contains("I") || !fields.Contains("D"))
          {
            parameterSet.OutputFormatFonds = "";
            parameterSet.OutputFormatNonFonds = "OHLCV";
          }
          else
          {
            parameterSet.OutputFormatFonds = "RID";
            parameterSet.OutputFormatNonFonds = "";
          }
    
          Logger.Instance.Info("VBAConnection.RequestHistory: Historie synchron angefragt für " + instrument);

          // Returns the HistoricData parsed from the response once the call completes.
          result = webRequestHelper.RequestHistorySync(parameterSet);
          Logger.Instance.Info("VBAConnection.RequestHistory: Historie synchron erhalten für " + instrument);

        }
        catch (Exception ex)
        {
          // Unlike the arbitrage path, HasData is not set here. The caller gets a
          // default-constructed HistoricData.
          result = new global::Galsato.DataAnalyticsXL.Data.Web.Data.HistoricData();
          Logger.Instance.Error("VBAConnection.RequestHistory: Fehler beim synchronen  Abruf der Historie für " + instrument + ": " + ex.StackTrace);
        }
      }
      else
      {
         result = new global::Galsato.DataAnalyticsXL.Data.Web.Data.HistoricData();
        Logger.Instance.Error("VBAConnection.RequestHistory: synchroner Historie-Abruf nicht ausgeführt für " + instrument + ", keine Verbindung hergestellt.");
      }

      return result;
    }

    /// <summary>
    /// Liefert das Ergebnis eine synchronen Full-Intraday-Anfrage
    /// </summary>
    /// <returns>Intraday-Daten</returns>
    public global::Galsato.DataAnalyticsXL.Data.Web.Data.IntradayAggregatedData RequestIntradayAggregated(string instrument, DateTime dateFrom, DateTime dateTo, string fields = "")
    {
      Logger.Instance.Info("Exceute VBA::RequestIntradayAggregated");

      // This initial instance is replaced on every path below. It only guarantees that result is
      // never null.
      global::Galsato.DataAnalyticsXL.Data.Web.Data.IntradayAggregatedData result = new global::Galsato.DataAnalyticsXL.Data.Web.Data.IntradayAggregatedData();
      if (global::Galsato.DataAnalyticsXL.UI.ExcelAddin.Instance != null && global::Galsato.DataAnalyticsXL.UI.ExcelAddin.Instance.DataCore != null)
      {
        WebRequestHelper webRequestHelper = new WebRequestHelper(global::Galsato.DataAnalyticsXL.UI.ExcelAddin.Instance.DataCore.WebRequestServer);
        try
        { 
          global::Galsato.DataAnalyticsXL.Data.Web.Parameters.IntradayParameterAggregatedSet parameterSet = new global::Galsato.DataAnalyticsXL.Data.Web.Parameters.IntradayParameterAggregatedSet();
          parameterSet.AppId = ExcelAddin.Instance.AppId;
          parameterSet.AuthType = ExcelAddin.Instance.DmXmlAuthType;
          parameterSet.User = ExcelAddin.Instance.User;
          parameterSet.Instrument = instrument;
          parameterSet.DateTimeFrom = dateFrom;
          parameterSet.DateTimeTo = dateTo;
          parameterSet.SetAdditionalParameter("DIRECT_TO_WORKSHEET", false);
          // The output formats are taken from the defaults declared on IntradayParameterSet, even
          // though this parameter set is the aggregated type.
          parameterSet.OutputFormatAsk =global::Galsato.DataAnalyticsXL.Data.Web.Parameters.IntradayParameterSet.DefaultOutputFormatAsk;
          parameterSet.OutputFormatBid = global::Galsato.DataAnalyticsXL.Data.Web.Parameters.IntradayParameterSet.DefaultOutputFormatBid;
          parameterSet.OutputFormatTrade = global::Galsato.DataAnalyticsXL.Data.Web.Parameters.IntradayParameterSet.DefaultOutputFormatTrade;

          // Builds a semicolon-separated list in the fixed order trade, bid, ask, whatever order
          // the letters have in fields. Example: "AT" gives "OT;OA", "BA" gives "OB;OA", and the
          // default "" gives an empty string. The Length check adds a separator only after an
          // earlier entry exists. Letters are matched case-sensitively; a null fields throws and
          // is caught below.
          string reqFields = "";
          if (fields.Contains("T"))
          {
            reqFields = reqFields + "OT";
          }
          if (fields.Contains("B"))
          {
            reqFields = reqFields + (reqFields.Length > 0 ? ";OB" : "OB");
          }
          if (fields.Contains("A"))
          {
            reqFields = reqFields + (reqFields.Length > 0 ? ";OA" : "OA");
          }
          parameterSet.RequestedFields = reqFields;

          Logger.Instance.Info("VBAConnection.RequestIntradayAggregated: aggregierten Intradaydaten synchron angefragt für " + instrument);

          // Returns the aggregated intraday data produced by the helper for this parameter set.
          result = webRequestHelper.RequestIntradaySync(parameterSet);
          Logger.Instance.Info("VBAConnection.RequestIntradayAggregated: aggregierten Intradaydaten synchron erhalten für " + instrument);

        }
        catch (Exception ex)
        {
          // Any exception, including one from building the parameter set, ends in a
          // default-constructed IntradayAggregatedData.
          result = new global::Galsato.DataAnalyticsXL.Data.Web.Data.IntradayAggregatedData();
          Logger.Instance.Error("VBAConnection.RequestIntradayAggregated: Fehler beim synchronen Abruf der aggregierten Intradaydaten für " + instrument + ": " + ex.StackTrace);
        }
      }
      else
      {
        result = new global::Galsato.DataAnalyticsXL.Data.Web.Data.IntradayAggregatedData();
        Logger.Instance.Error("VBAConnection.RequestIntradayAggregated: synchroner aggregierte-Intradaydaten-Abruf nicht ausgeführt für " + instrument + ", keine Verbindung hergestellt.");
      }

      return result;
    }

    /// <summary>
    /// Stellt eine asynchrone Historien-Anfrage bei der DM. Die 'HistoryDataCompleted' wird gefeuert sobald die Daten vorliegen.
    /// </summary>
    /// <param name="instrument">Galsato-Symbol der Anlageklasse.</param>
    /// <param name="dateFrom">Erster Tag (DateTime) der angefragt wird.</param>
    /// <param name="dateTo">Letzter Tag (DateTime) der anvefragt wird.</param>
    /// <param name="dayAggregation">Tages-Agregationslevel (bei value = 1 werden KurseTageweise zurückgegeben, bei value = 2 wird jeweils alle zwei Tage (jeder zweite Tag) zurückgegeben).</param>
    /// <param name="weekAggreagtion">Wochen-Agregationslevel.</param>
    /// <param name="monthAggregation">Monate-Agregationslevel.</param>
    /// <param name="yearAggregation">Jahre-Agregationslevel.</param>
    /// <param name="fillEmptyData">Sollen leere Tage aufgefüllt werden (Kurse des Vortags sind dann für alle Werte des neuen Assets gültig).</param>
    /// <param name="sortDescending">Sortierung in absteigender Reinhenfolge, also letzter Tag in erster Zeile (ansonsten wird der erste Tag auch in der ersten Zeile zurückgegeben).</param>
    /// <param name="withDividens">Im Ergebnistabelle die Dividenden mit erhalten</param>
    /// <param name="withCorporateActions">Im Ergebnistabelle die Corporate Actions mit erhalten</param>
    /// <param name="advancedOptions">Erweiterte Optionen der Anfrage.</param>
    public void GetHistoryData(string instrument, DateTime dateFrom, DateTime dateTo, int dayAggregation, int weekAggreagtion, int monthAggregation, int yearAggregation, bool fillEmptyData, bool sortDescending, bool withDividens, bool withCorporateActions,  string advancedOptions)
    {
      // There is no else branch. Without the add-in or DataCore the call silently does nothing,
      // and HistoryDataCompleted never fires for it.
      if (global::Galsato.DataAnalyticsXL.UI.ExcelAddin.Instance != null && global::Galsato.DataAnalyticsXL.UI.ExcelAddin.Instance.DataCore != null)
      {
        Logger.Instance.Info("Exceute VBA::GetHistoryData");

        // Unlike RequestHistory, every option is taken from the caller: aggregation levels, gap
        // filling, sort order, dividends, corporate actions and advanced options.
        global::Galsato.DataAnalyticsXL.Data.Web.Parameters.HistoryParameterSet parameterSet = new global::Galsato.DataAnalyticsXL.Data.Web.Parameters.HistoryParameterSet();
        parameterSet.DateFrom = dateFrom;
        parameterSet.DateTo = dateTo;
        parameterSet.FillData = fillEmptyData;
        parameterSet.Instrument = instrument;
        parameterSet.SortDescending = sortDescending;
        parameterSet.DetermineTimeUnit(dayAggregation, weekAggreagtion, monthAggregation, yearAggregation);
        parameterSet.WithDividens = withDividens;
        parameterSet.WithCorporateActions = withCorporateActions;
        parameterSet.AdvancedOptions =advancedOptions;
        parameterSet.SetAdditionalParameter("DIRECT_TO_WORKSHEET", false);
        
        WebRequestHelper requestHelper = new WebRequestHelper(ExcelAddin.Instance.DataCore.WebRequestServer);
        // Both handlers are attached before the request is started, so a completion cannot be
        // raised before anyone listens. The helper is local, so its lifetime after this method
        // returns depends on the request it started.
        requestHelper.HistoryDataCompleted += new EventHandler<HistoryDataCompletedEventArgs>(requestHelper_HistoryDataCompleted);
        requestHelper.HistoryDataFailed += new EventHandler<HistoryDataFailedEventArgs>(requestHelper_HistoryDataFailed);
        ExcelAddin.Instance.AddMessage(new global::Galsato.DataAnalyticsXL.UI.Data.StatusMessage(global::Galsato.DataAnalyticsXL.UI.Controls.MessageType.Normal, messagePrefix + " Get historical data for instrument '" + instrument));
        Logger.Instance.Error("VBAConnection.GetHistoryData: asynchroner Abruf der Historie für (" + parameterSet.Id +  "): " + parameterSet.Instrument);
        // Returns once the request is started; the result arrives through
        // requestHelper_HistoryDataCompleted or requestHelper_HistoryDataFailed.
        requestHelper.GetHistoryData(parameterSet);
      }
    }

    /// <summary>
    /// Defers the conversion instead of doing it here. The entry holds this instance, the method
    /// name as a string, the original sender and args, and the time it was queued. Because the
    /// target is named by a string, renaming ProcessHistoryData or changing its parameter order
    /// must be matched in this entry.
    /// </summary>
    void requestHelper_HistoryDataCompleted(object sender, HistoryDataCompletedEventArgs e)
    {
      Logger.Instance.Error("VBAConnection.requestHelper_HistoryDataCompleted: asynchroner Abruf der Historie erfolgreich für (" + e.Parameters.Id + "): " + e.Parameters.Instrument);
      CommandQueueEntry cqe = new CommandQueueEntry(this, "ProcessHistoryData", new List<object>(){ sender, e }, DateTime.Now);
      ExcelContributionAddin.ContributionAddinInstance.EnqueueCommand(cqe);
    }

    /// <summary>
    /// A failure is only logged. VBA receives no event, so code waiting for HistoryDataCompleted is
    /// not told that the request ended.
    /// </summary>
    void requestHelper_HistoryDataFailed(object sender, HistoryDataFailedEventArgs e)
    {
      Logger.Instance.Error("VBAConnection.requestHelper_HistoryDataCompleted: asynchroner Abruf der Historie fehlgeschlagen für (" + e.Parameters.Id + "): " + e.Parameters.Instrument);
    }

    /// <summary>
    /// Runs from the command queue with the sender and args recorded by
    /// requestHelper_HistoryDataCompleted.
    /// </summary>
    void ProcessHistoryData(object sender, HistoryDataCompletedEventArgs e)
    {
      Logger.Instance.Error("VBAConnection.ProcessHistoryData: Verarbeitung der Historie für (" + e.Parameters.Id + "): " + e.Parameters.Instrument);

      // The status message is posted even when no VBA handler is attached; the conversion below is
      // not.
      if (ExcelAddin.Instance != null)
      {
        ExcelAddin.Instance.AddMessage(new global::Galsato.DataAnalyticsXL.UI.Data.StatusMessage(global::Galsato.DataAnalyticsXL.UI.Controls.MessageType.Normal, messagePrefix + " Historical data for instrument '" + e.Parameters.Instrument + "' received"));
      }


      if (HistoryDataCompleted != null)
      {
        // HistoryData is sized from e.Values.Count, and the loop writes index 0 up to Count−1 in
        // enumeration order. Example: three values fill slots 0, 1 and 2 of every array.
        HistoryData historyData = new HistoryData(e.Values.Count);
        historyData.Instrument = e.Parameters.Instrument;
        historyData.From = e.Parameters.DateFrom;
        historyData.To = e.Parameters.DateTo;
        int counter = 0; 
        foreach (HistoryValues value in e.Values)
        {
          
          historyData.TradeDate[counter] = value.time;
          historyData.Open[counter] = value.open;
          historyData.High[counter] = value.high;
          historyData.Low[counter] = value.low;
          historyData.close[counter] = value.close;
          historyData.Volume[counter] = value.volume;

          counter++;
        }

        // An exception thrown by the VBA handler is logged here, so it does not escape into the
        // command queue processing that called this method.
        try
        {
          if (HistoryDataCompleted != null)
            HistoryDataCompleted(historyData);
        }
        catch (Exception ex)
        {
          Logger.Instance.Error(ex);
        }
      }
    }

    /// <summary>
    /// Stellt eine asynchrone Intraday-Anfrage bei der DM. Die 'IntraydayDataCompleted' wird gefeuert sobald die Daten vorliegen.
    /// </summary>
    /// <param name="galsatoInstrument">Galsato-Symbol der Anlageklasse.</param>
    /// <param name="from">Start-Zeit (DateTime) der angefragt wird.</param>
    /// <param name="to">End-Zeit (DateTime) der angefragt wird.</param>
    /// <param name="minuteAggregation">Minuten-Agregationslevel.</param>
    /// <param name="withTrade">Sollen Trade-Daten angefragt werden.</param>
    /// <param name="withBid">Sollen Bid-Daten angefragt werden.</param>
    /// <param name="withAsk">Sollen Ask-Daten angefragt werden.</param>
    public void GetIntradayData(string galsatoInstrument, DateTime from, DateTime to, int minuteAggregation, bool withTrade, bool withBid, bool withAsk)
    {
      // Same pattern as GetHistoryData: nothing happens without the add-in or DataCore, and the
      // handlers are subscribed before the request starts.
      if (global::Galsato.DataAnalyticsXL.UI.ExcelAddin.Instance != null && global::Galsato.DataAnalyticsXL.UI.ExcelAddin.Instance.DataCore != null)
      {
        Logger.Instance.Info("Exceute VBA::GetIntradayData");
        WebRequestHelper requestHelper = new WebRequestHelper(ExcelAddin.Instance.DataCore.WebRequestServer);
        requestHelper.IntradayDataCompleted += new EventHandler<IntradayCompletedEventArgs>(requestHelper_IntradayDataCompleted);
        requestHelper.IntradayDataFailed += new EventHandler<IntradayFailedEventArgs>(requestHelper_IntradayDataFailed);

        global::Galsato.DataAnalyticsXL.Data.Web.Parameters.IntradayParameterSet parameterSet = new global::Galsato.DataAnalyticsXL.Data.Web.Parameters.IntradayParameterSet();
        parameterSet.Instrument = galsatoInstrument;
        parameterSet.DateTimeFrom = from;
        parameterSet.DateTimeTo = to;
        parameterSet.SetAdditionalParameter("DIRECT_TO_WORKSHEET", false);

        parameterSet.WithAsk = withAsk;
        parameterSet.WithBid = withBid;
        parameterSet.WithTrade = withTrade;
        // Only a minute aggregation level is passed; trade, bid and ask are switched on or off
        // independently by the three flags.
        parameterSet.DetermineTimeUnit(minuteAggregation);
        Logger.Instance.Error("VBAConnection.GetIntradayData: asynchroner Abruf der Intradaydaten für (" + parameterSet.Id + "): " + parameterSet.Instrument);
        requestHelper.GetIntradayData(parameterSet);

      }
    }

    /// <summary>
    /// A failure is only logged; IntradayDataCompleted is not raised for the failed request.
    /// </summary>
    void requestHelper_IntradayDataFailed(object sender, IntradayFailedEventArgs e)
    {
      Logger.Instance.Error("VBAConnection.requestHelper_IntradayDataFailed: asynchroner Abruf der Intradaydaten fehlgeschlagen für (" + e.Parameters.Id + "): " + e.Parameters.Instrument);
    }

    /// <summary>
    /// Same deferral as the history path. The string "ProcessIntradayData" has to match the method
    /// below.
    /// </summary>
    void requestHelper_IntradayDataCompleted(object sender, IntradayCompletedEventArgs e)
    {
      CommandQueueEntry cqe = new CommandQueueEntry(this, "ProcessIntradayData", new List<object>() { sender, e }, DateTime.Now);
      ExcelContributionAddin.ContributionAddinInstance.EnqueueCommand(cqe);
    }

    /// <summary>
    /// Unlike the other Process methods, this one writes no log line and posts no status message.
    /// </summary>
    void ProcessIntradayData(object sender, IntradayCompletedEventArgs e)
    {
      if (IntradayDataCompleted != null)
      {
        // The three series can have different lengths, so IntradayData gets one count for each of
        // them.
        IntradayData intradayData = new IntradayData(e.TradeValues.Count, e.BidValues.Count, e.AskValues.Count);

        int counter = 0;
        // foreach only drives the loop. Values are read through e.TradeValues[counter], which
        // equals the current element because counter starts at 0 and rises once per pass. This
        // relies on the collections being indexable lists.
        foreach (AggregatedTradeValue value in e.TradeValues)
        {
          intradayData.TradeTimes[counter] = e.TradeValues[counter].time;
          intradayData.TradeLast[counter] = e.TradeValues[counter].last;
          intradayData.TradeVolume[counter] = e.TradeValues[counter].volume;
          counter++;
        }

        // counter is reset before each series, because the bid and ask arrays are filled from
        // index 0 again. Bid and ask entries use the same AggregatedTradeValue type as trades.
        counter = 0;
        foreach (AggregatedTradeValue value in e.BidValues)
        {
          intradayData.BidTimes[counter] = e.BidValues[counter].time;
          intradayData.BidLast[counter] = e.BidValues[counter].last;
          intradayData.BidVolume[counter] = e.BidValues[counter].volume;
          counter++;
        }

        counter = 0;
        foreach (AggregatedTradeValue value in e.AskValues)
        {
          intradayData.AskTimes[counter] = e.AskValues[counter].time;
          intradayData.AskLast[counter] = e.AskValues[counter].last;
          intradayData.AskVolume[counter] = e.AskValues[counter].volume;
          counter++;
        }

        try
        {
          IntradayDataCompleted(intradayData);
        }
        catch (Exception ex)
        {
          Logger.Instance.Error(ex);
        }
      }
    }

    /// <summary>
    /// Stellt eine asynchrone Index-Composition-Anfrage bei der DM. Die 'IndexCompositionCompleted' wird gefeuert sobald die Daten vorliegen.
    /// </summary>
    /// <param name="galsatoInstrument">Galsato-Symbol der Anlageklasse.</param>
    public void GetIndexComposition(string galsatoInstrument)
    {
      // Silently does nothing without the add-in or DataCore. The server is then taken from
      // ExcelContributionAddin.ContributionAddinInstance rather than from ExcelAddin.Instance.
      if (global::Galsato.DataAnalyticsXL.UI.ExcelAddin.Instance != null && global::Galsato.DataAnalyticsXL.UI.ExcelAddin.Instance.DataCore != null)
      {
        Logger.Instance.Info("Exceute VBA::GetIndexComposition");
        WebRequestHelper requestHelper = new WebRequestHelper(ExcelContributionAddin.ContributionAddinInstance.DataCore.WebRequestServer);
        requestHelper.IndexCompositionCompleted += new EventHandler<IndexCompositionCompletedEventArgs>(requestHelper_IndexCompositionCompleted);
        requestHelper.IndexCompositionFailed += new EventHandler<IndexCompositionFailedEventArgs>(requestHelper_IndexCompositionFailed);


        // Only the instrument and the DIRECT_TO_WORKSHEET flag are set on this request.
        global::Galsato.DataAnalyticsXL.Data.Web.Parameters.IndexCompositionParameterSet parameterSet = new global::Galsato.DataAnalyticsXL.Data.Web.Parameters.IndexCompositionParameterSet();
        parameterSet.Instrument = galsatoInstrument;
        parameterSet.SetAdditionalParameter("DIRECT_TO_WORKSHEET", false);

        ExcelAddin.Instance.AddMessage(new global::Galsato.DataAnalyticsXL.UI.Data.StatusMessage(global::Galsato.DataAnalyticsXL.UI.Controls.MessageType.Normal, messagePrefix + " Get index composition for instrument '" + galsatoInstrument));

        Logger.Instance.Error("VBAConnection.GetIndexComposition: asynchroner Abruf der Indexzusammensetzung gestartet für (" + parameterSet.Id +"): " + galsatoInstrument);
        requestHelper.GetIndexComposition(parameterSet);
      }
    }

    void requestHelper_IndexCompositionFailed(object sender, IndexCompositionFailedEventArgs e)
    {
      Logger.Instance.Error("VBAConnection.requestHelper_IndexCompositionFailed: asynchroner Abruf der Indexzusammensetzung fehlgeschlagen für (" + e.Parameter.Id + "): " + e.Parameter.Instrument);
    }

    /// <summary>
    /// Queues ProcessIndexComposition by name, together with the original sender and args.
    /// </summary>
    void requestHelper_IndexCompositionCompleted(object sender, IndexCompositionCompletedEventArgs e)
    {
      Logger.Instance.Error("VBAConnection.requestHelper_IndexCompositionCompleted: asynchroner Abruf der Zinsstrukturkurve erfolgreich für (" + e.Parameters.Id + "): " + e.Parameters.Instrument);
      CommandQueueEntry cqe = new CommandQueueEntry(this, "ProcessIndexComposition", new List<object>() { sender, e }, DateTime.Now);
      ExcelContributionAddin.ContributionAddinInstance.EnqueueCommand(cqe);
    }

    /// <summary>
    /// Runs from the command queue after a successful index composition request.
    /// </summary>
    void ProcessIndexComposition(object sender, IndexCompositionCompletedEventArgs e)
    {
      Logger.Instance.Error("VBAConnection.ProcessIndexComposition: Verarbeitung der Daten für (" + e.Parameters.Id + "): " + e.Parameters.Instrument);

      if (IndexCompositionCompleted != null)
      {
        // Copies the constituent strings one by one into an array sized from e.Instruments.Count.
        // An empty composition gives a zero-length array and still raises the event.
        IndexCompositionData indexCompoData = new IndexCompositionData(e.Instruments.Count);
        int counter = 0;
        foreach (string value in e.Instruments)
        {
          indexCompoData.Instruments[counter] = e.Instruments[counter];
          counter++;
        }

        try
        {
          IndexCompositionCompleted(indexCompoData);
        }
        catch (Exception ex)
        {
          Logger.Instance.Error(ex);
        }
      }
    }


    /// <summary>
    /// Stellt eine asynchrone Zinstrukturkurven-Anfrage bei der DM. Die 'YieldStructureCompleted' wird gefeuert sobald die Daten vorliegen.
    /// </summary>
    /// <param name="countryIso">Der ISO-Code des Landes, der Kurven zuergefragt werden sollen.</param>
    /// <param name="date">Das Stichtag an dem die Kurve zu Grunde liegen.</param>
    public void GetYieldStructure(string countryIso, DateTime date)
    {
      // Same guard and subscription order as the other Get methods.
      if (global::Galsato.DataAnalyticsXL.UI.ExcelAddin.Instance != null && global::Galsato.DataAnalyticsXL.UI.ExcelAddin.Instance.DataCore != null)
      {
        Logger.Instance.Info("Exceute VBA::GetYieldStructure");
        WebRequestHelper requestHelper = new WebRequestHelper(ExcelContributionAddin.ContributionAddinInstance.DataCore.WebRequestServer);
        requestHelper.YieldStructureCompleted += new EventHandler<YieldStructureCompletedEventArgs>(requestHelper_YieldStructureCompleted);
        requestHelper.YieldStructureFailed += new EventHandler<YieldStructureFailedEventArgs>(requestHelper_YieldStructureFailed);

        global::Galsato.DataAnalyticsXL.Data.Web.Parameters.YieldStructureParameterSet parameterSet = new global::Galsato.DataAnalyticsXL.Data.Web.Parameters.YieldStructureParameterSet();
        parameterSet.CountryISO = countryIso;
        parameterSet.Date = date;
        parameterSet.SetAdditionalParameter("DIRECT_TO_WORKSHEET", false);

        // ToShortDateString formats the date with the current culture, so the status text differs
        // between locales.
        ExcelAddin.Instance.AddMessage(new global::Galsato.DataAnalyticsXL.UI.Data.StatusMessage(global::Galsato.DataAnalyticsXL.UI.Controls.MessageType.Normal, messagePrefix + " Get yield structure for country'" + countryIso + " and date: " + date.ToShortDateString()));
        Logger.Instance.Error("VBAConnection.GetYieldStructure: asynchroner Abruf der Zinsstrukturkurve gestartet für (" + parameterSet.Id +"): " + countryIso + ", " + date);
        requestHelper.GetYieldStructure(parameterSet);
      }
    }

    void requestHelper_YieldStructureFailed(object sender, YieldStructureFailedEventArgs e)
    {
      Logger.Instance.Error("VBAConnection.requestHelper_YieldStructureFailed: asynchroner Abruf der Zinsstrukturkurve fehlgeschlagen für (" + e.Parameter.Id + "): " + e.Parameter.CountryISO + ", " + e.Parameter.Date);
    }

    void requestHelper_YieldStructureCompleted(object sender, YieldStructureCompletedEventArgs e)
    {
      Logger.Instance.Error("VBAConnection.requestHelper_YieldStructureCompleted: asynchroner Abruf der Zinsstrukturkurve erfolgreich für (" + e.Parameters.Id + "): " + e.Parameters.CountryISO + ", " + e.Parameters.Date);
      CommandQueueEntry cqe = new CommandQueueEntry(this, "ProcessYieldStructure", new List<object>() { sender, e }, DateTime.Now);
      ExcelContributionAddin.ContributionAddinInstance.EnqueueCommand(cqe);
    }

    /// <summary>
    /// Runs from the command queue with the args stored by requestHelper_YieldStructureCompleted.
    /// </summary>
    void ProcessYieldStructure(object sender, YieldStructureCompletedEventArgs e)
    {
      Logger.Instance.Error("VBAConnection.ProcessYieldStructure: Verarbeitung der Daten für (" + e.Parameters.Id + "): " + e.Parameters.CountryISO + ", " + e.Parameters.Date);
      if (YieldStructureCompleted != null)
      {
        // Terms and Values are parallel arrays of length e.Structure.Count: Terms[i] belongs to
        // Values[i].
        YieldStructureData yStruct = new YieldStructureData(e.Structure.Count);

        int counter = 0;
        foreach (YieldValue value in e.Structure)
        {
          yStruct.Terms[counter] = value.Term;
          // Each value is explicitly converted to double before it goes into the array exposed to
          // VBA.
          yStruct.Values[counter] = (double)value.Value;

          counter++;
        }
        // Unlike the other Process methods, this event call has no try/catch, so an exception
        // thrown by a VBA handler propagates to the code that processes the queue.
        YieldStructureCompleted(yStruct);
      }
    }


    /// <summary>
    /// Returns whatever the ContributionStore property of
    /// ExcelContributionAddin.ContributionAddinInstance yields, with no check on the instance.
    /// </summary>
    [ComVisible(true)]
    public ContributionStore GetContributionStore()
		{
			return (ExcelContributionAddin.ContributionAddinInstance.ContributionStore);
		}

    /// <summary>
    /// Lets VBA trigger ProcessCommandQueue on the same add-in instance that the completion
    /// handlers enqueue into. A null instance makes this call do nothing.
    /// </summary>
    public void CheckCommandQueue()
    {
      if (ExcelContributionAddin.ContributionAddinInstance != null)
        ExcelContributionAddin.ContributionAddinInstance.ProcessCommandQueue();
    }

    /// <summary>
    /// Hierdurch kann man eine Cell ansprechen und somit die Konnektoren refreshen lassen, wenn diese in der Cell drin sind.
    /// </summary>
    /// <param name="targetCell">Cell die den Connector erhält (bspw. A1)</param>
    public void RefreshFunction(string targetCell) 
    { 
      // GetRange turns an address such as "A1" into a Range. When it returns false, nothing is
      // refreshed and no error reaches the caller.
      Range rTarget;
      if ( HelperFunctions.GetRange(targetCell, out rTarget))
      {
        // The same range goes through the four HelperFunctions Execute calls, in the order
        // history, intraday, yield structure and index composition.
        HelperFunctions.ExecuteGalsatoHistorie2Function(rTarget);
        HelperFunctions.ExecuteGalsatoIntraday2Function(rTarget);
        HelperFunctions.ExecuteGalsatoYieldStructureFunction(rTarget);
        HelperFunctions.ExecuteGalsatoIndexCompositionFunction(rTarget);
      }
    }
  }
}
