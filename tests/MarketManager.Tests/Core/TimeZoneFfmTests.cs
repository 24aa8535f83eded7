/*
 * Checks the conversion from UTC to Frankfurt local time around the spring and autumn switches:
 * one hour ahead in winter and two hours ahead in summer.
 */
using System;
using MarketManager.Core.TimeZone;
using Xunit;

namespace MarketManager.Tests.Core
{
    public class TimeZoneFfmTests
    {
        [Fact]
        public void FrankfurtTimeSwitchesOnTheLastSundaysOfMarchAndOctober()
        {
            // In winter, 12:00 UTC is 13:00 local time.
            Assert.Equal(new DateTime(2024, 1, 15, 13, 0, 0), TimeZoneFfm.GetLocalTime(new DateTime(2024, 1, 15, 12, 0, 0)));
            // 2024: summer time from Sunday 31 March 01:00 UTC to Sunday 27 October 01:00 UTC.
            Assert.Equal(new DateTime(2024, 3, 31, 1, 59, 0), TimeZoneFfm.GetLocalTime(new DateTime(2024, 3, 31, 0, 59, 0)));
            // At 01:00 UTC the local clock jumps from 01:59 straight to 03:00, so no 02:xx local
            // time is produced that morning.
            Assert.Equal(new DateTime(2024, 3, 31, 3, 0, 0), TimeZoneFfm.GetLocalTime(new DateTime(2024, 3, 31, 1, 0, 0)));
            Assert.Equal(new DateTime(2024, 7, 1, 14, 0, 0), TimeZoneFfm.GetLocalTime(new DateTime(2024, 7, 1, 12, 0, 0)));
            Assert.Equal(new DateTime(2024, 10, 27, 2, 59, 0), TimeZoneFfm.GetLocalTime(new DateTime(2024, 10, 27, 0, 59, 0)));
            // At the autumn switch, 01:00 UTC maps to 02:00 local time, an hour earlier than the
            // 02:59 produced a minute before.
            Assert.Equal(new DateTime(2024, 10, 27, 2, 0, 0), TimeZoneFfm.GetLocalTime(new DateTime(2024, 10, 27, 1, 0, 0)));
        }
    }
}
