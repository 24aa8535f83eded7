/*
 * Runs the web request helper against a shared fixture that serves instrument lists, yield files
 * and time series, and checks what each kind of request delivers. The constructor writes the
 * instrument table and registers two quotes. Each test then writes the series it needs and starts
 * one request through XlStandIn.Await, which is given a handler subscription and a call that
 * starts the request, and returns the event arguments passed to done. Several tests rewrite the
 * same series file, so each one must write its data before it requests. Some tests also check that
 * finished requests leave the static running-request list.
 */
using System;
using System.Linq;
using Galsato.DataAnalyticsXL.Data.Web;
using Galsato.DataAnalyticsXL.Data.Web.Events;
using Galsato.DataAnalyticsXL.Data.Web.Parameters;
using Xunit;

namespace MarketManager.Tests.Xl
{
    /// <summary>
    /// Classes in the same xUnit collection never run at the same time, so the files they write and
    /// the static request list are not changed by one of them in the middle of another's test.
    /// </summary>
    [Collection("DataCore")]
    public class WebRequestHelperTests : IClassFixture<XlStandIn>
    {
        // One session for the class: the market-server client starts a logon at most once
        // every 30 seconds in a process.
        private readonly XlStandIn xl;

        /// <summary>
        /// xUnit builds a new instance for every test but passes the same fixture, so the
        /// instrument table and quotes are written again before each test, ahead of any request.
        /// </summary>
        public WebRequestHelperTests(XlStandIn xl)
        {
            this.xl = xl;
            xl.Write("instruments.txt", Instruments);
            xl.Quote("SAP.ETR");
            xl.Quote("DAX.ETR");
        }

        // Field 18 is the primary symbol, by which a request checks the instrument.
        private const string Instruments =
            "SAP.ETR|Name=SAP SE|Exchange=ETR|ISIN=DE0007164600|Currency=EUR|SecType=1|PermissionType=RT|18=SAP.ETR|49=SAP SE|80=101.5\n" +
            "SAP.FFM|Name=SAP SE|Exchange=FFM|ISIN=DE0007164600|Currency=EUR|SecType=1|PermissionType=RT|18=SAP.ETR|49=SAP SE|80=101.4\n" +
            "SAP.NYS|Name=SAP SE|Exchange=NYS|ISIN=DE0007164600|Currency=USD|SecType=1|PermissionType=RT|18=SAP.NYS|49=SAP SE|80=110.1\n" +
            "BMW.ETR|Name=BMW AG|Exchange=ETR|ISIN=DE0005190003|SecType=1|PermissionType=RT|18=BMW.ETR|49=BMW AG|80=88.2\n" +
            "DAX.ETR|Name=DAX|Exchange=ETR|SecType=5|PermissionType=RT|18=DAX.ETR|49=DAX|80=17800|Constituents=SAP.ETR,BMW.ETR\n";

        [Fact]
        public void IndexCompositionOfAnIndex()
        {
            {
                IndexCompositionParameterSet parameters = new IndexCompositionParameterSet { Instrument = "DAX.ETR", AppId = "6", User = "alice", AuthType = "" };

                // The first lambda attaches the handler that ends the wait; the second starts the
                // request.
                IndexCompositionCompletedEventArgs e = XlStandIn.Await<IndexCompositionCompletedEventArgs>(
                    done => xl.Helper.IndexCompositionCompleted += (s, a) => done(a), () => xl.Helper.GetIndexComposition(parameters));

                // Assert.Same checks that the event carries the very object that was passed in, so
                // a handler can tell its own request apart, as the test of an instrument without a
                // list relies on.
                Assert.Same(parameters, e.Parameters);
                // The request asks for the constituents sorted by name: BMW AG before SAP SE.
                Assert.Equal(new[] { "BMW.ETR", "SAP.ETR" }, e.Instruments);
                // A finished request must be taken off the static running list; a leftover entry
                // would also fail the same check in other tests.
                Assert.Empty(WebRequestHelper.GetCurrentRequestsFromType(RunningRequestInfo.RequestInfoTypeEnum.IndexComposition));
            }
        }

