/*
 * Checks a VWAP field that the field server builds from historical ticks. Requesting the VWAP id
 * for a tick period between two times makes the ticks be fetched, and the paired volume field
 * shows when the computation is complete.
 */
using System;
using MarketManager.Data.Common;
using MarketManager.Data.DataLinking;
using MarketManager.Data.Fields;
using MarketManager.Tests.Core;
using Xunit;

namespace MarketManager.Tests.Data
{
    public partial class DataCoreSessionTests
    {
        [Fact]
        public void AVwapIsComputedFromTheTicksOfAClosedPeriodFetchedThroughDataLinkerAndDataPool()
        {
            // Three trades of BMW: 100 x 10, 102 x 30, 101 x 60, a VWAP of (1000 + 3060 + 6060) / 100 = 101.2;
            // the trade before the period stays out.
            CoreFolders.Write(f.Data, "timeseries/BMW.ETR.csv",
                "2026-03-02T08:59:00;90;90;90;90;1000\n" +
                "2026-03-02T09:10:00;100;100;100;100;10\n" +
                "2026-03-02T10:20:00;102;102;102;102;30\n" +
                "2026-03-02T11:30:00;101;101;101;101;60\n");
            DataLinkerInfo info = new DataLinkerInfo(new Period(TimeUnit.Tick, 1), new DateTime(2026, 3, 2, 9, 0, 0), new DateTime(2026, 3, 2, 17, 30, 0));
            // The linker info's text form is part of both field ids, which ties the VWAP and
            // volume fields to the same period.
            string vwap = VwapFieldMetaData.GetId(VwapMode.VWAP, info.ToString());
            string volume = VwapFieldMetaData.GetId(VwapMode.Volume, info.ToString());
            FieldServer fieldServer = f.DataCore.FieldServer;
            object consumer = new object();
            fieldServer.Request(consumer, "BMW.ETR", vwap, true);
            FieldCache cache = fieldServer.FieldCache;
            // Waits for the volume to reach 100, the sum 10 + 30 + 60. A smaller volume would mean
            // not all ticks were in yet, so the VWAP would not be final.
            Assert.NotNull(DataCoreFixture.Wait(() => cache["BMW.ETR", volume].HasValidValue && cache["BMW.ETR", volume].IntegerValue == 100 ? "ok" : null));
            // Compared to six decimal places.
            Assert.Equal(101.2, cache["BMW.ETR", vwap].DoubleValue, 6);
            fieldServer.Release(consumer);
        }
    }
}
