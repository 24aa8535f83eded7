/*
 * Adds three DataCoreSessionTests cases that use reflection to reach non-public members of the
 * field server and the chaining code. One passes two flag values to QuotationFlagCache's private
 * Update and checks that a flag cleared by the later value reads as known but not set. One builds
 * a EUR/USD currency option instrument with strike 1.2, fills in its inputs, runs
 * CalculateFieldValue and checks that each base-currency percent equals the pips divided by the
 * strike. One checks that interpolation skips an editable chain point until it has a value.
 */
using System;
using System.Collections;
using System.Reflection;
using MarketManager.Data.DataLinking.Chaining;
using MarketManager.Data.Fields;
using Raldator.Analytics.Options;
using Raldator.Common.Data;
using Xunit;

namespace MarketManager.Tests.Data
{
    public partial class DataCoreSessionTests
    {
        [Fact]
        public void AQuotationFlagClearedInALaterValueIsNoLongerSet()
        {
            QuotationFlagCache cache = f.DataCore.FieldServer.QuotationFlagCache;
            // Update is private, so it is fetched with NonPublic | Instance and called through
            // Invoke.
            MethodInfo update = typeof(QuotationFlagCache).GetMethod("Update", BindingFlags.NonPublic | BindingFlags.Instance);
            bool isKnown, isSet;
            // Bit 0 (valid) and bit 34 (an index with constituents), then bit 0 alone.
            update.Invoke(cache, new object[] { "FLAGS.IDX", "AQAAAAQ=" });
            cache.GetInfo("FLAGS.IDX", out isKnown, out isSet, QuotationFlagCache.QuotationFlag.IndexWithConstituents);
            Assert.True(isSet);
            // The symbol stays known after this second value, but the flag must now read as not
            // set.
            update.Invoke(cache, new object[] { "FLAGS.IDX", "AQAAAAA=" });
            cache.GetInfo("FLAGS.IDX", out isKnown, out isSet, QuotationFlagCache.QuotationFlag.IndexWithConstituents);
            Assert.True(isKnown);
            Assert.False(isSet);
        }

        [Fact]
        public void ACurrencyOptionsBaseCurrencyPercentIsItsPipsDividedByTheStrike()
        {
            FieldServer fieldServer = f.DataCore.FieldServer;
            // fieldProviders is a private dictionary; its "CurrencyOption" entry is the provider
            // handed to the instrument's constructor.
            object provider = ((IDictionary)typeof(FieldServer).GetField("fieldProviders", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(fieldServer))["CurrencyOption"];
            // The instrument type is looked up by name in FieldServer's assembly and created with
            // Activator, since the test cannot name the type directly.
            Type type = typeof(FieldServer).Assembly.GetType("MarketManager.Data.Fields.CurrencyOptionParameterInstrument");
            // A call on EUR/USD at a fixed strike of 1.2.
            object option = Activator.CreateInstance(type, "EURUSD.1Y.1_2.C.CO.MMF", provider, fieldServer.GetCurrencyOptionField(13, "DF", "DT", "VB", "VA", "SP", "1"));
            // Reads one of the instrument's private Field members by name on each call.
            Func<string, Field> field = name => (Field)type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(option);
            field("spotPriceField").DoubleValue = 1.1;
            field("volaBidField").DoubleValue = 10;
            field("volaAskField").DoubleValue = 11;
            field("depositFromCurrencyField").DoubleValue = 3;
            field("depositToCurrencyField").DoubleValue = 4;
            CurrencyOptionAnalytics analytics = new CurrencyOptionAnalytics();
            analytics.CalculationDate = new DateTime(2024, 1, 2);
            analytics.MaturityDate = new DateTime(2025, 1, 2);
            // Calculation date and maturity date lie exactly one year apart, and the results are
            // written into the instrument's own fields.
            type.GetMethod("CalculateFieldValue").Invoke(option, new object[] { new FieldList(), null, analytics });

            Assert.True(field("currencyOptionPipsBidBase").DoubleValue > 0);
            // Compared to 10 decimal places: for example, a pips value of 0.012 must give a
            // percent value of 0.01.
            Assert.Equal(field("currencyOptionPipsBidBase").DoubleValue / 1.2, field("currencyOptionPercentBidBase").DoubleValue, 10);
            Assert.Equal(field("currencyOptionPipsAskBase").DoubleValue / 1.2, field("currencyOptionPercentAskBase").DoubleValue, 10);
        }

        [Fact]
        public void AnEditablePointWithoutAValueIsNoBasePointOfTheInterpolation()
        {
            DateTime day = new DateTime(2024, 1, 1);
            TimeStampsEditableChainLink empty = new TimeStampsEditableChainLink(day.AddDays(2));
            using (TimeStampsChainProvider chain = new TimeStampsChainProvider(f.DataCore.DataContext))
            {
                // Day 0 holds 10, day 2 is the empty editor, day 4 holds 30, and the interpolating
                // link sits on day 1.
                chain.Add(new TimeStampsChainLink[] { new TimeStampsEditableChainLink(day, 10), empty, new TimeStampsEditableChainLink(day.AddDays(4), 30), new TimeStampsInterpolateChainLink(day.AddDays(1)) });
                IDataSeries series = chain.Request("80");
                // Reads the raw Close value for the day that lies the given number of days after
                // the start day.
                Func<int, double> close = days => series[day.AddDays(days), DataSeriesAccessMode.Raw][series.InnerValueMapping[DataValue.Close]];
                // The point of the empty editor is left out until it has a value: day 1 lies between 10 and 30.
                Assert.Null(series[day.AddDays(2), DataSeriesAccessMode.Raw]);
                // With day 2 left out, day 1 is interpolated between day 0 (10) and day 4 (30): 10
                // + 20 × 1/4 = 15.
                Assert.Equal(15, close(1));
                // Once it has a value, the editor's day 2 becomes a real point of the series, with
                // 20.
                empty.Value = 20;
                Assert.Equal(20, close(2));
            }
        }
    }
}
