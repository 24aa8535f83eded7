using MarketManager.Data.Fields;
using Xunit;

namespace MarketManager.Tests.Data
{
    public partial class DataCoreSessionTests
    {
        [Fact]
        public void LastPriceAndVolumeOfTwoInstrumentsArriveInTheFieldCache()
        {
            FieldServer fieldServer = f.DataCore.FieldServer;
            object consumer = new object();
            foreach (string instrument in new[] { "SAP.ETR", "BMW.ETR" })
            {
                fieldServer.Request(consumer, instrument, "80", true);
                fieldServer.Request(consumer, instrument, "53", true);
            }
            FieldCache cache = fieldServer.FieldCache;
            Assert.NotNull(DataCoreFixture.Wait(() => cache["BMW.ETR", "53"].HasValidValue && cache["SAP.ETR", "53"].HasValidValue ? "ok" : null));
            Assert.Equal(101.5, cache["SAP.ETR", "80"].DoubleValue);
            Assert.Equal(120345, cache["SAP.ETR", "53"].IntegerValue);
            Assert.Equal(88.2, cache["BMW.ETR", "80"].DoubleValue);
            Assert.Equal(80412, cache["BMW.ETR", "53"].IntegerValue);
            fieldServer.Release(consumer);
        }
    }
}
