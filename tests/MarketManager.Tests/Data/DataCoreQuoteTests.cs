/*
 * Checks the data core's FieldServer: consumers request instrument fields, the values appear in
 * the shared FieldCache, and Release on a consumer drops what it asked for. The tests cover quote
 * values and their updates, an unknown instrument, a computed cross rate and an interpolated rate
 * shared by two consumers, waiting on asynchronous arrival with DataCoreFixture.Wait.
 */
using System;
using System.Reflection;
using MarketManager.Data.Fields;
using Xunit;

namespace MarketManager.Tests.Data
{
    public partial class DataCoreSessionTests
    {
        [Fact]
        public void LastPriceAndVolumeOfTwoInstrumentsArriveInTheFieldCacheAndAPriceChangeRaisesChanged()
        {
            FieldServer fieldServer = f.DataCore.FieldServer;
            object consumer = new object();
            foreach (string instrument in new[] { "SAP.ETR", "BMW.ETR" })
            {
                // The last argument is true, as for the update consumer in
                // AnInterpolatedRateKeepsItsRequestWhileOneOfItsConsumersStays, so the fields keep
                // updating after their first value.
                fieldServer.Request(consumer, instrument, "80", true);
                fieldServer.Request(consumer, instrument, "53", true);
            }
            FieldCache cache = fieldServer.FieldCache;
            // Waits on field 53 of both instruments; field 80 is then read as a double and field
            // 53 as an integer.
            Assert.NotNull(DataCoreFixture.Wait(() => cache["BMW.ETR", "53"].HasValidValue && cache["SAP.ETR", "53"].HasValidValue ? "ok" : null));
            Assert.Equal(101.5, cache["SAP.ETR", "80"].DoubleValue);
            Assert.Equal(120345, cache["SAP.ETR", "53"].IntegerValue);
            Assert.Equal(88.2, cache["BMW.ETR", "80"].DoubleValue);
            Assert.Equal(80412, cache["BMW.ETR", "53"].IntegerValue);

            // The stand-in sends the new last price of SAP as an update.
            Field changed = null;
            FieldCache.FieldCacheChangeType changeType = FieldCache.FieldCacheChangeType.Unknown;
            // The event reports changes of any instrument and field, so only field 80 of SAP.ETR
            // is captured, together with the change type the cache gave it.
            cache.Changed += (sender, e) =>
            {
                FieldList fields;
                if (e.Fields.TryGetValue("SAP.ETR", out fields) && fields.Contains("80"))
                {
                    changeType = e.ChangeType;
                    changed = fields.Find("80");
                }
            };
            // SAP gets 102.25 while its other value stays at 120345, so the change must come as an
            // Update carrying 102.25, both in the event and in the cache.
            f.WriteInstruments("102.25", "120345");
            Assert.NotNull(DataCoreFixture.Wait(() => changed));
            Assert.Equal(FieldCache.FieldCacheChangeType.Update, changeType);
            Assert.Equal(102.25, changed.DoubleValue);
            Assert.Equal(102.25, cache["SAP.ETR", "80"].DoubleValue);
            fieldServer.Release(consumer);
            // Puts back 101.5 so later tests of this partial class read the starting price.
            f.WriteInstruments("101.5", "120345");
        }

        // An instrument the market server doesn't know (status NotFound) is reported unavailable
        // with the reason NotFound instead of being awaited forever.
        [Fact]
        public void AnInstrumentTheServerDoesNotKnowIsReportedUnavailableAsNotFound()
        {
            FieldServer fieldServer = f.DataCore.FieldServer;
            FieldServer.InstrumentUnavailableEventArgs unavailable = null;
            // Only reports about FOO.ETR count, since the handler may hear of other instruments;
            // it is detached below because the server outlives the test.
            EventHandler<FieldServer.InstrumentUnavailableEventArgs> handler = (sender, e) => { if (e.Instrument == "FOO.ETR") unavailable = e; };
            fieldServer.InstrumentUnavailable += handler;
            object consumer = new object();
            fieldServer.Request(consumer, "FOO.ETR", "80", true);
            Assert.NotNull(DataCoreFixture.Wait(() => unavailable));
            Assert.Equal(UnavailabilityReason.NotFound, unavailable.Reason);
            fieldServer.InstrumentUnavailable -= handler;
            fieldServer.Release(consumer);
        }

        [Fact]
        public void ACrossRateIsComputedFromTheTwoEuroRates()
        {
            // USD per euro 1.0851, GBP per euro 0.8551: one dollar costs 0.8551 / 1.0851 pounds.
            FieldServer fieldServer = f.DataCore.FieldServer;
            object consumer = new object();
            fieldServer.Request(consumer, "USDGBP.FXVWD.CR.MMF", "80", true);
            FieldCache cache = fieldServer.FieldCache;
            Assert.NotNull(DataCoreFixture.Wait(() => cache["USDGBP.FXVWD.CR.MMF", "80"].HasValidValue ? "ok" : null));
            // A precision of 6 compares both values rounded to six decimals: 0.8551 / 1.0851 =
            // 0.78803797…, which rounds to 0.788038.
            Assert.Equal(0.788038, cache["USDGBP.FXVWD.CR.MMF", "80"].DoubleValue, 6);
            fieldServer.Release(consumer);
        }

        [Fact]
        public void AnInterpolatedRateKeepsItsRequestWhileOneOfItsConsumersStays()
        {
            // An update and a snapshot consumer of one deposit rate share the provider's request,
            // which goes only with the last of them.
            const string rate = "EUR.10Y.DEF.DR.MMF";
            FieldServer fieldServer = f.DataCore.FieldServer;
            object update = new object(), snapshot = new object();
            fieldServer.Request(update, rate, "80", true);
            fieldServer.Request(snapshot, rate, "80", false);
            // Reaches the provider through the private fieldProviders dictionary keyed by provider
            // name; renaming that field or simpleInterpolationRequests makes GetField return null
            // and the test fail with a NullReferenceException.
            object provider = ((System.Collections.IDictionary)typeof(FieldServer).GetField("fieldProviders", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(fieldServer))["SimpleInterpolationProvider"];
            System.Collections.IDictionary requests = (System.Collections.IDictionary)provider.GetType().GetField("simpleInterpolationRequests", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(provider);
            Assert.True(requests.Contains(rate));
            fieldServer.Release(snapshot);
            Assert.True(requests.Contains(rate));
            fieldServer.Release(update);
            // Only now, with both consumers gone, is the rate's entry absent.
            Assert.False(requests.Contains(rate));
        }
    }
}
