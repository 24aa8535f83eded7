using System;
using System.Collections.ObjectModel;

namespace MarketManager.Ui.Controls
{
    /// <summary>
    /// The clocks of a ClocksControl, kept in the order of their time zones' current UTC offsets
    /// (west to east); clocks of the same offset keep the order they were added in.
    /// </summary>
    public class SortedTimeZones : Collection<LabeledClock>
    {
        protected override void InsertItem(int index, LabeledClock item)
        {
            index = 0;
            while (index < Count && Offset(this[index]) <= Offset(item))
            {
                index++;
            }
            base.InsertItem(index, item);
        }

        private static TimeSpan Offset(LabeledClock clock)
        {
            return clock.City.TimeZone.GetUtcOffset(DateTime.UtcNow);
        }
    }
}
