/*
 * Checks the derived last-price fields: 102001 holds the price, and 102002 holds the id of the
 * field it was taken from. Both are looked up for an instrument that has a last price and for a
 * bond that has only a previous close.
 */
using MarketManager.Data.Fields;
using Xunit;

namespace MarketManager.Tests.Data
{
    public partial class DataCoreSessionTests
    {
        [Fact]
        public void TheLastPriceIsTakenFromTheFirstOfItsPriorityFieldsThatHoldsAValue()
        {
            // Config/LastPriceFieldIds.xml: the last price (80) before the previous close (122).
            // BMW has a last price; the bond has only a previous close.
            FieldServer fieldServer = f.DataCore.FieldServer;
            object consumer = new object();
            foreach (string instrument in new[] { "BMW.ETR", "BOND.ETR" })
            {
                fieldServer.Request(consumer, instrument, "102001", true);
                fieldServer.Request(consumer, instrument, "102002", true);
            }
            FieldCache cache = fieldServer.FieldCache;
            // Both instruments must have a value before the asserts, because their answers arrive
            // independently.
            Assert.NotNull(DataCoreFixture.Wait(() => cache["BMW.ETR", "102001"].HasValidValue && cache["BOND.ETR", "102001"].HasValidValue ? "ok" : null));
            Assert.Equal(88.2, cache["BMW.ETR", "102001"].DoubleValue);
            Assert.Equal("80", cache["BMW.ETR", "102002"].StringValue);
            Assert.Equal(99.5, cache["BOND.ETR", "102001"].DoubleValue);
            Assert.Equal("122", cache["BOND.ETR", "102002"].StringValue);
            fieldServer.Release(consumer);
        }
    }
}
