/*
 * Checks the special-date filters of SortableHistoryValues as parsed from the advanced-options
 * text. Days builds a list of values from date strings, keeping the given order. Filtered parses
 * the DATE option into a filter, applies it, and renders the kept dates as day strings for
 * comparison.
 */
using System;
using System.Linq;
using Galsato.DataAnalyticsXL.Data.Web.Data;
using Galsato.DataAnalyticsXL.Data.Web.Parameters;
using Xunit;

namespace MarketManager.Tests.Xl
{
    public class HistoryValuesTests
    {
        private static SortableHistoryValues Days(params string[] days)
        {
            SortableHistoryValues values = new SortableHistoryValues();
            foreach (string day in days)
            {
                values.ValueList.Add(new HistoryValues { time = DateTime.Parse(day) });
            }
            return values;
        }

        private static string[] Filtered(SortableHistoryValues values, string advancedOptions)
        {
            SpecialDateEnum filter = HistoryParameterSet.GetSpecialDateFromAdvancedOptions(advancedOptions);
            // Formatting each kept value as year-month-day makes the comparison independent of
            // culture and of the time of day.
            return values.SpecialDateFilteredValues(filter).ValueList.Select(v => v.time.ToString("yyyy-MM-dd")).ToArray();
        }

        [Fact]
        public void FirstDayOfQuarterAndOfYearIncludeTheOpeningPeriod()
        {
            SortableHistoryValues values = Days("2023-12-28", "2024-01-02", "2024-02-14", "2024-04-02", "2024-05-10", "2024-07-01", "2024-07-02");

            // The quarter filter keeps the first value of each quarter present, plus the last
            // value of the previous year as the opening point. The two other values in each
            // quarter are dropped. The year filter keeps only that opening point and the first
            // value of the year.
            Assert.Equal(new[] { "2023-12-28", "2024-01-02", "2024-04-02", "2024-07-01" }, Filtered(values, "DATE:{FDOQ}"));
            Assert.Equal(new[] { "2023-12-28", "2024-01-02" }, Filtered(values, "DATE:{FDOY}"));
        }
    }
}
