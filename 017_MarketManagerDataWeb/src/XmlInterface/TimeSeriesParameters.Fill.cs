/*
 * Turns the decoded protobuf records of a binary time series into data points of this object's
 * data series and, for tick events, of its additional bid and ask series. The out-parameter
 * FillDataSeries hands binary series to the overload that takes a BinaryTimeseries. Each record
 * type has its own method, which gives FillPoints the value columns it fills and lambdas that read
 * time, volume and prices from one record. FillPoints registers those columns in InnerValueMapping
 * before any point is built, so the mapping lookups captured in the lambdas resolve to slots of
 * the right array. FillPoints and the tick method write receivedCount, insertedCount and
 * maxCountExceeded as members of the object rather than returning them.
 */
using System;
using System.Collections.Generic;
using Raldator.Common.Data;
using MarketManager.Core;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

namespace MarketManager.Data.Web.XmlInterface
{
    /// <summary>
    /// The rest of TimeSeriesParameters: turning the merged protobuf records of a binary time
    /// series into data points. Prices are mantissas with a decimal exponent (12345, 2 = 123.45);
    /// a missing price becomes NaN.
    /// </summary>
    public abstract partial class TimeSeriesParameters
    {
        /// <summary>
        /// Only binary (protobuf) series carry data here; any other kind is logged and fills
        /// nothing.
        /// </summary>
        private void FillDataSeries(IDataSeries dataSeries, Timeseries timeSeries, bool ignoreCount, bool ignoreTradeIdentifier, out int receivedCount, out int insertedCount, out bool maxCountExceeded)
        {
            // The as-cast yields null both for a null series and for a series of any other type,
            // so both cases fall through to the zero results below.
            BinaryTimeseries binaryTimeseries = timeSeries as BinaryTimeseries;
            if (binaryTimeseries != null)
            {
                FillDataSeries(dataSeries, binaryTimeseries, ignoreCount, ignoreTradeIdentifier, out receivedCount, out insertedCount, out maxCountExceeded);
                return;
            }
            receivedCount = 0;
            insertedCount = 0;
            maxCountExceeded = false;
            // A null series is not logged; only a present series of another type is logged, with
            // its runtime type name.
            if (timeSeries != null)
            {
                AppUtils.Logger.Info("TimeSeriesParameters: Zeitreihe vom Typ '" + timeSeries.GetType().Name + "' wird nicht gelesen.");
            }
        }

        /// <summary>
        /// Divides the mantissa by 10 to the power of the exponent in double arithmetic. A negative
        /// exponent multiplies instead: price 5 with exponent -3 gives 5 / 0.001 = 5000, and
        /// exponent 0 returns the mantissa unchanged. A missing price gives NaN whatever the price
        /// and exponent are.
        /// </summary>
        private static double GetPrice(bool hasPrice, long price, int exponent)
        {
            if (!hasPrice)
            {
                return double.NaN;
            }
            return (double)price / Math.Pow(10, exponent);
        }

