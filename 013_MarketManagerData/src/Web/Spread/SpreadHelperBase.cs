/*
 * Builds a spread time series as the difference of two instruments. The constructor splits the
 * requested instrument into a minuend and a subtrahend. GetParameters then creates one parameter
 * set per leg, with ids ending in _SPM and _SPS, and subscribes to each set's DataSeriesFilled
 * event. Once both legs report filled, the handler subtracts them point by point into the data
 * series of the original parameters. Subclasses decide how a leg's parameters are built and when
 * two timestamps count as equal.
 */
using System;
using System.Collections.Generic;

using Raldator.Common.Data;

using MarketManager.Core;

using MarketManager.Data.Common;
using MarketManager.Data.Fields;
using MarketManager.Data.Web.XmlInterface;

namespace MarketManager.Data.Web.Spread
{
  /// <summary>
  /// Diese Klasse ist ein Helfer für Anfragen nach Spread-Instrumenten.
  /// </summary>
  internal abstract class SpreadHelperBase : AdditionalParametersHelper
  {
    #region Private types
    /// <summary>
    /// Matches the signature of SubstractDataSeriesInternal, so that method can be passed to
    /// UiThreadHelper.Instance.BeginInvoke.
    /// </summary>
    private delegate void SubstractDataSeriesDelegate(IDataSeries minuendDataSeries, IDataSeries subtrahendDataSeries,
      IDataSeries resultDataSeries);
    #endregion

    #region Private fields
    /// <summary>
    /// Der Delegate für die SubstractDataSeriesInternal() Methode.
    /// Ermöglicht es, die Events im UI-Thread aufzurufen.
    /// </summary>
    private SubstractDataSeriesDelegate substractDataSeriesDelegate;
    /// <summary>
    /// <see cref="ISpreadInstrument"/> des Minuendinstrumentes.
    /// </summary>
    protected ISpreadInstrument minuendInstrument;
    /// <summary>
    /// <see cref="ISpreadInstrument"/> des Subtrahendinstrumentes.
    /// </summary>
    protected ISpreadInstrument subtrahendInstrument;
    /// <summary>
    /// Flag ob die Minuent gefüllt wurde.
    /// </summary>
    protected bool minuendSeriesFilled;
    /// <summary>
    /// Flag ob die Subtrahend gefüllt wurde.
    /// </summary>
    protected bool subtrahendSeriesFilled;
    /// <summary>
    /// Id des Minuendinstrumentes
    /// </summary>
    protected string minuendId;
    /// <summary>
    /// Id des Subtrahendinstrumentes
    /// </summary>
    protected string subtrahendId;
    /// <summary>
    /// Anzahl der zusätzlichen Anfragen.
    /// </summary>
    private const int requestCount = 2;
    #endregion

    /// <summary>
    /// Vergleicht die Zeitstempel der bei Datapoints der beiden übergebenen Instrumenttypen.
    /// </summary>
    /// <param name="fromDataPoint">Datenpunkt des ersten Instrumenttypen.</param>
    /// <param name="toDataPoint">Datenpint des zweiten Instrumenttypen.</param>
    /// <returns>Das Ergebnis des Vergleiches.</returns>
    protected abstract int CompareDataPointTimeStamps(IDataPoint fromDataPoint, IDataPoint toDataPoint);
    /// <summary>
    /// Erzeugt das Parameterset für die anzufragenden Instruments.
    /// </summary>
    /// <param name="id">Die Id des neuen Parametersets.</param>
    /// <param name="instrument">Instrument für das das Parameterset erzeugt werden soll.</param>
    /// <returns>Das neue <see cref="TimeSeriesParameters"/>.</returns>
    protected abstract TimeSeriesParameters CreateParameters(string id, string instrument);

