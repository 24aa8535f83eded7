/*
 * Stores one date's volume aggregation as read-only fields: total and block-trade volumes for call
 * options, put options and futures. Each value is copied from the generated element, with missing
 * nullable decimals turned into zero.
 */
using System;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

namespace MarketManager.Data.Web.XmlInterface {
    public class OctopusVolumeInfoRecord {
        public readonly DateTime Date;
        public readonly long TotalCallOptions;
        public readonly long TotalPutOptions;
        public readonly long TotalFutures;
        public readonly long BlockTradesCallOptions;
        public readonly long BlockTradesPutOptions;
        public readonly long BlockTradesFutures;

        internal OctopusVolumeInfoRecord(VolumeAggregationTimeseriesElement element) {
            Date = element.date;
            TotalCallOptions = GetLong(element.totalVolumeCall);
            TotalPutOptions = GetLong(element.totalVolumePut);
            TotalFutures = GetLong(element.totalVolumeFutures);
            BlockTradesCallOptions = GetLong(element.totalBlockTradeVolumeCall);
            BlockTradesPutOptions = GetLong(element.totalBlockTradeVolumePut);
            BlockTradesFutures = GetLong(element.totalBlockTradeVolumeFutures);
        }


        /// <summary>
        /// Null gives 0. The explicit cast drops the fraction toward zero, so 12.9 gives 12, and a
        /// value outside the long range throws OverflowException.
        /// </summary>
        private static long GetLong(decimal? value) {
            if (value != null) {
                return (long) value;
            }
            return 0L;
        }
    }
}
