/*
 * Filters points by their unsigned volume under the text code VOL, so "VOL,1000,5000" parses to
 * the bounds 1000 and 5000.
 */
using System.Globalization;
using Raldator.Common.Data;

namespace MarketManager.Core.Xml.Filter
{
    /// <summary>Lets a point pass whose volume lies between MinValue and MaxValue (both included).</summary>
    public class VolumeRangeFilter : FilterBase
    {
        internal const string KindText = "VOL";

        public VolumeRangeFilter(ulong minValue, ulong maxValue)
        {
            MinValue = minValue;
            MaxValue = maxValue;
        }

        public ulong MinValue { get; private set; }

        public ulong MaxValue { get; private set; }

        public override bool Validate(IDataPoint dataPoint)
        {
            // With bounds 1000 and 5000, volumes 1000 and 5000 pass and 5001 fails. If MinValue
            // exceeds MaxValue, no volume passes.
            return dataPoint.Volume >= MinValue && dataPoint.Volume <= MaxValue;
        }

        protected override string Kind { get { return KindText; } }

        protected override string MinText { get { return MinValue.ToString(CultureInfo.InvariantCulture); } }

        protected override string MaxText { get { return MaxValue.ToString(CultureInfo.InvariantCulture); } }
    }
}
