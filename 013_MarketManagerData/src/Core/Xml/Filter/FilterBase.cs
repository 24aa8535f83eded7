/*
 * Defines the filter base class and turns filter text back into filter objects. ToString joins a
 * concrete filter's kind code and its two bounds with commas. Parse reads that form back and picks
 * the subclass by the kind code. Both sides use the invariant culture, so a decimal comma from a
 * culture such as German can never split a field.
 */
using System;
using System.Globalization;
using Raldator.Common.Data;

namespace MarketManager.Core.Xml.Filter
{
    /// <summary>
    /// A condition a data point must meet to enter a linked series. Its text form is
    /// "KIND,min,max" (see FilterCollection).
    /// </summary>
    public abstract class FilterBase
    {
        public abstract bool Validate(IDataPoint dataPoint);

        protected abstract string Kind { get; }

        protected abstract string MinText { get; }

        protected abstract string MaxText { get; }

        public override string ToString()
        {
            return Kind + "," + MinText + "," + MaxText;
        }

        /// <summary>Reads one filter's text; null for an unknown kind.</summary>
        internal static FilterBase Parse(string text, IDataValueMapping valueMapping)
        {
            string[] parts = text.Split(',');
            // Exactly three fields are required. A bad number in a field is not caught here, so
            // Parse can also throw from ulong.Parse, double.Parse or TimeSpan.Parse.
            if (parts.Length != 3)
                throw new FormatException("Invalid filter '" + text + "'.");
            switch (parts[0])
            {
                case VolumeRangeFilter.KindText:
                    return new VolumeRangeFilter(ulong.Parse(parts[1], CultureInfo.InvariantCulture), ulong.Parse(parts[2], CultureInfo.InvariantCulture));
                case ValueRangeFilter.KindText:
                    int index;
                    // The price filter reads the value at Close's position in the mapping, or at
                    // position 0 when there is no mapping or Close is not in it.
                    if (valueMapping == null || !valueMapping.TryGetValue(DataValue.Close, out index))
                        index = 0;
                    return new ValueRangeFilter(double.Parse(parts[1], CultureInfo.InvariantCulture), double.Parse(parts[2], CultureInfo.InvariantCulture), index);
                case TimeStampFilter.KindText:
                    return new TimeStampFilter(TimeSpan.Parse(parts[1], CultureInfo.InvariantCulture), TimeSpan.Parse(parts[2], CultureInfo.InvariantCulture));
                default:
                    return null;
            }
        }
    }
}