    #region Constructor
    /// <summary>
    /// Throws ApplicationException if the requested instrument cannot be parsed as a spread, so no
    /// helper exists for a non-spread symbol.
    /// </summary>
    protected SpreadHelperBase(TimeSeriesParameters parameters)
      : base(parameters)
    {
      substractDataSeriesDelegate = SubstractDataSeriesInternal;
      string error;
      // Note the out order: the parser's first leg goes to subtrahendInstrument and the second to
      // minuendInstrument.
      if (!SpreadUtils.TryParseRequestedInstrument(
        this.parameters.Instrument, out subtrahendInstrument, out minuendInstrument, out error))
      {
        AppUtils.Logger.Info("SpreadHelperBase: Instrument '" + this.parameters.Instrument + "' konnte nicht interpretiert werden.");
        if (!string.IsNullOrEmpty(error))
        {
            AppUtils.Logger.Info(error);
        }
        throw new ApplicationException("Invalid Instrument (not a spread).");
      }
    }
    #endregion

    #region AdditionalParametersHelper implementation
    /// <summary>
    /// True means the spread is built only from the two leg requests. LongtermParameters then marks
    /// its own block completed without requesting the spread symbol, and counts only RequestCount
    /// blocks.
    /// </summary>
    public override bool IsCompleteAdditionalRequest
    {
      get { return true; }
    }

    public override AdditionalParametersHelperType HelperType
    {
      get { return AdditionalParametersHelperType.Spread; }
    }

    /// <summary>
    /// <see cref="AdditionalParametersHelper.RequestCount"/>
    /// </summary>
    public override int RequestCount
    {
      // Two, one for each leg created in GetParameters.
      get { return requestCount; }
    } 
    #endregion

    #region Private methods
    protected void SubstractDataSeries(IDataSeries minuendDataSeries, IDataSeries subtrahendDataSeries,IDataSeries resultDataSeries)
    {
      // With FillDataSeriesSync set and a UI helper present, the subtraction is dispatched through
      // that helper; otherwise it runs on the calling thread.
      if (FillDataSeriesSync && UiThreadHelper.HasInstance)
      {
        UiThreadHelper.Instance.BeginInvoke(substractDataSeriesDelegate, minuendDataSeries, subtrahendDataSeries, resultDataSeries);
      }
      else
      {
        substractDataSeriesDelegate(minuendDataSeries, subtrahendDataSeries, resultDataSeries);
      }
    }

    protected void SubstractDataSeriesInternal(IDataSeries minuendDataSeries, IDataSeries subtrahendDataSeries,IDataSeries resultDataSeries)
    {
      // Copies the minuend's value-mapping keys so the result series uses the same value layout.
      SetInnerValueMapping(minuendDataSeries, resultDataSeries);
      // Both series are walked from their last point backwards, and the loop stops once either is
      // exhausted, so older points of the longer series are dropped. Example with minuend times
      // 1,2,3 and subtrahend times 2,3,4: 3 vs 4 gives -1 and inserts at 4 using minuend point 3;
      // then 3 vs 3 and 2 vs 2 insert at 3 and 2; minuend point 1 is never used.
      int minuendDataPointIndex = minuendDataSeries.Count - 1;
      int subtrahendDataPointIndex = subtrahendDataSeries.Count - 1;

      int insertedCount = 0;
      resultDataSeries.BeginUpdate();
      while ((minuendDataPointIndex > -1) && (subtrahendDataPointIndex > -1))
      {
        IDataPoint minuendDataPoint = minuendDataSeries[minuendDataPointIndex];
        IDataPoint subtrahendDataPoint = subtrahendDataSeries[subtrahendDataPointIndex];
        DateTime? insertTimeStamp = null;
        // -1 means the minuend point is older, so the subtrahend's timestamp is used and only its
        // index moves; 1 is the mirror case; 0 consumes both. Each case combines the two current
        // points.
        switch (CompareDataPointTimeStamps(minuendDataPoint, subtrahendDataPoint))
        {
          case 0: insertTimeStamp = minuendDataPoint.TimeStamp;
                  --minuendDataPointIndex; --subtrahendDataPointIndex;
                  break;
          case -1: insertTimeStamp = subtrahendDataPoint.TimeStamp;
                   --subtrahendDataPointIndex;
                   break;
          case 1: insertTimeStamp = minuendDataPoint.TimeStamp;
                  --minuendDataPointIndex;
                  break;
        }
        if (insertTimeStamp != null)
        {
          AddDataPoint(resultDataSeries, minuendDataPoint, subtrahendDataPoint, (DateTime)insertTimeStamp);
          // Counts each pair handed to AddDataPoint.
          ++insertedCount;
        }
      }
      // Records the count before EndUpdate closes the batch opened by BeginUpdate.
      SetInsertedAndReceivedCount(insertedCount);
      resultDataSeries.EndUpdate();
    }

