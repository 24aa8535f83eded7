/*
 * Checks that clocks for two cities, given the same UTC instant, convert it through their own time
 * zones.
 */
using System;
using System.Linq;
using MarketManager.Ui.Controls;
using Xunit;

namespace MarketManager.Tests.Ui
{
    public class ClocksTests
    {
        [Fact]
        public void TwoClocksOfDifferentZonesShowTimesThatDifferByTheZonesOffset()
        {
            // As ClocksControl does: one LabeledClock a city, all fed the same time.
            var cities = CityData.All;
            var newYork = new LabeledClock { City = cities.Single(c => c.CityId == Cities.New_York) };
            var tokyo = new LabeledClock { City = cities.Single(c => c.CityId == Cities.Tokyo) };
            // A summer instant is used, so New York is on daylight time.
            var now = new DateTime(2026, 7, 1, 12, 0, 0, DateTimeKind.Utc);
            newYork.Clock.Time = now;
            tokyo.Clock.Time = now;

            // At this instant New York is at UTC−4.
            Assert.Equal(TimeSpan.FromHours(-4), newYork.Clock.TimeZone.GetUtcOffset(now));
            // Tokyo is at UTC+9 all year, so 9 − (−4) = 13 hours between the two shown times.
            Assert.Equal(TimeSpan.FromHours(13), tokyo.Clock.DisplayTime - newYork.Clock.DisplayTime);
        }
    }
}
