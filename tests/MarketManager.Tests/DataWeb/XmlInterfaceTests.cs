/*
 * Drives the XML interface of the web data layer: tests write their data files, build request
 * blocks such as a stock finder search or a long-term history, post them together through
 * AsyncWebRequestServer and check what each block decoded. The last test instead counts the
 * request blocks a currency cross rate needs, reading its own currency table. All tests touch
 * static AppUtils state.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using MarketManager.Core;
using MarketManager.Data.Common;
using MarketManager.Data.Web;
using MarketManager.Data.Web.XmlInterface;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;
using MarketManager.Tests.Core;
using Raldator.Common.Data;
using Xunit;

namespace MarketManager.Tests.DataWeb
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another, so nothing else marked AppUtils
    /// changes that static state while these run.
    /// </summary>
    [Collection("AppUtils")]
    public class XmlInterfaceTests
    {
        /// <summary>
        /// One instrument per line: the key, then Name=value pairs split by |. The two Siemens
        /// stocks mark their kind differently (SecType=1 and Type=STK), and the Siemens bond has
        /// Type=BND.
        /// </summary>
        private const string Instruments =
            "723610.ETR|Name=Siemens|ISIN=DE0007236101|WKN=723610|Exchange=ETR|Currency=EUR|SecType=1\n" +
            "ENER6Y.ETR|Name=Siemens Energy|ISIN=DE000ENER6Y0|WKN=ENER6Y|Exchange=ETR|Currency=EUR|Type=STK\n" +
            "710000.ETR|Name=Mercedes-Benz Group|ISIN=DE0007100000|WKN=710000|Exchange=ETR|Currency=EUR|SecType=1\n" +
            "A1SIEM.BND|Name=Siemens Financieringsmaat 2029|ISIN=XS1955187692|Exchange=FFM|Currency=EUR|Type=BND\n";

        /// <summary>
        /// Posts the blocks as one request, as the data layer does, and waits for its callback.
        /// </summary>
        private static void Post(params RequestParametersBase[] blocks)
        {
            // The callbacks run when the request completes, so the test thread blocks on this
            // event; the failure callback stores its exception before setting it, so the
            // Assert.Null below sees it.
            ManualResetEvent done = new ManualResetEvent(false);
            Exception failure = null;
            XmlInterfaceRequestBase<object> request = new XmlInterfaceRequestBase<object>(r => done.Set(), (r, ex) => { failure = ex; done.Set(); });
            AppUtils.UrlManager.GetUrlAndProxy("XML_INTERFACE", out request.Config.Url, out request.Config.Proxy);
            foreach (RequestParametersBase block in blocks)
            {
                request.Add(block);
            }
            new AsyncWebRequestServer().BeginRequest(request);
            // At most 30 seconds; a request that never calls back fails the test here instead of
            // hanging it.
            Assert.True(done.WaitOne(30000));
            Assert.Null(failure);
        }

        [Fact]
        public void StockFinderByNameFindsTheMatchingStocksOnlyAndAnUnknownBlockGetsItsError()
        {
            using (StandIn standIn = new StandIn())
            {
                standIn.Write("instruments.txt", Instruments);
                // The condition is written in lower case, yet it must find Siemens and Siemens
                // Energy, while the bond named Siemens stays out of a stock finder's result and
                // Mercedes-Benz does not match.
                SearchParameters<STK_Finder> finder = new SearchParameters<STK_Finder>(null, "name=~'siemens'", 0, 10, null, true);
                // Same kind of search but under the block name XYZ_NoSuchBlock, which the server
                // does not know; it goes second in the same request.
                SearchParameters<STK_Finder> unknown = new SearchParameters<STK_Finder>(null, "name=='Siemens'", 0, 10, null, true, "XYZ_NoSuchBlock", false);

                Post(finder, unknown);

                Assert.Equal(new[] { "723610.ETR", "ENER6Y.ETR" }, finder.Result.Elements.Select(e => e.Instrument));
                Assert.Equal(2, finder.Result.Total);
                Assert.Equal("Siemens Energy", finder.Result.element[1].instrumentdata.name);
                Assert.Null(finder.Error);

                // The block's Id is the correlation id its error comes back with, so the error
                // lands on this block while the finder posted with it keeps its result.
                Assert.Equal("01", unknown.Id);
                Assert.Null(unknown.GetResponeBlock());
                Assert.Equal("01", unknown.Error.correlationId);
                Assert.Equal("XYZ_NoSuchBlock", unknown.Error.key);
            }
        }

        [Fact]
        public void HistoryBetweenTwoDatesAggregatedByDayIsDecodedFromProtobufAsInTheDataFile()
        {
            using (StandIn standIn = new StandIn())
            {
                standIn.Write("instruments.txt", Instruments);
                // Fields per line: time stamp; open; high; low; close; volume.
                standIn.Write("timeseries/710000.ETR.csv", string.Join("\n",
                    "2024-03-01T17:00:00;9.00;9.10;8.90;9.05;70",
                    "2024-03-04T09:00:00;10.00;10.50;9.90;10.20;100",
                    "2024-03-04T17:00:00;10.20;10.80;10.10;10.70;50",
                    "2024-03-05T09:00:00;10.70;11.00;10.60;10.90;200",
                    "2024-03-06T09:00:00;10.90;10.95;9.50;9.80;300",
                    "2024-03-06T12:30:00;9.80;10.10;9.70;10.05;100",
                    "2024-03-07T09:00:00;10.05;10.20;10.00;10.10;90"));
                RecordingSeries series = new RecordingSeries();
                // The window runs from 4 March 00:00 to 6 March 23:00, so the 1 March and 7 March
                // bars fall outside it.
                LongtermParametersBase history = new LongtermParametersBase(null, "710000.ETR", SecType.Stock,
                    new DateTime(2024, 3, 4), new DateTime(2024, 3, 6, 23, 0, 0), new Period(TimeUnit.Day, 1),
                    TimeSeriesValues.OHLCV, false, series, null, false, false);

                Post(history);

                // One bar a day from 4 to 6 March: first open, highest high, lowest low, last close, summed volume.
                double[,] expected = { { 10.00, 10.80, 9.90, 10.70, 150 }, { 10.70, 11.00, 10.60, 10.90, 200 }, { 10.90, 10.95, 9.50, 10.05, 400 } };
                Assert.Equal(3, series.Count);
                Assert.Equal(3, history.InsertedCount);
                for (int day = 0; day < 3; day++)
                {
                    // Each daily bar is stamped at midnight of its date, not at the time of any
                    // source bar.
                    Assert.Equal(new DateTime(2024, 3, 4 + day), series[day].TimeStamp);
                    Assert.Equal(expected[day, 0], series.Value(day, DataValue.Open), 6);
                    Assert.Equal(expected[day, 1], series.Value(day, DataValue.High), 6);
                    Assert.Equal(expected[day, 2], series.Value(day, DataValue.Low), 6);
                    Assert.Equal(expected[day, 3], series.Value(day, DataValue.Close), 6);
                    Assert.Equal((ulong)expected[day, 4], series[day].Volume);
                }
            }
        }

        [Fact]
        public void ACrossRateTakenFromOneInvertedRateCountsTheBlockOfThatRate()
        {
            // The dollar's rate is quoted indirectly, so EUR/USD is that rate inverted, one block
            // as EUR/GBP from the pound's direct rate.
            CoreFolders folders = new CoreFolders();
            CoreFolders.Write(folders.App, "Properties/Currencies.xml",
                "<Currencies><Region Id=\"1\" Name=\"EUROPE\" /><Exchange Id=\"7\" Name=\"FXVWD\" Bid=\"30\" Ask=\"28\" Last=\"80\" />" +
                "<Iso Name=\"EUR\" RegionId=\"1\"><Currency ExchangeId=\"7\" Base=\"EUR\" Direct=\"true\" Instrument=\"EUR.FXVWD\" /></Iso>" +
                "<Iso Name=\"GBP\" RegionId=\"1\"><Currency ExchangeId=\"7\" Base=\"EUR\" Direct=\"true\" Instrument=\"GBP.FXVWD\" /></Iso>" +
                "<Iso Name=\"USD\" RegionId=\"1\"><Currency ExchangeId=\"7\" Base=\"EUR\" Direct=\"false\" Instrument=\"USD.FXVWD\" /></Iso></Currencies>");
            folders.Initialize();
            // AppUtils keeps the currencies it read first; this test reads its own and leaves none.
            FieldInfo currencies = typeof(AppUtils).GetField("currencies", BindingFlags.NonPublic | BindingFlags.Static);
            currencies.SetValue(null, null);
            try
            {
                foreach (string instrument in new[] { "EURGBP.FXVWD.CR.MMF", "EURUSD.FXVWD.CR.MMF" })
                {
                    IntradayParameters parameters = new IntradayParameters(null, instrument, SecType.Unknown, DateTime.Today, DateTime.Now,
                        new Period(TimeUnit.Minute, 1), TimeSeriesValues.Default, true, new DataSeries(), TickType.Bid, false);
                    // Only the count of blocks is checked; no request is posted, so no data comes
                    // back for either rate.
                    Assert.Equal(1, parameters.RequestBlockCount);
                }
            }
            finally
            {
                currencies.SetValue(null, null);
            }
        }
    }
}
