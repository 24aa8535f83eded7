/*
 * Holds the settings of one time-series request (instrument, security type, range, aggregation,
 * value kind) and turns the binary response into points of an IDataSeries. A fill goes through
 * FillDataSeriesInternal, which calls FillDataSeries under canceledLock only while the request is
 * not canceled, and then raises DataSeriesFilled. The BinaryTimeseries overload of FillDataSeries
 * Base64-decodes and gunzips the payload and reads protobuf items of the response's TickType. It
 * hands them to a per-type method that adds points and updates receivedCount, insertedCount and
 * maxCountExceeded. Static helpers build ISO 8601 duration strings from a TimeUnit and value, and
 * pick the value kind from the security type.
 */
using System;
using Raldator.Common.Data;
using MarketManager.Core;
using MarketManager.Core.TimeZone;
using MarketManager.Data;
using MarketManager.Data.Common;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;
using System.Collections.Generic;
using System.IO.Compression;
using System.IO;

namespace MarketManager.Data.Web.XmlInterface
{
    public abstract partial class TimeSeriesParameters : InstrumentRequestParametersBase
    {
        #region fields
        protected DateTime startDateTime;
        protected DateTime endDateTime;
        protected Period aggregation;
        protected TimeSeriesValues timeSeriesValues;
        protected bool ignoreCount;
        protected int aggregateCount;
        /// <summary>
        /// Target series of a fill; the tick fill methods below read this field rather than a
        /// parameter, so it has to be set before they run.
        /// </summary>
        protected IDataSeries dataSeries = null;
        protected IDataSeries[] additionalDataSeries = null;
        /// <summary>
        /// Written during a fill: FillDataSeriesInternal passes these fields as the out arguments
        /// of FillDataSeries, and the per-type fill methods also update them directly.
        /// </summary>
        protected int receivedCount = 0;
        protected int insertedCount = 0;
        protected bool maxCountExceeded = false;
        #endregion

        #region constructors
        public TimeSeriesParameters(string id, string instrument, SecType secType, DateTime startDateTime, DateTime endDateTime, Period aggregation, TimeSeriesValues timeSeriesValues, bool ignoreCount, int aggregateCount, IDataSeries dataSeries)
            : base(id, instrument)
        {
            // secType is declared outside this class; the SecType property exposes it.
            this.secType = secType;
            this.startDateTime = startDateTime;
            this.endDateTime = endDateTime;
            this.aggregation = aggregation;
            this.timeSeriesValues = timeSeriesValues;
            this.ignoreCount = ignoreCount;
            this.dataSeries = dataSeries;
            this.aggregateCount = aggregateCount;
        }
        #endregion

        #region public events
        /// <summary>
        /// Raised after a fill that was not skipped by cancellation and was asked to report, even
        /// when the fill itself failed.
        /// </summary>
        public event EventHandler DataSeriesFilled;
        #endregion
        