        /// <summary>
        /// Adds the points from the newest backwards, so a max count keeps the most recent ones.
        /// </summary>
        private void FillPoints<TRecord>(TRecord[] records, DataValue[] valueMapping, Func<TRecord, bool> hasVolume, Func<TRecord, long> getVolume,
            Func<TRecord, DateTime> getTime, Action<TRecord, double[]> setValues, string volumeTypeString)
        {
            // Null records add nothing, not even the value columns, and leave the counts
            // untouched.
            if (records == null)
            {
                return;
            }
            receivedCount = records.Length;
            bool withVolumes = false;
            // Volume becomes a column if at least one record has it; the scan stops at the first
            // such record.
            foreach (TRecord record in records)
            {
                if (hasVolume(record))
                {
                    withVolumes = true;
                    break;
                }
            }
            List<DataValue> innerValueMapping = new List<DataValue>(valueMapping);
            if (withVolumes)
            {
                innerValueMapping.Add(DataValue.Volume);
            }
            // Each call adds one column set to the series' mapping. The callers' lambdas look up
            // indexes in this same mapping object, so this must run before setValues.
            this.dataSeries.InnerValueMapping.Add(innerValueMapping.ToArray());

            int negativVolumeCounter = 0;
            for (int i = records.Length - 1; i >= 0; i--)
            {
                TRecord record = records[i];
                // The array is sized after the Add above, so it has a slot for every non-volume
                // column just registered; slots a setter does not write stay 0.
                double[] innerValues = new double[this.dataSeries.InnerValueMapping.CountWithoutVolume];
                setValues(record, innerValues);
                UInt64 volume = 0;
                // When the series has volumes, a record without one still becomes a point, with
                // volume 0.
                if (withVolumes && hasVolume(record))
                {
                    // Negative volumes are counted through the ref counter, and the total goes to
                    // TraceIfVolumneNegative once, after the loop.
                    volume = GetUlong(getVolume(record), ref negativVolumeCounter);
                }
                IDataPoint dataPoint = this.dataSeries.CreateDataPoint(this.GetLocalTime(getTime(record)), innerValues, volume);
                // Once AddDataPoint reports the max count exceeded, the remaining, older records
                // are dropped; a point refused for another reason is just skipped and the loop
                // goes on.
                if (AddDataPoint(this.dataSeries, dataPoint, out maxCountExceeded))
                {
                    insertedCount++;
                }
                else if (maxCountExceeded)
                {
                    break;
                }
            }
            TraceIfVolumneNegative(volumeTypeString, negativVolumeCounter);
        }

        private void FillTimeSeriesParamaterOhlcv(protobuf.Ohlcv[] ticks, Timeseries timeSeries)
        {
            // mapping is the same object FillPoints adds to, so the lookups inside the lambda run
            // only after the Open to Count columns exist.
            IDataValueMapping mapping = this.dataSeries.InnerValueMapping;
            FillPoints(ticks, new DataValue[] { DataValue.Open, DataValue.High, DataValue.Low, DataValue.Close, DataValue.Count },
                t => t.HasVolume, t => t.Volume, t => t.GetFfmTime(),
                (t, values) =>
                {
                    values[mapping[DataValue.Open]] = GetPrice(t.HasOpen, t.Open, t.ExponentOpen);
                    values[mapping[DataValue.High]] = GetPrice(t.HasHigh, t.High, t.ExponentHigh);
                    values[mapping[DataValue.Low]] = GetPrice(t.HasLow, t.Low, t.ExponentLow);
                    values[mapping[DataValue.Close]] = GetPrice(t.HasClose, t.Close, t.ExponentClose);
                    // Count has no exponent; an absent count becomes NaN, like an absent price.
                    values[mapping[DataValue.Count]] = t.HasCount ? t.Count : double.NaN;
                }, "Ohlcv");
        }

        private void FillTimeSeriesParameterFund(protobuf.FundPrice[] ticks, Timeseries timeSeries)
        {
            IDataValueMapping mapping = this.dataSeries.InnerValueMapping;
            FillPoints(ticks, new DataValue[] { DataValue.Issue, DataValue.Redemption },
                t => t.HasVolume, t => t.Volume, t => t.GetFfmTime(),
                (t, values) =>
                {
                    // Issue and redemption prices each carry their own exponent, and either may be
                    // missing on its own and become NaN without affecting the other.
                    values[mapping[DataValue.Issue]] = GetPrice(t.HasIssuePrice, t.IssuePrice, t.ExponentIssuePrice);
                    values[mapping[DataValue.Redemption]] = GetPrice(t.HasRepurchasingPrice, t.RepurchasingPrice, t.ExponentRepurchasingPrice);
                }, "FundPrice");
        }

