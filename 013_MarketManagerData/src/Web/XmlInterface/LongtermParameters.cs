using System;
using System.Xml.Serialization;
using System.Threading;

using Raldator.Common.Data;

using MarketManager.Core;

using MarketManager.Data.Common;
using MarketManager.Data.Fields;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;
using MarketManager.Data.Web.CrossRates;

namespace MarketManager.Data.Web.XmlInterface
{
  /// <summary>
  /// Diese Klasse beschreibt einen Kapselung für die Auskopplung der Daten von Datenpunkten.
  /// </summary>
  public class LongtermParameters : LongtermParametersBase
  {
    /// <summary>
    /// Flag ob der Aggregator seine Daten im UI-Thread weitergibt
    /// </summary>
    private bool fillDataSeriesSync;

    #region Delegates

    /// <summary>
    /// Signature matches FillDataSeriesInternal so the call can be marshalled through BeginInvoke
    /// with its five arguments boxed in order.
    /// </summary>
    private delegate void FillDataSeriesDelegate(IDataSeries dataSeries, Timeseries timeSeries, bool ignoreCount, bool ignoreTradeIdentifier, bool callDataSeriesFilled);

    #endregion

    /// <summary>
    /// Der Delegate für die FillDataSeriesInternal() Methode,
    /// der es ermöglicht die Events im UI-Thread zu melden.
    /// </summary>
    private FillDataSeriesDelegate fillDataSeriesDelegate;

    /// <summary>
    /// Umrechnungs Helfer für diese Anfrage.
    /// </summary>
    private IAdditionalParametersHelper additionalParametersHelper;