        #region event raising
        /// <summary>
        /// An exception from any subscriber is caught and only logged, so it never reaches the fill
        /// path; later subscribers in the invocation list are then not called.
        /// </summary>
        protected void OnDataSeriesFilled()
        {
            try
            {
                if (DataSeriesFilled != null)
                {
                    DataSeriesFilled(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info("TimeSeriesParameters: Fehler in OnDataSeriesFilled (" + ex.Message + ex.StackTrace + ").");
            }
        }
        #endregion

        #region properties
        public SecType SecType
        {
            get { return this.secType; }
        }

        public DateTime StartDateTime
        {
            get { return this.startDateTime; }
        }

        public DateTime EndDateTime
        {
            get { return this.endDateTime; }
        }

        public Period Aggregation
        {
            get { return this.aggregation; }
        }

        /// <summary>
        /// ISO 8601 duration for the stored period after GetAggregation's rounding, e.g. a 7-minute
        /// period becomes "PT6M".
        /// </summary>
        protected string AggregationString
        {
            get { return GetAggregation(this.aggregation.Type, this.aggregation.Value); }
        }

        public TimeSeriesValues TimeSeriesValues
        {
            get { return this.timeSeriesValues; }
        }

        public bool IgnoreCount
        {
            get { return this.ignoreCount; }
        }

        public IDataSeries DataSeries
        {
            get { return this.dataSeries; }
        }

        public int AggregateCount
        {
            get { return this.aggregateCount; }
        }

        public virtual int ReceivedCount
        {
            get { return this.receivedCount; }
        }

        public virtual int InsertedCount
        {
            get { return this.insertedCount; }
        }

        /// <summary>
        /// Always false in this class; derived classes can override it.
        /// </summary>
        public virtual bool InsertedCountExceeded
        {
            get { return false; }
        }

        public virtual bool MaxCountExceeded
        {
            get { return this.maxCountExceeded; }
        }
        #endregion

        #region protected methods
        /// <summary>
        /// Holds canceledLock for the whole fill, so Cancel, which takes the same lock, cannot run
        /// in the middle of it, and a canceled request is neither filled nor reported. An exception
        /// from FillDataSeries is logged and the event is still raised when callDataSeriesFilled is
        /// true. Subscribers then see whatever points were added before the failure.
        /// </summary>
        protected virtual void FillDataSeriesInternal(IDataSeries dataSeries, Timeseries timeSeries, bool ignoreCount, bool ignoreTradeIdentifier, bool callDataSeriesFilled)
        {
            lock (this.canceledLock)
            {
                if (!this.Canceled)
                {
                    try
                    {
                        // The out arguments are the instance fields, so the counts and the limit
                        // flag exposed by the properties come from this call.
                        this.FillDataSeries(dataSeries, timeSeries, ignoreCount, ignoreTradeIdentifier, out this.receivedCount, out this.insertedCount, out this.maxCountExceeded);
                    }
                    catch (Exception ex)
                    {
                        AppUtils.Logger.Info("TimeSeriesParameters: Fehler beim Befüllen der DataSeries (" + ex.Message + ex.StackTrace + ").");
                    }

                    if (callDataSeriesFilled)
                    {
                        this.OnDataSeriesFilled();
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when the value divides the day evenly. For example 7 minutes gives
        /// 1440 % 7 = 5, so false; 15 minutes gives true. Every other unit always returns true. A
        /// value of zero throws DivideByZeroException.
        /// </summary>
        public static bool IsValidAggregation(TimeUnit aggregationType, int aggregationValue)
        {
            switch (aggregationType)
            {
                case TimeUnit.Second:
                    int secondsPerDay = 24 * 60 * 60;
                    return (secondsPerDay % aggregationValue) == 0;
                case TimeUnit.Minute:

                    int minutesPerDay = 24 * 60;
                    return (minutesPerDay % aggregationValue) == 0;
                case TimeUnit.Hour:
                    int hoursPerDay = 24;
                    return (hoursPerDay % aggregationValue) == 0;
                default:
                    return true;
            }
        }        


        /// <summary>
        /// Builds an ISO 8601 duration string. For seconds, minutes and hours, the value is lowered
        /// one step at a time until it divides the day. For example, 7 minutes gives 1440 % 7 = 5,
        /// then 1440 % 6 = 0, so the result is "PT6M"; 5 hours gives "PT4H". Day, week, month and
        /// year values are used as given. Tick gives "PT0S", and any other unit gives an empty
        /// string.
        /// </summary>
        public static string GetAggregation(TimeUnit aggregationType, int aggregationValue)
        {
            string myAggregation = "";
            switch (aggregationType)
            {
                case TimeUnit.Tick:
                    myAggregation = "PT0S";
                    break;
                case TimeUnit.Second:
                    int secondsPerDay = 24 * 60 * 60;
                    // A value larger than the day walks down to the day itself, e.g. 90000 seconds
                    // ends at "PT86400S"; a value of zero throws DivideByZeroException on the
                    // first modulo.
                    while ((secondsPerDay % aggregationValue) > 0)
                        aggregationValue--;
                    myAggregation = "PT" + aggregationValue.ToString() + "S";
                    break;
                case TimeUnit.Minute:
                    int minutesPerDay = 24 * 60;
                    while ((minutesPerDay % aggregationValue) > 0)
                        aggregationValue--;
                    myAggregation = "PT" + aggregationValue.ToString() + "M";
                    break;
                case TimeUnit.Hour:
                    int hoursPerDay = 24;
                    while ((hoursPerDay % aggregationValue) > 0)
                        aggregationValue--;
                    myAggregation = "PT" + aggregationValue.ToString() + "H";
                    break;
                case TimeUnit.Day:
                    myAggregation = "P" + aggregationValue.ToString() + "D";
                    break;
                case TimeUnit.Week:
                    myAggregation = "P" + aggregationValue.ToString() + "W";
                    break;
                case TimeUnit.Month:
                    // Month and minute share the letter M; only the T after P marks the time part,
                    // so "P1M" is one month and "PT1M" one minute.
                    myAggregation = "P" + aggregationValue.ToString() + "M";
                    break;
                case TimeUnit.Year:
                    myAggregation = "P" + aggregationValue.ToString() + "Y";
                    break;
            }

            return myAggregation;
        }

        /// <summary>
        /// Resolves the value kind in place. The tick string "PT0S" from GetAggregation forces Tick
        /// whatever was passed in. Otherwise a DetermineBySecType input is replaced from secType:
        /// Unknown stays Unknown, Fund gives Fund, Indicator gives OHLC and every other type gives
        /// OHLCV. Any other input is kept.
        /// </summary>
        public static bool GetTimeSeriesValues(string aggregation, SecType secType, ref TimeSeriesValues timeSeriesValues)
        {
            if (aggregation == "PT0S")
            {
                timeSeriesValues = TimeSeriesValues.Tick;
            }
            else if (timeSeriesValues == TimeSeriesValues.DetermineBySecType)
            {
                if (secType == SecType.Unknown)
                {
                    timeSeriesValues = TimeSeriesValues.Unknown;
                }
                else
                {
                    switch (secType)
                    {
                        case SecType.Fund:
                            timeSeriesValues = TimeSeriesValues.Fund;
                            break;

                        case SecType.Indicator:
                            timeSeriesValues = TimeSeriesValues.OHLC;
                            break;

                        default:
                            timeSeriesValues = TimeSeriesValues.OHLCV;
                            break;
                    }
                }
            }


            return (timeSeriesValues != TimeSeriesValues.DetermineBySecType);
        }

        /// <summary>
        /// Negative values are counted in negativNullableCounter and then treated as missing, and a
        /// missing value becomes 0: -5 returns 0 and raises the counter by one, 42 returns 42.
        /// </summary>
        private static UInt64 GetUlong(Int64? nullable, ref int negativNullableCounter)
        {
            if (nullable < 0)
            {
                nullable = null;
                negativNullableCounter++;
            }

            return (nullable.HasValue ? (UInt64)nullable.Value : 0);
        }

        /// <summary>
        /// A missing value becomes NaN instead of 0, so it stays distinguishable from a real zero.
        /// </summary>
        private static double GetDouble(decimal? nullable)
        {
            return (nullable.HasValue ? (double)nullable.Value : double.NaN);
        }

        private static double GetDouble(Int64? nullable)
        {
            return (nullable.HasValue ? nullable.Value : double.NaN);
        }

        /// <summary>
        /// Returns true only when the point was added. The limit is checked before adding and is
        /// also caught as an exception from Add; both cases set maxCountExceeded so that callers
        /// stop. Any other failure is logged with the point's timestamp and returns false with the
        /// flag unset, so callers skip that point and go on.
        /// </summary>
        private static bool AddDataPoint(IDataSeries dataSeries, IDataPoint dataPoint, out bool maxCountExceeded)
        {
            maxCountExceeded = false;

            if ((dataSeries.IsMaxCountLimitReached))
            {
                maxCountExceeded = true;
                return false;
            }

            try
            {
                dataSeries.Add(dataPoint);

                return true;
            }
            catch (DataSeriesMaxCountExceededException)
            {
                maxCountExceeded = true;
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info("TimeSeriesParameters: Einfügen eines Datenpunktes fehlgeschlagen: " + dataPoint.TimeStamp.ToString() + " (" + ex.ToString() + ").");
            }

            return false;
        }

        /// <summary>
        /// Nothing is added when protobufNumItems is null or not positive, or the payload string is
        /// empty; the counters then stay at their reset values. Otherwise the payload is
        /// Base64-decoded, gunzipped and read with the announced item count, and the type named by
        /// TickType selects the branch.
        /// </summary>
        private void FillDataSeries(IDataSeries dataSeries, BinaryTimeseries timeSeries, bool ignoreCount, bool ignoreTradeIdentifier, out int receivedCount, out int insertedCount, out bool maxCountExceeded)
        {

            Type tickType = timeSeries.TickType;
            // The out parameters are reset first; when they are the instance fields, the per-type
            // methods below then increase those same fields.
            receivedCount = 0;
            insertedCount = 0;
            maxCountExceeded = false;


            int protobufNumItems=0;
            if (timeSeries.protobufNumItems != null)
            {
             protobufNumItems = (int)timeSeries.protobufNumItems;
            }

            if (protobufNumItems > 0)
            {
                string dataString = timeSeries.protobuf;

                if (!string.IsNullOrEmpty(dataString))
                {
                    try
                    {
                        byte[] zipdata = Convert.FromBase64String(dataString);

                        byte[] data = Decompress(zipdata);
                        using (var mem = new MemoryStream(data))
                        {
                            mem.Position = 0;

                            // Every branch follows one pattern. It sizes an array to the announced
                            // count and shares one TickElementDataTypeState across all items of
                            // the response. Each decoded item passes through state.Merge before
                            // the result is stored at the next index.
                            if (tickType == typeof(protobuf.Ohlcv))
                            {
                                // ======= Ohlcv =====================
                                protobuf.Ohlcv[] ticks = new protobuf.Ohlcv[int.Parse(timeSeries.protobufNumItems.ToString())];

                                ProtobufDeserializer deserializer = new ProtobufDeserializer(mem, int.Parse(timeSeries.protobufNumItems.ToString()), ProtobufDeserializer.Type.Ohlcv);

                                TickElementDataTypeState state = new TickElementDataTypeState();

                                int n = 0;
                                while (deserializer.HasNext())
                                {
                                    var tick = (protobuf.Ohlcv)deserializer.Next();
                                    var result = state.Merge(tick);
                                    ticks[n] = result;
                                    n++;
                                }

                                FillTimeSeriesParamaterOhlcv(ticks, timeSeries);
                            }
                            else if (tickType == typeof(protobuf.FundPrice))
                            {
                                // ======= FundPrice =====================
                                protobuf.FundPrice[] ticks = new protobuf.FundPrice[int.Parse(timeSeries.protobufNumItems.ToString())];

                                ProtobufDeserializer deserializer = new ProtobufDeserializer(mem, int.Parse(timeSeries.protobufNumItems.ToString()), ProtobufDeserializer.Type.FundPrice);

                                TickElementDataTypeState state = new TickElementDataTypeState();

                                int n = 0;
                                while (deserializer.HasNext())
                                {
                                    var tick = (protobuf.FundPrice)deserializer.Next();
                                    var result = state.Merge(tick);
                                    ticks[n] = result;
                                    n++;
                                }

                                FillTimeSeriesParameterFund(ticks, timeSeries);
                            }
                            else if (tickType == typeof(protobuf.Tick))
                            {
                                // ======= Tick =====================
                                protobuf.Tick[] ticks = new protobuf.Tick[int.Parse(timeSeries.protobufNumItems.ToString())];

                                ProtobufDeserializer deserializer = new ProtobufDeserializer(mem, int.Parse(timeSeries.protobufNumItems.ToString()), ProtobufDeserializer.Type.Tick);

                                TickElementDataTypeState state = new TickElementDataTypeState();

                                int n = 0;
                                while (deserializer.HasNext())
                                {
                                    var tick = (protobuf.Tick)deserializer.Next();
                                    var result = state.Merge(tick);
                                    ticks[n] = result;
                                    n++;
                                }
                                FillTimeSeriesParameterTick(ticks, timeSeries, ignoreTradeIdentifier);
                            }
                            else if (tickType == typeof(protobuf.TickEvent))
                            {
                                // ======= TickEvent =====================
                                protobuf.TickEvent[] ticks = new protobuf.TickEvent[int.Parse(timeSeries.protobufNumItems.ToString())];

                                ProtobufDeserializer deserializer = new ProtobufDeserializer(mem, int.Parse(timeSeries.protobufNumItems.ToString()), ProtobufDeserializer.Type.TickEvent);

                                TickElementDataTypeState state = new TickElementDataTypeState();

                                int n = 0;
                                while (deserializer.HasNext())
                                {
                                    var tick = (protobuf.TickEvent)deserializer.Next();
                                    var result = state.Merge(tick);
                                    ticks[n] = result;
                                    n++;
                                }
                                FillTimeSeriesParamaterTickEvent(ticks, timeSeries, ignoreTradeIdentifier);
                            }
                            else
                            {
                                AppUtils.Logger.Info("The request type: '" + tickType.ToString() + " is not supported.");
                                // The NotSupportedException is caught by the handler below and
                                // logged a second time, so the method returns normally with
                                // nothing added.
                                throw new NotSupportedException("The request type: '" + tickType.ToString() + " is not supported.");
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        // Decoding errors, more items than the array holds, and exceptions from
                        // the per-type methods all end here. They are logged and not rethrown, and
                        // points added before the failure stay in the series.
                        AppUtils.Logger.Info("Style: Deserialisierung fehlgeschlagen (" + ex.Message + ").");
                    }
                }
            }
        }

        /// <summary>
        /// When the series has a MaxCount and the array is longer, only the last MaxCount elements
        /// are kept and maxCountExceeded is set; e.g. 1000 events with MaxCount 800 copy elements
        /// 200 to 999. Without a MaxCount, or for a null array, the array is passed on unchanged.
        /// </summary>
        private void FillTimeSeriesParamaterTickEvent(protobuf.TickEvent[] tickEventArr, BinaryTimeseries timeSeries, bool ignoreTradeIdentifier)
        {
            protobuf.TickEvent[] tickEventArrTemp = tickEventArr;

            if (tickEventArr != null && this.dataSeries.MaxCount.HasValue && (tickEventArr.Length > this.dataSeries.MaxCount.Value))
            {
                int maxCount = this.dataSeries.MaxCount.Value;
                long offset = tickEventArr.Length - maxCount;
                tickEventArrTemp = new protobuf.TickEvent[maxCount];
                Array.Copy(tickEventArr, offset, tickEventArrTemp, 0, maxCount);
                this.maxCountExceeded = true;
            }
            InternalFillTimeSeriesParamaterTickEvent(tickEventArrTemp);

        }

        /// <summary>
        /// Walks the array from its last element to its first, so when the series reaches its
        /// limit, the elements nearer the start are the ones left out.
        /// </summary>
        private void FillTimeSeriesParameterTick(protobuf.Tick[] ticks, Timeseries timeSeries, bool ignoreTradeIdentifier)
        {
            this.dataSeries.DisambiguateTimeStamps = true;
            int lastIndex = -1;
            if (ticks != null)
            {
                // Counts every tick in the response, including those later skipped by a failed add
                // or cut off by the limit.
                receivedCount = ticks.Length;
                // Volume becomes part of the value mapping only if at least one tick carries a
                // volume; otherwise every point gets volume 0.
                bool withVolumes = false;
                foreach (protobuf.Tick tick in ticks)
                {
                    if (tick.HasVolume)
                    {
                        withVolumes = true;
                        break;
                    }
                }

                // Values in each point are ordered Close, then TradeIdentifier unless ignored,
                // then Volume if present; the indexes used below are read back from
                // InnerValueMapping rather than assumed.
                List<DataValue> innerValueMapping = new List<DataValue>();
                innerValueMapping.Add(DataValue.Close);
                if (!ignoreTradeIdentifier)
                    innerValueMapping.Add(DataValue.TradeIdentifier);

                if (withVolumes)
                    innerValueMapping.Add(DataValue.Volume);


                this.dataSeries.InnerValueMapping.Add(innerValueMapping.ToArray());

                lastIndex = this.dataSeries.InnerValueMapping[DataValue.Close];

                // When trade identifiers are wanted but AppUtils.TradeIdentifiers is null, the
                // TradeIdentifier slot still exists in the mapping and stays 0.
                int tradeIdIndex = -1;
                if (!ignoreTradeIdentifier && AppUtils.TradeIdentifiers != null)
                {
                    tradeIdIndex = this.dataSeries.InnerValueMapping[DataValue.TradeIdentifier];
                }

                bool exitbecauseofMaxNumbers = false;
                // Groups ticks with equal timestamps. Starting at i, earlier neighbours with the
                // same time are inserted at the front and i moves back over them, so each group
                // keeps its original order. For example, times t1, t2, t2, t3 are handled as [t3],
                // then [t2, t2], then [t1].
                for (int i = ticks.Length - 1; i >= 0; i--)
                {
                    DateTime ticktime = ticks[i].GetFfmTime();

                    // get all ticks that have the same tick-time
                    List<protobuf.Tick> tickList = new List<protobuf.Tick>();
                    tickList.Add(ticks[i]);
                    while (i > 0 && ticks[i - 1].GetFfmTime().CompareTo(ticktime) == 0)
                    {
                        tickList.Insert(0, ticks[--i]);
                    }

                    foreach (var tick in tickList)
                    {

                        // Volume has no slot here; it is passed separately to CreateDataPoint,
                        // which is why the array is sized by CountWithoutVolume.
                        double[] innerValues = new double[this.dataSeries.InnerValueMapping.CountWithoutVolume];
                        decimal? nullableDecimal;
                        nullableDecimal = null;
                        if (tick.HasPrice)
                        {
                            // The price arrives as a scaled integer: Price 12345 with
                            // ExponentPrice 2 gives 123.45. A tick without a price gets NaN
                            // through GetDouble.
                            nullableDecimal = new decimal((double)tick.Price / Math.Pow(10, (double)tick.ExponentPrice));
                        }



                        innerValues[lastIndex] = GetDouble(nullableDecimal);

                        if (tradeIdIndex > -1)
                        {
                            if (tick.HasTradeIdentifier)
                            {
                                innerValues[tradeIdIndex] = AppUtils.TradeIdentifiers[tick.TradeIdentifier];
                            }
                        }

                        UInt64 volume = 0;
                        if (withVolumes && tick.HasVolume)
                        {
                            volume = (UInt64)tick.Volume;
                        }



                        DateTime localTime = this.GetLocalTime(tick.GetFfmTime());
                        IDataPoint dataPoint = dataSeries.CreateDataPoint(localTime, innerValues, volume);
                        // A point rejected for any reason other than the limit is skipped.
                        // Reaching the limit ends both the group loop and the outer loop, which
                        // leaves out every tick at a lower index.
                        if (AddDataPoint(dataSeries, dataPoint, out maxCountExceeded))
                        {
                            insertedCount++;
                        }
                        else if (maxCountExceeded)
                        {
                            exitbecauseofMaxNumbers = true;
                            break;
                        }
                    }

                    if (exitbecauseofMaxNumbers)
                    {
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Copies the input into a stream and reads the GZip data in 64-byte chunks until Read
        /// returns 0, so the result holds the whole decompressed payload. Input that is not valid
        /// GZip makes Read throw, and FillDataSeries catches and logs it.
        /// </summary>
        public byte[] Decompress(byte[] data)
        {
            MemoryStream compressedStream = new MemoryStream();
            compressedStream.Write(data, 0, data.Length);
            compressedStream.Position = 0;
            GZipStream decompressionStream = new GZipStream(compressedStream, CompressionMode.Decompress, true);
            MemoryStream decompressed = new MemoryStream();
            byte[] buffer = new byte[64];
            var readCount = -1;
            readCount = decompressionStream.Read(buffer, 0, buffer.Length);
            while (readCount > 0)
            {
                decompressed.Write(buffer, 0, readCount);
                readCount = decompressionStream.Read(buffer, 0, buffer.Length);
            }
            decompressionStream.Close();
            return decompressed.ToArray();
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Holds canceledLock while canceling, so a fill of this instance cannot be in progress
        /// meanwhile. It then cancels each additional request that is itself a
        /// TimeSeriesParameters; other additional requests are left alone.
        /// </summary>
        public override void Cancel()
        {
            lock (this.canceledLock)
            {
                base.Cancel();
                if (this.additionalParameters != null)
                {
                    foreach (RequestParametersBase additionalparameter in this.additionalParameters)
                    {
                        if (additionalparameter is TimeSeriesParameters)
                        {
                            ((TimeSeriesParameters)additionalparameter).Cancel();
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Tick timestamps pass through this conversion before their points are created.
        /// </summary>
        private DateTime GetLocalTime(DateTime dateTime)
        {
            return TimeZoneFfm.GetLocalTime(dateTime);
        }

        /// <summary>
        /// Equal when year, month, day, hour, minute and second all match; milliseconds and smaller
        /// parts are ignored, so 10:00:05.100 and 10:00:05.900 compare equal.
        /// </summary>
        private bool CompareDateTimeBasedOnSecondsAccuracy(DateTime d1, DateTime d2)
        {
            if (((d1.Second == d2.Second) && (d1.Minute == d2.Minute) && (d1.Hour == d2.Hour) && (d1.Day == d2.Day) && (d1.Month == d2.Month) && (d1.Year == d2.Year)))
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Takes the point found with TimeStampMatchType.Earlier for the reference plus one second
        /// in each of the trade, bid and ask series. It keeps the latest of those that fall in the
        /// reference's second and are not before it. The result is 0 when none qualifies, otherwise
        /// the tick distance from the reference plus one, so an exact match gives 1. For example,
        /// reference 10:00:05.200 with a bid at 10:00:05.700 gives 5000000 + 1 = 5000001.
        /// </summary>
        private long FindCurrentAdditionalTickForTickEvent(DateTime referenceDateTime, IDataSeries tradeDataSeries, IDataSeries bidDataSeries, IDataSeries askDataSeries)
        {
            long Index = 0;
            bool replaceFlag = false;
            DateTime currentMaxDateTime = referenceDateTime;

            //add seconds to check whether exact match exists, or last-but-one if not
            DateTime newReferenceDateTime = referenceDateTime.AddSeconds(1);


            int tradeIndex = tradeDataSeries.Find(newReferenceDateTime, TimeStampMatchType.Earlier);
            int bidIndex = bidDataSeries.Find(newReferenceDateTime, TimeStampMatchType.Earlier);
            int askIndex = askDataSeries.Find(newReferenceDateTime, TimeStampMatchType.Earlier);

            // A negative index means nothing was found; DateTime.MinValue then fails the
            // same-second test below for any ordinary reference, so that series is ignored.
            DateTime currTradeDateTime = tradeIndex >= 0 ? tradeDataSeries[tradeIndex].TimeStamp : DateTime.MinValue;
            DateTime currBidDateTime = bidIndex >= 0 ? bidDataSeries[bidIndex].TimeStamp : DateTime.MinValue;
            DateTime currAskDateTime = askIndex >= 0 ? askDataSeries[askIndex].TimeStamp : DateTime.MinValue;


            // currentMaxDateTime only moves forward within the same second, so the bid and ask
            // checks compare against the latest match so far; an equal timestamp still counts as a
            // match.
            if (CompareDateTimeBasedOnSecondsAccuracy(currentMaxDateTime, currTradeDateTime))
            {
                if (currentMaxDateTime <= currTradeDateTime)
                {
                    currentMaxDateTime = currTradeDateTime;
                    replaceFlag = true;
                }
            }



            if (CompareDateTimeBasedOnSecondsAccuracy(currentMaxDateTime, currBidDateTime))
            {
                if (currentMaxDateTime <= currBidDateTime)
                {
                    currentMaxDateTime = currBidDateTime;
                    replaceFlag = true;
                }
            }




            if (CompareDateTimeBasedOnSecondsAccuracy(currentMaxDateTime, currAskDateTime))
            {
                if (currentMaxDateTime <= currAskDateTime)
                {
                    currentMaxDateTime = currAskDateTime;
                    replaceFlag = true;
                }
            }

            if (replaceFlag == true)
            {
                Index = currentMaxDateTime.Ticks - referenceDateTime.Ticks + 1;
            }
            return Index;
        }

        /// <summary>
        /// Writes a log entry only when the counter is above zero.
        /// </summary>
        private static void TraceIfVolumneNegative(string volumeTypeString, int negativVolumeCounter)
        {
            if (negativVolumeCounter > 0)
            {
                AppUtils.Logger.Info(string.Format("TimeSeriesParameters {0}: Insgesamt {1} Werte mit negtativen Volumen.", volumeTypeString, negativVolumeCounter));
            }
        }
    }
}
