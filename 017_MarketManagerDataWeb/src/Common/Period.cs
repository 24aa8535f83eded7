using System;

namespace MarketManager.Data.Common
{
    /// <summary>
    /// A number of time units, e.g. 1 Day or 15 Minute; the aggregation of a time series.
    /// </summary>
    public struct Period
    {
        private TimeUnit type;
        private int value;

        public Period(TimeUnit type, int value)
        {
            this.type = type;
            this.value = value;
        }

        // Settable for the XML serializer, which stores a settlement definition's period.
        public TimeUnit Type
        {
            get { return this.type; }
            set { this.type = value; }
        }

        public int Value
        {
            get { return this.value; }
            set { this.value = value; }
        }

        /// <summary>
        /// The time this period before dateTime; a tick period gives dateTime itself.
        /// </summary>
        public DateTime SubtractFrom(DateTime dateTime)
        {
            switch (this.type)
            {
                case TimeUnit.Second: return dateTime.AddSeconds(-this.value);
                case TimeUnit.Minute: return dateTime.AddMinutes(-this.value);
                case TimeUnit.Hour: return dateTime.AddHours(-this.value);
                case TimeUnit.Day: return dateTime.AddDays(-this.value);
                case TimeUnit.Week: return dateTime.AddDays(-7 * this.value);
                case TimeUnit.Month: return dateTime.AddMonths(-this.value);
                case TimeUnit.Year: return dateTime.AddYears(-this.value);
                default: return dateTime;
            }
        }

        /// <summary>
        /// The aggregation block that holds dateTime, e.g. 10:47 with 15 minutes gives 10:45 to
        /// 11:00; days start at midnight, weeks on Monday, months and years on their first day.
        /// </summary>
        public static void CalculateAggregationBlockDateTimes(DateTime dateTime, Period aggregation, out DateTime from, out DateTime to)
        {
            int n = Math.Max(aggregation.value, 1);
            switch (aggregation.type)
            {
                case TimeUnit.Second:
                    from = dateTime.Date.AddSeconds(Math.Floor(dateTime.TimeOfDay.TotalSeconds / n) * n);
                    to = from.AddSeconds(n);
                    break;
                case TimeUnit.Minute:
                    from = dateTime.Date.AddMinutes(Math.Floor(dateTime.TimeOfDay.TotalMinutes / n) * n);
                    to = from.AddMinutes(n);
                    break;
                case TimeUnit.Hour:
                    from = dateTime.Date.AddHours(Math.Floor(dateTime.TimeOfDay.TotalHours / n) * n);
                    to = from.AddHours(n);
                    break;
                case TimeUnit.Day:
                    from = dateTime.Date;
                    to = from.AddDays(n);
                    break;
                case TimeUnit.Week:
                    from = dateTime.Date.AddDays(-(((int)dateTime.DayOfWeek + 6) % 7));
                    to = from.AddDays(7 * n);
                    break;
                case TimeUnit.Month:
                    from = new DateTime(dateTime.Year, dateTime.Month, 1);
                    to = from.AddMonths(n);
                    break;
                case TimeUnit.Year:
                    from = new DateTime(dateTime.Year, 1, 1);
                    to = from.AddYears(n);
                    break;
                default:
                    from = dateTime;
                    to = dateTime;
                    break;
            }
        }
    }
}