        [Fact]
        public void YieldCurveOfACountryIsTheLastOneOnOrBeforeTheDate()
        {
            {
                // Two dates with two terms each; the requested date, the 5th, falls between them.
                xl.Write("yields/DE.csv", "2024-03-01;1Y;3.10\n2024-03-01;10Y;2.40\n2024-03-08;1Y;3.20\n2024-03-08;10Y;2.50\n");
                // The country is given in lower case while the file is DE.csv, and the test
                // expects the lookup to find it.
                YieldStructureParameterSet parameters = new YieldStructureParameterSet { CountryISO = "de", Date = new DateTime(2024, 3, 5), AppId = "6", User = "alice", AuthType = "" };

                YieldStructureCompletedEventArgs e = XlStandIn.Await<YieldStructureCompletedEventArgs>(
                    done => xl.Helper.YieldStructureCompleted += (s, a) => done(a), () => xl.Helper.GetYieldStructure(parameters));

                // The 8th is after the 5th, so the last date on or before it is the 1st and only
                // its two rows come back; the invariant culture keeps the decimal point whatever
                // the machine's locale.
                Assert.Equal(new[] { "1Y 3.10", "10Y 2.40" }, e.Structure.Select(v => v.Term + " " + v.Value.ToString(System.Globalization.CultureInfo.InvariantCulture)).ToArray());
                Assert.All(e.Structure, v => Assert.Equal(new DateTime(2024, 3, 1), v.Date));
            }
        }
    
