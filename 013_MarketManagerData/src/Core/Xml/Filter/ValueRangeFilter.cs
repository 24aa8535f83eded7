/*
 * Filters points by one value of the point, read at the index that FilterBase.Parse resolves from
 * the series' value mapping, with both bounds included.
 */
using System.Globalization;
using Raldator.Common.Data;

namespace MarketManager.Core.Xml.Filter
{
    /// <summary>Lets a point pass whose price (close value) lies between MinValue and MaxValue.</summary>
    public class ValueRangeFilter : FilterBase
    {
        internal const string KindText = "PRI";
        /// <summary>
        /// Position of the compared value inside a data point; it is fixed at construction.
        /// </summary>
        private readonly int valueIndex;

        public ValueRangeFilter(double minValue, double maxValue, int valueIndex)
        {
            MinValue = minValue;
            MaxValue = maxValue;
            this.valueIndex = valueIndex;
        }

        public double MinValue { get; private set; }

        public double MaxValue { get; private set; }

        public override bool Validate(IDataPoint dataPoint)
        {
            double value = dataPoint[valueIndex];
            // A NaN value fails both comparisons, so it never passes. With MinValue 10 and
            // MaxValue 20, a value of 20 passes and 20.01 does not.
            return value >= MinValue && value <= MaxValue;
        }

        protected override string Kind { get { return KindText; } }

        protected override string MinText { get { return MinValue.ToString(CultureInfo.InvariantCulture); } }

        protected override string MaxText { get { return MaxValue.ToString(CultureInfo.InvariantCulture); } }
    }
}