    #region Constructor

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="id">Benutzerdefinierte Id dieser Parameter.</param>
    /// <param name="instrument">Symbol des Instruments.</param>
    /// <param name="secType">Security Typ des instruments. Kann 'Unknown' sein, falls der Server die Zuordnung bestimmen soll.</param>
    /// <param name="startDateTime">Startzeitpunkt der angeforderten Zeitreihe</param>
    /// <param name="endDateTime">Endzeitpunkt der angeforderten Zeitreihe</param>
    /// <param name="aggregation">Intervallart der angeforderten Zeitreihe</param>
    /// <param name="timeSeriesValues">Angeforderte Zeitreihen Werte</param>
    /// <param name="ignoreCount">Gibt an ob der Wert 'aggregateCount' verwendet wird</param>
    /// <param name="aggregateCount">Wert der bestimmt wie viele Minuteneinträge zusammengefasst werden</param>
    /// <param name="dataSeries">Zeitreihe in die der Daten eingefügt werden</param>
    /// <param name="tickType">Tickart der angeforderten Datenpunkte.</param>
    /// <param name="currency">Währung für die Ergebnisse.</param>
    /// <param name="withDividends">Flag, ob die Historie durch die Dividenden angepasst sein soll.</param>
    /// <param name="withCorporateActions">Flag, ob die Historie durch die Dividenden, Splitts, ... angepasst sein soll.</param>
    /// <param name="fillDataSeriesSync">Flag ob der Aggregator seine Daten im UI-Thread weitergibt</param>
    /// <param name="alignEndWithAggregationPeriod">Gibt an ob der EndTime an die Tickart gebunden ist.</param>
    public LongtermParameters(string id,
                              string instrument,
                              SecType secType,
                              DateTime startDateTime,
                              DateTime endDateTime,
                              Period aggregation,
                              TimeSeriesValues timeSeriesValues,
                              bool ignoreCount,
                              int aggregateCount,
                              IDataSeries dataSeries,
                              TickType tickType,
                              string currency,
                              bool withDividends,
                              bool withCorporateActions,
                              bool fillDataSeriesSync,
                              bool alignEndWithAggregationPeriod)
      : base(id, instrument, secType, startDateTime, endDateTime, aggregation,
      timeSeriesValues, ignoreCount, aggregateCount, dataSeries, tickType, currency,
      withDividends, withCorporateActions, alignEndWithAggregationPeriod)
    {
      this.fillDataSeriesSync = fillDataSeriesSync;
      // The delegate binds to the base implementation, not this override; binding to the override
      // would make the UI-thread dispatch call itself again without end.
      fillDataSeriesDelegate = new FillDataSeriesDelegate(base.FillDataSeriesInternal);

      // Must run after the base constructor has set Instrument, because the helper choice is made
      // from the instrument symbol.
      SetAdditionParametersHelper();
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="id">Benutzerdefinierte Id dieser Parameter.</param>
    /// <param name="instrument">Symbol des Instruments.</param>
    /// <param name="secType">Security Typ des instruments. Kann 'Unknown' sein, falls der Server die Zuordnung bestimmen soll.</param>
    /// <param name="startDateTime">Startzeitpunkt der angeforderten Zeitreihe</param>
    /// <param name="endDateTime">Endzeitpunkt der angeforderten Zeitreihe</param>
    /// <param name="aggregation">Intervallart der angeforderten Zeitreihe</param>
    /// <param name="timeSeriesValues">Angeforderte Zeitreihen Werte</param>
    /// <param name="ignoreCount">Gibt an ob der Wert 'aggregateCount' verwendet wird</param>
    /// <param name="aggregateCount">Wert der bestimmt wie viele Minuteneinträge zusammengefasst werden</param>
    /// <param name="dataSeries">Zeitreihe in die der Daten eingefügt werden</param>
    /// <param name="tickType">Tickart der angeforderten Datenpunkte.</param>
    /// <param name="currency">Währung für die Ergebnisse.</param>
    /// <param name="withDividends">Flag, ob die Historie durch die Dividenden angepasst sein soll.</param>
    /// <param name="withCorporateActions">Flag, ob die Historie durch die Dividenden, Splitts, ... angepasst sein soll.</param>
    /// <param name="fillDataSeriesSync">Flag ob der Aggregator seine Daten im UI-Thread weitergibt</param>
    public LongtermParameters(string id,
                              string instrument,
                              SecType secType,
                              DateTime startDateTime,
                              DateTime endDateTime,
                              Period aggregation,
                              TimeSeriesValues timeSeriesValues,
                              bool ignoreCount,
                              int aggregateCount,
                              IDataSeries dataSeries,
                              TickType tickType,
                              string currency,
                              bool withDividends,
                              bool withCorporateActions,
                              bool fillDataSeriesSync)
      : this(id, instrument, secType, startDateTime, endDateTime, aggregation,
      timeSeriesValues, ignoreCount, aggregateCount, dataSeries, tickType, currency,
      withDividends, withCorporateActions, fillDataSeriesSync, false)
    {
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="id">Benutzerdefinierte Id dieser Parameter.</param>
    /// <param name="instrument">Symbol des Instruments.</param>
    /// <param name="secType">Security Typ des instruments. Kann 'Unknown' sein, falls der Server die Zuordnung bestimmen soll.</param>
    /// <param name="startDateTime">Startzeitpunkt der angeforderten Zeitreihe</param>
    /// <param name="endDateTime">Endzeitpunkt der angeforderten Zeitreihe</param>
    /// <param name="aggregation">Intervallart der angeforderten Zeitreihe</param>
    /// <param name="timeSeriesValues">Angeforderte Zeitreihen Werte</param>
    /// <param name="ignoreCount">Gibt an ob der Wert 'aggregateCount' verwendet wird</param>
    /// <param name="dataSeries">Zeitreihe in die der Daten eingefügt werden</param>
    /// <param name="tickType">Tickart der angeforderten Datenpunkte.</param>
    /// <param name="currency">Währung für die Ergebnisse.</param>
    /// <param name="withDividends">Flag, ob die Historie durch die Dividenden angepasst sein soll.</param>
    /// <param name="withCorporateActions">Flag, ob die Historie durch die Dividenden, Splitts, ... angepasst sein soll.</param>
    /// <param name="fillDataSeriesSync">Flag ob der Aggregator seine Daten im UI-Thread weitergibt</param>
    /// <param name="alignEndWithAggregationPeriod">Gibt an ob der EndTime an die Tickart gebunden ist.</param>
    public LongtermParameters(string id,
                              string instrument,
                              SecType secType,
                              DateTime startDateTime,
                              DateTime endDateTime,
                              Period aggregation,
                              TimeSeriesValues timeSeriesValues,
                              bool ignoreCount,
                              IDataSeries dataSeries,
                              TickType tickType,
                              string currency,
                              bool withDividends,
                              bool withCorporateActions,
                              bool fillDataSeriesSync,
                              bool alignEndWithAggregationPeriod)
      : this(id, instrument, secType, startDateTime, endDateTime, aggregation,
      timeSeriesValues, ignoreCount, 0, dataSeries, tickType, currency,
      withDividends, withCorporateActions, fillDataSeriesSync, alignEndWithAggregationPeriod)
    {
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="id">Benutzerdefinierte Id dieser Parameter.</param>
    /// <param name="instrument">Symbol des Instruments.</param>
    /// <param name="secType">Security Typ des instruments. Kann 'Unknown' sein, falls der Server die Zuordnung bestimmen soll.</param>
    /// <param name="startDateTime">Startzeitpunkt der angeforderten Zeitreihe</param>
    /// <param name="endDateTime">Endzeitpunkt der angeforderten Zeitreihe</param>
    /// <param name="aggregation">Intervallart der angeforderten Zeitreihe</param>
    /// <param name="timeSeriesValues">Angeforderte Zeitreihen Werte</param>
    /// <param name="ignoreCount">Gibt an ob der Wert 'aggregateCount' verwendet wird</param>
    /// <param name="dataSeries">Zeitreihe in die der Daten eingefügt werden</param>
    /// <param name="tickType">Tickart der angeforderten Datenpunkte.</param>
    /// <param name="currency">Währung für die Ergebnisse.</param>
    /// <param name="withDividends">Flag, ob die Historie durch die Dividenden angepasst sein soll.</param>
    /// <param name="withCorporateActions">Flag, ob die Historie durch die Dividenden, Splitts, ... angepasst sein soll.</param>
    /// <param name="fillDataSeriesSync">Flag ob der Aggregator seine Daten im UI-Thread weitergibt</param>
    public LongtermParameters(string id,
                            string instrument,
                            SecType secType,
                            DateTime startDateTime,
                            DateTime endDateTime,
                            Period aggregation,
                            TimeSeriesValues timeSeriesValues,
                            bool ignoreCount,
                            IDataSeries dataSeries,
                            TickType tickType,
                            string currency,
                            bool withDividends,
                            bool withCorporateActions,
                            bool fillDataSeriesSync)
      : this(id, instrument, secType, startDateTime, endDateTime, aggregation,
      timeSeriesValues, ignoreCount, 0, dataSeries, tickType, currency,
      withDividends, withCorporateActions, fillDataSeriesSync, false)
    {
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="id">Benutzerdefinierte Id dieser Parameter.</param>
    /// <param name="instrument">Symbol des Instruments.</param>
    /// <param name="secType">Security Typ des instruments. Kann 'Unknown' sein, falls der Server die Zuordnung bestimmen soll.</param>
    /// <param name="startDateTime">Startzeitpunkt der angeforderten Zeitreihe</param>
    /// <param name="endDateTime">Endzeitpunkt der angeforderten Zeitreihe</param>
    /// <param name="aggregation">Intervallart der angeforderten Zeitreihe</param>
    /// <param name="timeSeriesValues">Angeforderte Zeitreihen Werte</param>
    /// <param name="ignoreCount">Gibt an ob der Wert 'aggregateCount' verwendet wird</param>
    /// <param name="aggregateCount">Wert der bestimmt wie viele Minuteneinträge zusammengefasst werden</param>
    /// <param name="dataSeries">Zeitreihe in die der Daten eingefügt werden</param>
    /// <param name="currency">Währung für die Ergebnisse.</param>
    /// <param name="withDividends">Flag, ob die Historie durch die Dividenden angepasst sein soll.</param>
    /// <param name="withCorporateActions">Flag, ob die Historie durch die Dividenden, Splitts, ... angepasst sein soll.</param>
    /// <param name="fillDataSeriesSync">Flag ob der Aggregator seine Daten im UI-Thread weitergibt</param>
    public LongtermParameters(string id,
                            string instrument,
                            SecType secType,
                            DateTime startDateTime,
                            DateTime endDateTime,
                            Period aggregation,
                            TimeSeriesValues timeSeriesValues,
                            bool ignoreCount,
                            int aggregateCount,
                            IDataSeries dataSeries,
                            string currency,
                            bool withDividends,
                            bool withCorporateActions,
                            bool fillDataSeriesSync)
      : this(id, instrument, secType, startDateTime, endDateTime, aggregation,
      timeSeriesValues, ignoreCount, aggregateCount, dataSeries, default(TickType), currency,
      withDividends, withCorporateActions, fillDataSeriesSync, false)
    {
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="id">Benutzerdefinierte Id dieser Parameter.</param>
    /// <param name="instrument">Symbol des Instruments.</param>
    /// <param name="secType">Security Typ des instruments. Kann 'Unknown' sein, falls der Server die Zuordnung bestimmen soll.</param>
    /// <param name="startDateTime">Startzeitpunkt der angeforderten Zeitreihe</param>
    /// <param name="endDateTime">Endzeitpunkt der angeforderten Zeitreihe</param>
    /// <param name="aggregation">Intervallart der angeforderten Zeitreihe</param>
    /// <param name="timeSeriesValues">Angeforderte Zeitreihen Werte</param>
    /// <param name="ignoreCount">Gibt an ob der Wert 'aggregateCount' verwendet wird</param>
    /// <param name="dataSeries">Zeitreihe in die der Daten eingefügt werden</param>
    /// <param name="currency">Währung für die Ergebnisse.</param>
    /// <param name="withDividends">Flag, ob die Historie durch die Dividenden angepasst sein soll.</param>
    /// <param name="withCorporateActions">Flag, ob die Historie durch die Dividenden, Splitts, ... angepasst sein soll.</param>
    /// <param name="fillDataSeriesSync">Flag ob der Aggregator seine Daten im UI-Thread weitergibt</param>
    public LongtermParameters(string id,
                            string instrument,
                            SecType secType,
                            DateTime startDateTime,
                            DateTime endDateTime,
                            Period aggregation,
                            TimeSeriesValues timeSeriesValues,
                            bool ignoreCount,
                            IDataSeries dataSeries,
                            string currency,
                            bool withDividends,
                            bool withCorporateActions,
                            bool fillDataSeriesSync)
      : this(id, instrument, secType, startDateTime, endDateTime, aggregation,
      timeSeriesValues, ignoreCount, 0, dataSeries, default(TickType), currency,
      withDividends, withCorporateActions, fillDataSeriesSync, false)
    {
    }
    #endregion

    /// <summary>
    /// Read by spread helpers to decide whether subtraction results are also delivered on the UI
    /// thread.
    /// </summary>
    internal bool FillDataSeriesSync
    {
      get { return fillDataSeriesSync; }
    }

    /// <summary>
    /// Overridden only to pass the base value through unchanged.
    /// </summary>
    public override bool MaxCountExceeded
    {
      get
      {
        return base.MaxCountExceeded;
      }
    }

    public override int RequestBlockCount
    {
      get
      {
        // With a helper, the block count includes the helper's extra requests; a complete
        // additional request replaces this block entirely, so the base count is not added.
        // Example: a spread helper with RequestCount 2 and IsCompleteAdditionalRequest true gives
        // 2, not 2 plus the base count.
        if (additionalParametersHelper != null)
        {
          return additionalParametersHelper.RequestCount + (additionalParametersHelper.IsCompleteAdditionalRequest ? 0 : base.RequestBlockCount);
        }
        return base.RequestBlockCount;
      }
    }

    /// <summary>
    /// Both counters get the same value because a computed series has no separate received count;
    /// spread subtraction passes the number of points it produced.
    /// </summary>
    internal void SetInsertedAndReceivedCount(int value)
    {
      insertedCount = receivedCount = value;
    }

    #region FillDataSeries implementation

    /// <summary>
    /// Übergibt die daten in die angegebenen Zeitreihe entweder im UI-Thread (fillDataSeriesSync = true)
    /// oder im aktuellen Thread (fillDataSeriesSync = false).
    /// </summary>
    /// <param name="dataSeries">Zeitreihe in die die Daten eingefügt werden sollen.</param>
    /// <param name="timeSeries">Datemenge aus der gelesen werden soll.</param>
    /// <param name="ignoreCount"><c>true</c>, wenn die angeforderte Anzahl von Datenpunkten ignoriert werden kann,
    ///                           <c>false</c> sonst.</param>
    /// <param name="ignoreTradeIdentifier"><c>true</c>, wenn Datenpunkte unabhängig von ihrer Datenquelle eingefügt werden können,
    ///                                     <c>false</c> sonst.</param>
    /// <param name="callDataSeriesFilled">Aufruf von OnDataSeriesFittled ausführen?</param>
    protected override void FillDataSeriesInternal(IDataSeries dataSeries, Timeseries timeSeries,
                                                   bool ignoreCount, bool ignoreTradeIdentifier,
                                                   bool callDataSeriesFilled)
    {
      // UI-thread delivery needs both the flag and a registered UI helper; without a helper the
      // data is filled on the calling thread even when the flag is set.
      if (fillDataSeriesSync && UiThreadHelper.HasInstance)
      {
        // BeginInvoke returns at once, so the series is filled later on the UI thread and callers
        // must not read it right after this call.
        UiThreadHelper.Instance.BeginInvoke(fillDataSeriesDelegate,
                                            dataSeries, timeSeries, ignoreCount, ignoreTradeIdentifier, callDataSeriesFilled);
      }
      else
      {
        fillDataSeriesDelegate(dataSeries, timeSeries, ignoreCount, ignoreTradeIdentifier, callDataSeriesFilled);
      }
    }
    #endregion

    #region AdditionalParameters implementation
    /// <summary>
    /// Erzeugt das zusätzliche Pramaetersets für dieses Parameterset.
    /// </summary>
    /// <param name="request">Die Anfrage zu der die Paramtersets hinzugefügt werden sollen.</param>
    /// <returns>Gibt die Anzahl an hinzugefügtern Parameter zurück.</returns>
    protected override int CreateAdditionalParameters(IXmlInterfaceRequestBase request)
    {
      // Stays 0 when there is no helper or it returns null, so no extra blocks are counted.
      int result = 0;
      if (additionalParametersHelper != null)
      {
        RequestParametersBase[] parameters = additionalParametersHelper.GetParameters(request, Id);
        if (parameters != null)
        {
          foreach (RequestParametersBase parameter in parameters)
          {
            // Each extra parameter set is registered with this set and with the request, and its
            // block count is summed so the request can track completion of every block.
            AddParameters(parameter);
            request.Add(parameter);
            result += parameter.RequestBlockCount;
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Erzeugt, falls nötig, den Helfer für zusätzliche Parameter.
    /// </summary>
    private void SetAdditionParametersHelper()
    {
      // Cross rates are checked before spreads; an instrument matching both gets the cross rate
      // helper.
      if (CrossRateUtils.IsCrossRateInstrument(Instrument))
      {
        additionalParametersHelper = new CrossRateLongtermHelper(this);
        return;
      }
      if (SpreadUtils.IsSpreadInstrument(Instrument))
      {
        additionalParametersHelper = new Spread.SpreadLongtermHelper(this);
        return;
      }
      // Null means a plain instrument; the null checks elsewhere depend on this.
      additionalParametersHelper = null;
    }
    #endregion

    /// <summary>
    /// Erzeugt einen Dateneintrag für die nachgeladenen Daten. Falls es sich um ein Testinstrument handelt, wird
    /// synthetisch eine natürliche Historie erzeugt.
    /// </summary>
    /// <param name="instrument">Einzufügendes Instrument.</param>
    /// <param name="secType">Einzufügender Instrumenttyp.</param>
    protected override void CreateRequestedBlock(string instrument, SecType secType)
    {
      // For a complete additional request the legs provide all data, so this block sends nothing
      // itself and only reports itself as done.
      if ((additionalParametersHelper != null)
        && additionalParametersHelper.IsCompleteAdditionalRequest)
      {
        Request.RegisterCreateRequestBlockCompleted(this);
        return;
      }
      // Test instruments never reach the server; one synthetic candle per calendar day is added
      // from the start date's midnight up to and including the end time.
      if (TestDataFieldProvider.IsTestDataInstrument(Instrument))
      {
        DateTime millis = startDateTime.Date;
        do
        {
          double[] valueSet;
          ulong tradeIdentifier;
          // The loop stops early when the provider has no more candles, so the series can be
          // shorter than the date range.
          if (!TestDataFieldProvider.GetCandle(Instrument, dataSeries.InnerValueMapping, out valueSet, out tradeIdentifier))
          {
            // The do-while adds at least one candle even when the end lies before the start date,
            // unless the provider returns none.
            break;
          }
          dataSeries.Add(millis, valueSet, tradeIdentifier);
          millis = millis.AddDays(1.0);
        } while (millis <= endDateTime);
        // Completion must still be registered, otherwise the request would wait for a block that
        // is never sent.
        Request.RegisterCreateRequestBlockCompleted(this);
        return;
      }
      base.CreateRequestedBlock(instrument, secType);
    }
  }
}