        /// <summary>
        /// Trades go to the series itself; bids and asks go to the first and second additional
        /// series when the request has them.
        /// </summary>
        private void InternalFillTimeSeriesParamaterTickEvent(protobuf.TickEvent[] tickEvents)
        {
            if (tickEvents == null)
            {
                return;
            }
            // Events without a price carry only quotes and are left out of the main series, though
            // they still feed the bid and ask series below.
            List<protobuf.TickEvent> trades = new List<protobuf.TickEvent>();
            foreach (protobuf.TickEvent tickEvent in tickEvents)
            {
                if (tickEvent.HasPrice)
                {
                    trades.Add(tickEvent);
                }
            }
            IDataValueMapping mapping = this.dataSeries.InnerValueMapping;
            // Set on the main series before its points are added; FillQuotes does the same for
            // each quote series.
            this.dataSeries.DisambiguateTimeStamps = true;
            // A trade's price is its last price and the close of its tick (032 reads the one, 023 the other).
            FillPoints(trades.ToArray(), new DataValue[] { DataValue.Last, DataValue.Close },
                t => t.HasVolume, t => t.Volume, t => t.GetFfmTime(),
                (t, values) => values[mapping[DataValue.Last]] = values[mapping[DataValue.Close]] = GetPrice(t.HasPrice, t.Price, t.ExponentPrice), "TickEvent");
            // Overwrites the count FillPoints took from the trades, so it reports all events: 10
            // events of which 6 have a price give 10, not 6.
            receivedCount = tickEvents.Length;

            // With no additional series, or only one, bids and asks are not filled; a third or
            // later series is left untouched.
            if (this.additionalDataSeries != null && this.additionalDataSeries.Length >= 2)
            {
                // GetPrice is called with true because the hasPrice filter has already checked for
                // a bid or ask price; a missing bid or ask volume becomes 0.
                FillQuotes(this.additionalDataSeries[0], tickEvents, t => t.HasBidPrice, t => GetPrice(true, t.BidPrice, t.ExponentBidPrice), t => t.HasBidVolume ? t.BidVolume : 0);
                FillQuotes(this.additionalDataSeries[1], tickEvents, t => t.HasAskPrice, t => GetPrice(true, t.AskPrice, t.ExponentAskPrice), t => t.HasAskVolume ? t.AskVolume : 0);
            }
        }

        /// <summary>
        /// Adds one point per event that has the chosen quote, with a Close column and a Volume
        /// column, walking the array forward, unlike the backward loop of FillPoints.
        /// </summary>
        private void FillQuotes(IDataSeries series, protobuf.TickEvent[] tickEvents, Func<protobuf.TickEvent, bool> hasPrice,
            Func<protobuf.TickEvent, double> getPrice, Func<protobuf.TickEvent, long> getVolume)
        {
            series.DisambiguateTimeStamps = true;
            series.InnerValueMapping.Add(new DataValue[] { DataValue.Close, DataValue.Volume });
            // Looked up once, after the Add, and reused for every point.
            int closeIndex = series.InnerValueMapping[DataValue.Close];
            int negativVolumeCounter = 0;
            bool exceeded;
            foreach (protobuf.TickEvent tickEvent in tickEvents)
            {
                if (hasPrice(tickEvent))
                {
                    double[] values = new double[series.InnerValueMapping.CountWithoutVolume];
                    values[closeIndex] = getPrice(tickEvent);
                    IDataPoint dataPoint = series.CreateDataPoint(this.GetLocalTime(tickEvent.GetFfmTime()), values, GetUlong(getVolume(tickEvent), ref negativVolumeCounter));
                    // Stops at the first point refused because the max count is exceeded; quote
                    // points change neither insertedCount nor receivedCount.
                    if (!AddDataPoint(series, dataPoint, out exceeded) && exceeded)
                    {
                        break;
                    }
                }
            }
            // Negative volumes are reported once per quote series, under the name TickEvent for
            // bids and asks alike.
            TraceIfVolumneNegative("TickEvent", negativVolumeCounter);
        }
    }
}