    private static void SetInnerValueMapping(IDataSeries sourceDataSeries, IDataSeries resultDataSeries)
    {
      foreach (var pair in sourceDataSeries.InnerValueMapping)
      {
        resultDataSeries.InnerValueMapping.Add(pair.Key);
      }
    }

    protected void AddDataPoint(IDataSeries dataSeries, IDataPoint minuendDataPoint, IDataPoint subtrahendDataPoint, DateTime timeStamp)
    {
      // Cloned so the minuend's own values stay unchanged. Each value becomes (minuend -
      // subtrahend) * 100, e.g. 1.25 and 1.10 give 15.
      double[] newValues = (double[])minuendDataPoint.Values.Clone();
      for (int i = 0; i < newValues.Length; ++i)
      {
        newValues[i] = (newValues[i] - subtrahendDataPoint.Values[i]) * 100.0;
      }
      try
      {
        // Uses trade identifier 0. A failing insert is logged and skipped, and the loop goes on.
        dataSeries.Add(dataSeries.CreateDataPoint(timeStamp, newValues, 0));
      }
      catch (Exception ex)
      {
        AppUtils.Logger.Info("SpreadHelperBase: Einfügen eines Datenpunktes fehlgeschlagen: " + timeStamp.ToString() + " (" + ex.Message + ").");
      }
    }

    protected void ParametersDataSeriesFilledHandler(object sender, EventArgs e)
    {
      // The sender's Id tells which leg finished; the ids are set by GetParameters, which must run
      // before any fill event.
      string id = ((RequestParametersBase)sender).Id;
      TimeSeriesParameters minuend = (TimeSeriesParameters)request[minuendId];
      TimeSeriesParameters subtrahend = (TimeSeriesParameters)request[subtrahendId];
      TimeSeriesParameters result = parameters;
      if (id == minuendId)
      {
        minuendSeriesFilled = true;
        // After unsubscribing, a later fill of the same leg no longer reaches this handler.
        minuend.DataSeriesFilled -= ParametersDataSeriesFilledHandler;
      }
      else if (id == subtrahendId)
      {
        subtrahendSeriesFilled = true;
        subtrahend.DataSeriesFilled -= ParametersDataSeriesFilledHandler;
      }
      // The subtraction runs once both flags are set, whichever leg finished first.
      if (minuendSeriesFilled && subtrahendSeriesFilled)
      {
        SubstractDataSeries(minuend.DataSeries, subtrahend.DataSeries, result.DataSeries);
      }
    }

    private void AddParameters(List<RequestParametersBase> list, string id, string instrument)
    {
      TimeSeriesParameters p = CreateParameters(id, instrument);
      // Links each leg's fill event to ParametersDataSeriesFilledHandler, which combines the legs.
      p.DataSeriesFilled += ParametersDataSeriesFilledHandler;
      list.Add(p);
    }
    #endregion

    /// <summary>
    /// <see cref="AdditionalParametersHelper.GetParameters"/>
    /// </summary>
    protected override RequestParametersBase[] GetParameters(string id)
    {
      List<RequestParametersBase> result = new List<RequestParametersBase>();
      // Ids derive from the caller's id, e.g. 'A' gives 'A_SPM' for the minuend and 'A_SPS' for
      // the subtrahend; the handler matches fill events against these.
      minuendId = id + "_SPM";
      AddParameters(result, minuendId, minuendInstrument.Instrument);
      subtrahendId = id + "_SPS";
      AddParameters(result, subtrahendId, subtrahendInstrument.Instrument);
      return result.ToArray();
    }
  }
}
