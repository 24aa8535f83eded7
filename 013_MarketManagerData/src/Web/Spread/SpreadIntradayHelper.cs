/*
 * Builds the spread legs for intraday data and pairs leg points only on identical timestamps.
 */
using Raldator.Common.Data;
using MarketManager.Data.Common;
using MarketManager.Data.Web.XmlInterface;

namespace MarketManager.Data.Web.Spread
{
  /// <summary>
  /// Diese Klasse ist ein Helfer für Anfragen nach Spread-Instrumenten bzgl. Intradaydaten.
  /// </summary>
  internal class SpreadIntradayHelper : SpreadHelperBase
  {
    public SpreadIntradayHelper(IntradayParameters parameters)
      : base(parameters)
    {
    }
    
    protected override TimeSeriesParameters CreateParameters(string id, string instrument)
    {
      // Each leg copies the spread's range, aggregation and aggregate count, requests all values,
      // and fills a fresh DataSeries.
      return new IntradayParameters(id, instrument, SecType.Unknown,
        parameters.StartDateTime, parameters.EndDateTime, parameters.Aggregation,
        TimeSeriesValues.All, false, parameters.AggregateCount, new DataSeries(), TickType, false);
    }
    
    protected override int CompareDataPointTimeStamps(IDataPoint minuendDataPoint, IDataPoint subtrahendDataPoint)
    {
      // Compares the full timestamp, so 10:00 and 10:01 on the same day count as different points.
      return minuendDataPoint.TimeStamp.CompareTo(subtrahendDataPoint.TimeStamp);
    }
  }
}
