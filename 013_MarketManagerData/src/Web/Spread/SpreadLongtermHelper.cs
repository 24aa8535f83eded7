/*
 * Builds the spread legs for long-term data and pairs leg points by calendar day.
 */
using System;
using Raldator.Common.Data;
using MarketManager.Data.Common;
using MarketManager.Data.Web.XmlInterface;

namespace MarketManager.Data.Web.Spread
{
  /// <summary>
  /// Diese Klasse ist ein Helfer für Anfragen nach Spread-Instrumenten bzgl. Longterm-Daten.
  /// </summary>
  internal class SpreadLongtermHelper : SpreadHelperBase
  {
    public SpreadLongtermHelper(LongtermParameters parameters)
      : base(parameters)
    {
    }
    
    protected override TimeSeriesParameters CreateParameters(string id, string instrument)
    {
      // Each leg copies the spread's range, aggregation and aggregate count, requests all values
      // into a fresh DataSeries, and passes an empty currency string.
      return new LongtermParameters(id, instrument, SecType.Unknown,
        parameters.StartDateTime, parameters.EndDateTime, parameters.Aggregation,
        TimeSeriesValues.All, true, parameters.AggregateCount, new DataSeries(), TickType, "", true, true,
        false);
    }

    protected override int CompareDataPointTimeStamps(IDataPoint minuendDataPoint, IDataPoint subtrahendDataPoint)
    {
      // Only the Date parts are compared, so points at 09:00 and 17:30 on the same day are treated
      // as one pair.
      return minuendDataPoint.TimeStamp.Date.CompareTo(subtrahendDataPoint.TimeStamp.Date);
    }
  }
}
