/*
 * Two plain value structs for single timestamped entries: AllValue holds a last price, volume and
 * text tags, while AllValueExtended adds bid and ask sides.
 */
using System;

namespace Galsato.DataAnalyticsXL.Data.Web.Helper
{
    public struct AllValue
    {
        public DateTime time;
        public string highLow;
        public string type;
        public ulong volume;
        public double last;
    }

    public struct AllValueExtended
    {
        public DateTime time;
        /// <summary>
        /// Nullable fields let an entry carry only some of last, bid and ask together with their
        /// volumes.
        /// </summary>
        public double? last;
        public ulong? lastVolume;
        public double? bid;
        public ulong? bidVolume;
        public double? ask;
        public ulong? askVolume;
        public string highLow;
    }
}
