/*
 * Filters points by time of day with both bounds included; the date part of the time stamp is
 * ignored.
 */
using System;
using System.Globalization;
using Raldator.Common.Data;

namespace MarketManager.Core.Xml.Filter
{
    /// <summary>Lets a point pass whose time of day lies between MinTimeSpan and MaxTimeSpan.</summary>
    public class TimeStampFilter : FilterBase
    {
        internal const string KindText = "TIME";

        public TimeStampFilter(TimeSpan minTimeSpan, TimeSpan maxTimeSpan)
        {
            MinTimeSpan = minTimeSpan;
            MaxTimeSpan = maxTimeSpan;
        }

        public TimeSpan MinTimeSpan { get; private set; }

        public TimeSpan MaxTimeSpan { get; private set; }

        public override bool Validate(IDataPoint dataPoint)
        {
            TimeSpan timeOfDay = dataPoint.TimeStamp.TimeOfDay;
            // A range that wraps midnight, such as 22:00:00 to 06:00:00, lets no point pass,
            // because no time of day is both at least 22:00 and at most 06:00.
            return timeOfDay >= MinTimeSpan && timeOfDay <= MaxTimeSpan;
        }

        protected override string Kind { get { return KindText; } }

        /// <summary>
        /// The constant format "c" writes a value such as 09:30:00, which TimeSpan.Parse in
        /// FilterBase reads back.
        /// </summary>
        protected override string MinText { get { return MinTimeSpan.ToString("c", CultureInfo.InvariantCulture); } }

        protected override string MaxText { get { return MaxTimeSpan.ToString("c", CultureInfo.InvariantCulture); } }
    }
}
