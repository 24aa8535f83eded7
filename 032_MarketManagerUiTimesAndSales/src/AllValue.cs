/*
 * Value structs for times-and-sales rows: one for a single trade, and one for a merged row that
 * joins last, bid and ask at one timestamp.
 */
#region Usings

using System;

#endregion

namespace MarketManager.Ui.TimesAndSales
{
    public struct AllValue
    {
        #region Public Members

        public DateTime time;
        public string highLow;
        public string type;
        public ulong volume;
        public double last;

        #endregion
    }

    public struct AllValueExtended
    {
        #region Public Members

        public DateTime time;
        /// <summary>
        /// These are nullable so that a row can leave out any side that has no value at this time.
        /// </summary>
        public double? last;
        public ulong? lastVolume;
        public double? bid;
        public ulong? bidVolume;
        public double? ask;
        public ulong? askVolume;
        public string highLow;

        #endregion
    }
}
