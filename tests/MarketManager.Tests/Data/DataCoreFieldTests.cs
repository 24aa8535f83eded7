using System;
using System.Reflection;
using MarketManager.Data.Fields;
using Xunit;

namespace MarketManager.Tests.Data
{
    public partial class DataCoreSessionTests
    {
        [Fact]
        public void AQuotationFlagClearedInALaterValueIsNoLongerSet()
        {
            QuotationFlagCache cache = f.DataCore.FieldServer.QuotationFlagCache;
            MethodInfo update = typeof(QuotationFlagCache).GetMethod("Update", BindingFlags.NonPublic | BindingFlags.Instance);
            bool isKnown, isSet;
            // Bit 0 (valid) and bit 34 (an index with constituents), then bit 0 alone.
            update.Invoke(cache, new object[] { "FLAGS.IDX", "AQAAAAQ=" });
            cache.GetInfo("FLAGS.IDX", out isKnown, out isSet, QuotationFlagCache.QuotationFlag.IndexWithConstituents);
            Assert.True(isSet);
            update.Invoke(cache, new object[] { "FLAGS.IDX", "AQAAAAA=" });
            cache.GetInfo("FLAGS.IDX", out isKnown, out isSet, QuotationFlagCache.QuotationFlag.IndexWithConstituents);
            Assert.True(isKnown);
            Assert.False(isSet);
        }
    }
}