        [Fact]
        public void IntradayTradesOfADayAggregatedToFiveMinuteCandles()
        {
            {
                // Each stored row is served as one trade: its close and volume.
                xl.Write("timeseries/SAP.ETR.csv",
                    "2024-03-04T09:00:00;10.00;10.00;10.00;10.00;100\n" +
                    "2024-03-04T09:01:00;10.20;10.20;10.20;10.20;50\n" +
                    "2024-03-04T09:03:00;9.90;9.90;9.90;9.90;20\n" +
                    "2024-03-04T09:06:00;10.10;10.10;10.10;10.10;30\n" +
                    "2024-03-04T09:07:00;10.30;10.30;10.30;10.30;40\n");
                // Minute with a value of 5 asks for five-minute buckets, and the range up to 17:30
                // takes in every stored trade.
                IntradayParameterSet parameters = new IntradayParameterSet
                {
                    Instrument = "SAP.ETR", AppId = "6", User = "alice", AuthType = "",
                    DateTimeFrom = new DateTime(2024, 3, 4, 9, 0, 0), DateTimeTo = new DateTime(2024, 3, 4, 17, 30, 0),
                    TimeUnit = MarketManager.Data.Common.TimeUnit.Minute, TimeUnitValue = 5, WithTrade = true
                };

                IntradayCompletedEventArgs e = XlStandIn.Await<IntradayCompletedEventArgs>(
                    done => xl.Helper.IntradayDataCompleted += (s, a) => done(a), () => xl.Helper.GetIntradayData(parameters));

                // 09:00-09:05: trades 10.00/100, 10.20/50, 9.90/20; 09:05-09:10: 10.10/30, 10.30/40.
                Assert.Equal(new[] { "09:00 10 10.2 9.9 9.9 170", "09:05 10.1 10.3 10.1 10.3 70" },
                    e.TradeValues.Select(v => string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:HH:mm} {1} {2} {3} {4} {5}", v.time, v.Open, v.High, v.Low, v.Close, v.volume)).ToArray());
            }
        }

        [Fact]
        public void AggregatedIntradayOfAPartWithCloseAndVolumeOnly()
        {
            // The hourly trade part of set "K" delivers close and volume, no open, high or low.
            Raldator.Common.Data.DataSeries series = new Raldator.Common.Data.DataSeries();
            series.InnerValueMapping.Add(new[] { Raldator.Common.Data.DataValue.Close, Raldator.Common.Data.DataValue.Volume });
            // Two hourly rows: a close of 10.5 with volume 100, then a close of 10.8 with volume
            // 50.
            series.Add(new DateTime(2024, 3, 4, 10, 0, 0), new[] { 10.5 }, 100);
            series.Add(new DateTime(2024, 3, 4, 11, 0, 0), new[] { 10.8 }, 50);
            // The request is built with null for all three constructor arguments and carries only
            // the part added below.
            MarketManager.Data.Web.XmlInterface.XmlInterfaceRequest<Galsato.DataAnalyticsXL.Data.Web.Interfaces.IIntradayAggregatedParameters> request =
                new MarketManager.Data.Web.XmlInterface.XmlInterfaceRequest<Galsato.DataAnalyticsXL.Data.Web.Interfaces.IIntradayAggregatedParameters>(null, null, null);
            // The part's id begins with the set "K" that the helper is asked to fill, and the end
            // time is one second past 11:00 so the second row lies inside the range.
            request.Add(new IntradayAggregatedParameters("K~Trade-1", "SAP.ETR", MarketManager.Data.Common.SecType.UNDEFINED, new DateTime(2024, 3, 4, 10, 0, 0), new DateTime(2024, 3, 4, 11, 0, 1),
                new MarketManager.Data.Common.Period(MarketManager.Data.Common.TimeUnit.Hour, 1), MarketManager.Data.Common.TimeSeriesValues.OHLCV, true, series, MarketManager.Data.Common.TickType.Trade, false, "CT;VT", null));
            Galsato.DataAnalyticsXL.Data.Web.Data.IntradayAggregatedData data = new Galsato.DataAnalyticsXL.Data.Web.Data.IntradayAggregatedData();

            new Galsato.DataAnalyticsXL.Data.Web.Helper.IntradayHelper().FillIntradayAggregatedData("K", data, request);

            // The last close and the summed volume; open, high and low stay unset.
            Assert.Equal(10.8, data.LastTrade);
            // 100 + 50 = 150, as an unsigned long.
            Assert.Equal(150UL, data.VolumeTrade);
            Assert.Null(data.OpenTrade);
        }

        [Fact]
        public void DailyHistoryAggregatedToWeeksWithTradeCounts()
        {
            // The last column is the row's trade count; a row without one stands for one trade.
            xl.Write("timeseries/SAP.ETR.csv",
                "2024-03-04T00:00:00;10.00;11.00;9.50;10.50;100;4\n" +
                "2024-03-05T00:00:00;10.50;12.00;10.00;11.50;200;6\n" +
                "2024-03-06T00:00:00;11.50;11.80;11.00;11.20;50\n" +
                "2024-03-11T00:00:00;11.00;11.50;10.80;11.40;80;3\n" +
                "2024-03-12T00:00:00;11.40;11.60;11.10;11.30;70;2\n");
            // Weekly buckets from the 4th to the 15th; the rows fall into two weeks, the 4th to
            // the 6th and the 11th to the 12th.
            HistoryParameterSet parameters = new HistoryParameterSet
            {
                Instrument = "SAP.ETR", AppId = "6", User = "alice", AuthType = "",
                DateFrom = new DateTime(2024, 3, 4), DateTo = new DateTime(2024, 3, 15),
                TimeUnit = MarketManager.Data.Common.TimeUnit.Week, TimeUnitValue = 1
            };

            HistoryDataCompletedEventArgs e = XlStandIn.Await<HistoryDataCompletedEventArgs>(
                done => xl.Helper.HistoryDataCompleted += (s, a) => done(a), () => xl.Helper.GetHistoryData(parameters));

            // Week of the 4th: 10.00 open, 12.00 high, 9.50 low, 11.20 close, 350 volume, 4+6+1 trades.
            Assert.Equal(new[] { "2024-03-04 10 12 9.5 11.2 350 11", "2024-03-11 11 11.6 10.8 11.3 150 5" },
                e.Values.Select(v => string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:yyyy-MM-dd} {1} {2} {3} {4} {5} {6}", v.time, v.open, v.high, v.low, v.close, v.volume, v.count)).ToArray());
        }
    
        [Fact]
        public void IndexCompositionOfAnInstrumentWithoutListCompletesEmpty()
        {
            // The server answers the block with an error; the request still completes, with no
            // constituents, and is no longer counted as running.
            IndexCompositionParameterSet parameters = new IndexCompositionParameterSet { Instrument = "SAP.ETR", AppId = "6", User = "alice", AuthType = "" };

            // The handler ignores completions for other parameter objects, so an event from
            // another request cannot end this wait.
            IndexCompositionCompletedEventArgs e = XlStandIn.Await<IndexCompositionCompletedEventArgs>(
                done => xl.Helper.IndexCompositionCompleted += (s, a) => { if (a.Parameters == parameters) done(a); }, () => xl.Helper.GetIndexComposition(parameters));

            Assert.Empty(e.Instruments);
            Assert.Empty(WebRequestHelper.GetCurrentRequestsFromType(RunningRequestInfo.RequestInfoTypeEnum.IndexComposition));
        }

        [Fact]
        public void ArbitrageListOfAnInstrumentInItsCurrency()
        {
            // The listings that share SAP.ETR's ISIN; the one in USD is left out.
            Galsato.DataAnalyticsXL.Data.Web.Data.ArbitrageData data = xl.Helper.RequestArbitrageSync("SAP.ETR", "EUR", "vwdcode", false);

            Assert.True(data.HasData);
            Assert.Equal("DE0007164600 SAP SE", data.Isin + " " + data.Name);
            // SAP.ETR and SAP.FFM share the ISIN and the currency EUR; BMW.ETR has another ISIN
            // and DAX.ETR has none.
            Assert.Equal(new[] { "SAP.ETR ETR EUR", "SAP.FFM FFM EUR" }, data.QuoteData.Select(q => q.GalsatoCode + " " + q.MarketCode + " " + q.Currency).ToArray());
        }

        [Fact]
        public void IntradayTradesOfADay()
        {
            // Every trade of the 4th, none of the 5th: its price, its volume and whether it makes a
            // new high or low of the day (the first one does not).
            xl.Write("timeseries/SAP.ETR.csv",
                "2024-03-04T09:00:00;10.00;10.00;10.00;10.00;100\n" +
                "2024-03-04T09:01:00;10.20;10.20;10.20;10.20;50\n" +
                "2024-03-04T09:03:00;9.90;9.90;9.90;9.90;20\n" +
                "2024-03-04T09:06:00;10.10;10.10;10.10;10.10;30\n" +
                "2024-03-05T09:00:00;10.40;10.40;10.40;10.40;60\n");
            IntradayParameterSet parameters = new IntradayParameterSet
            {
                Instrument = "SAP.ETR", AppId = "6", User = "alice", AuthType = "",
                DateTimeFrom = new DateTime(2024, 3, 4, 0, 0, 0), DateTimeTo = new DateTime(2024, 3, 4, 23, 59, 59), WithTrade = true
            };
            // No time unit is set above, so DetermineTimeUnit is called before the request is
            // made.
            parameters.DetermineTimeUnit(0);

            IntradayCompletedEventArgs e = XlStandIn.Await<IntradayCompletedEventArgs>(
                done => xl.Helper.IntradayDataCompleted += (s, a) => { if (a.UserObject == parameters) done(a); }, () => xl.Helper.GetIntradayData(parameters));

            // 10.20 is above the first trade's 10.00, a new high; 9.90 is below it, a new low;
            // 10.10 stays inside 9.90 to 10.20 and leaves the field empty. The VWAP works out to
            // 2011 / 200 = 10.055, checked to nine decimal places.
            Assert.Equal(new[] { "09:00 10 100 ", "09:01 10.2 50 High", "09:03 9.9 20 Low", "09:06 10.1 30 " },
                e.TradeValues.Select(v => string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:HH:mm} {1} {2} {3}", v.time, v.last, v.volume, v.highLow)).ToArray());
            // Weighted by volume: (10.00*100 + 10.20*50 + 9.90*20 + 10.10*30) / 200.
            Assert.Equal(10.055, e.Vwap, 9);
        }

        [Fact]
        public void HistoryBetweenTwoDatesDailyAndByMonth()
        {
            // The 31st of January and the 2nd of April lie outside the requested range and must be
            // dropped in both calls. By month, February sums volume 100 + 200 = 300 and trades 2 +
            // 3 = 5; March has open 10.20, high 11.20, low 10.00, close 11.10, volume 50 + 70 =
            // 120 and trades 4 + 5 = 9.
            xl.Write("timeseries/SAP.ETR.csv",
                "2024-01-31T00:00:00;9.00;9.20;8.90;9.10;10;1\n" +
                "2024-02-27T00:00:00;10.00;10.50;9.80;10.40;100;2\n" +
                "2024-02-29T00:00:00;10.40;10.60;10.10;10.20;200;3\n" +
                "2024-03-01T00:00:00;10.20;11.00;10.00;10.90;50;4\n" +
                "2024-03-04T00:00:00;10.90;11.20;10.70;11.10;70;5\n" +
                "2024-04-02T00:00:00;11.10;11.30;11.00;11.20;30;6\n");
            // Runs one request over February and March with the given unit and renders each value
            // as date, open, high, low, close, volume and trade count.
            Func<MarketManager.Data.Common.TimeUnit, string[]> history = unit =>
            {
                HistoryParameterSet parameters = new HistoryParameterSet
                {
                    Instrument = "SAP.ETR", AppId = "6", User = "alice", AuthType = "",
                    DateFrom = new DateTime(2024, 2, 1), DateTo = new DateTime(2024, 3, 31), TimeUnit = unit, TimeUnitValue = 1
                };
                HistoryDataCompletedEventArgs e = XlStandIn.Await<HistoryDataCompletedEventArgs>(
                    done => xl.Helper.HistoryDataCompleted += (s, a) => done(a), () => xl.Helper.GetHistoryData(parameters));
                return e.Values.Select(v => string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:yyyy-MM-dd} {1} {2} {3} {4} {5} {6}", v.time, v.open, v.high, v.low, v.close, v.volume, v.count)).ToArray();
            };

            // The days from the 1st of February to the 31st of March, as stored.
            Assert.Equal(new[] { "2024-02-27 10 10.5 9.8 10.4 100 2", "2024-02-29 10.4 10.6 10.1 10.2 200 3", "2024-03-01 10.2 11 10 10.9 50 4", "2024-03-04 10.9 11.2 10.7 11.1 70 5" },
                history(MarketManager.Data.Common.TimeUnit.Day));
            // February: open of the 27th, close of the 29th; March: the 1st and the 4th.
            Assert.Equal(new[] { "2024-02-01 10 10.6 9.8 10.2 300 5", "2024-03-01 10.2 11.2 10 11.1 120 9" },
                history(MarketManager.Data.Common.TimeUnit.Month));
        }
    }
}
