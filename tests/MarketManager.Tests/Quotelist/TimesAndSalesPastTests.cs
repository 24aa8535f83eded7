/*
 * Tests the past times-and-sales window and its pageable grids. Trade and quote files are written
 * into the session's data folder, the shipped General headings are copied in, and the window is
 * hosted on a plain form under a test MainUi. Setting the instrument starts loading, and the test
 * then polls the grids until their rows arrive. Grid columns are located by FieldID through their
 * visible index. The tests that load headings or translations restore those statics in finally
 * blocks so later tests read their own. A second class repeats the check over the shipped sample
 * data in a session of its own.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MarketManager.Core;
using MarketManager.Tests.Core;
using MarketManager.Tests.Data;
using MarketManager.Tests.Ui;
using MarketManager.Ui;
using MarketManager.Ui.Galsato.Look.Themes;
using MarketManager.Ui.HeadingsManager;
using MarketManager.Ui.Look;
using MarketManager.Ui.Serialization;
using MarketManager.Ui.TimesAndSales;
using MarketManager.Ui.TimesAndSales.Serialize;
using Xunit;

namespace MarketManager.Tests.Quotelist
{
    [Collection("DataCore")]
    public class TimesAndSalesPastTests : IClassFixture<DataCoreSession>
    {
        private readonly DataCoreSession f;

        public TimesAndSalesPastTests(DataCoreSession session)
        {
            f = session;
        }

        [Fact]
        public void TheWindowShowsTheTradesOfTodayWithTheirVolumeWeightedAveragePrice()
        {
            // Each stored row is served as one trade: its close and volume.
            string day = DateTime.Today.ToString("yyyy-MM-dd");
            Directory.CreateDirectory(Path.Combine(f.Data, "timeseries"));
            // All four price fields in each row are equal, so whichever of them is read as the
            // trade price gives the same number.
            File.WriteAllText(Path.Combine(f.Data, "timeseries", "SAP.ETR.csv"),
                day + "T09:00:00;10.00;10.00;10.00;10.00;100\n" +
                day + "T09:01:00;12.00;12.00;12.00;12.00;300\n" +
                day + "T09:02:00;11.00;11.00;11.00;11.00;100\n");
            // The bids and asks quoted beside them: a bid and an ask at 08:59:30, a new bid at 09:01:30.
            File.WriteAllText(Path.Combine(f.Data, "timeseries", "SAP.ETR.quotes.csv"),
                day + "T08:59:30;9.90;500;10.10;400\n" +
                day + "T09:01:30;11.90;200;;\n");
            // The standard headings the program ships (each grid's columns at their places).
            foreach (string file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "General")))
                CoreFolders.Write(f.Folders.App, "General/" + Path.GetFileName(file), File.ReadAllText(file));
            using (var form = new Form())
            {
                var theme = new MMF3Theme();
                var host = new TestMainUi(form, new ThemeManager(new Defaults(), new ThemeManager.Themes(new Theme[] { theme }, theme, theme)), f.DataCore);
                MainUi.Instance = host;
                try
                {
                    var window = new TimesAndSalesPast(new TimesAndSalesPastElement());
                    form.Controls.Add(window);
                    form.Show();
                    window.Instrument = "SAP.ETR";
                    var grids = window.Controls.OfType<TimesAndSales>().Single();
                    // Up to 300 polls, 50 ms apart (about 15 seconds), until both the trade grid
                    // and the bid grid have rows.
                    for (int i = 0; i < 300 && (grids.PageableGridTrade.Rows.Count == 0 || grids.PageableGridBid.Rows.Count == 0); i++)
                    {
                        System.Windows.Forms.Application.DoEvents();
                        System.Threading.Thread.Sleep(50);
                    }

                    // Invariant culture keeps the decimal point independent of the machine's
                    // locale.
                    Assert.Equal(new[] { "09:00 10 100", "09:01 12 300", "09:02 11 100" },
                        grids.PageableGridTrade.Rows.Select(r => string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:HH:mm} {1} {2}",
                            r[Column(grids, "time")], r[Column(grids, "last")], r[Column(grids, "volume")])).ToArray());
                    // The heading's format (HH:mm:ss) shapes the times the grid shows.
                    Assert.Equal("09:00:00", grids.PageableGridTrade.GridControl.Controls.OfType<DataGridView>().Single().Rows[0].Cells["time"].FormattedValue);
                    Assert.Equal(new[] { "08:59:30 9.9 500", "09:01:30 11.9 200" }, Quotes(grids.PageableGridBid));
                    Assert.Equal(new[] { "08:59:30 10.1 400" }, Quotes(grids.PageableGridAsk));
                    // (100 * 10 + 300 * 12 + 100 * 11) / 500 = 5700 / 500 = 11.4
                    Assert.Equal(11.4, grids.Vwap, 6);
                    // The window's title, as recorded by the test host, is the instrument.
                    Assert.Equal("SAP.ETR", host.WindowTitles[window]);
                }
                finally
                {
                    MainUi.Instance = null;
                    // The standard headings are read once a process: the next test's folder reads its own.
                    typeof(StandardQuoteListHeader).GetField("Loaded", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
                    StandardQuoteListHeader.StandardHeadings.Clear();
                    StandardQuoteListHeader.SecTypeHeadings.Clear();
                }
            }
        }

        [Fact]
        public void TheTabsAndColumnsAreTheShippedTextsAndHeadings()
        {
            foreach (string file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "General")))
                CoreFolders.Write(f.Folders.App, "General/" + Path.GetFileName(file), File.ReadAllText(file));
            // translations is a private static field. Its current value is kept and put back in
            // finally, so the German file loaded here affects only this test.
            FieldInfo translations = typeof(AppUtils).GetField("translations", BindingFlags.NonPublic | BindingFlags.Static);
            object testTexts = translations.GetValue(null);
            translations.SetValue(null, new Translations(null, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Translations", "Translations_de.xml")));
            using (var form = new Form())
            {
                MainUi.Instance = new TestMainUi(form, new ThemeManager(new Defaults(), ThemeHelper.Themes), f.DataCore);
                try
                {
                    var window = new TimesAndSalesPast(new TimesAndSalesPastElement());
                    form.Controls.Add(window);
                    var grids = window.Controls.OfType<TimesAndSales>().Single();
                    Assert.Equal(new[] { "Alle", "Trades", "Geld", "Brief" }, grids.Controls.OfType<TabControl>().Single().TabPages.Cast<TabPage>().Select(p => p.Text));
                    // Ordinal order puts upper case before lower case, so "Close" sorts before
                    // "time" whatever the culture, and the comparison does not depend on the order
                    // columns were added.
                    Assert.Equal(new[] { "last", "time", "volume" }, grids.SerializableProperties.TradeColumns.OrderBy(c => c.FieldID, StringComparer.Ordinal).Select(c => c.FieldID));
                    Assert.Equal(new[] { "Close", "time", "volume" }, grids.SerializableProperties.AskColumns.OrderBy(c => c.FieldID, StringComparer.Ordinal).Select(c => c.FieldID));
                    // The all-data tab has 7 columns in the shipped headings.
                    Assert.Equal(7, grids.SerializableProperties.AllDataColumns.Count);
                    // The grid shows the heading's texts as its columns' captions.
                    var shown = grids.PageableGridTrade.GridControl.Controls.OfType<DataGridView>().Single().Columns.Cast<DataGridViewColumn>().ToDictionary(c => c.Name, c => c.HeaderText);
                    // These captions are the English heading texts, even though the German
                    // translation file is loaded.
                    Assert.Equal(new[] { "Time", "Last", "Volume" }, new[] { shown["time"], shown["last"], shown["volume"] });
                }
                finally
                {
                    MainUi.Instance = null;
                    translations.SetValue(null, testTexts);
                    typeof(StandardQuoteListHeader).GetField("Loaded", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
                    StandardQuoteListHeader.StandardHeadings.Clear();
                    StandardQuoteListHeader.SecTypeHeadings.Clear();
                }
            }
        }

        [Fact]
        public void TradesFillingWholePagesGetNoEmptyPageAfterThem()
        {
            // The grid is built without any window or data core: columns come from the
            // AggregatedTradeValue type, and the rows are blank instances of it.
            var grid = new PageableGrid();
            grid.AddColumns<MarketManager.Ui.TimesAndSales.Data.AggregatedTradeValue>();
            grid.AddDataRows(Enumerable.Range(0, 40).Select(i => new MarketManager.Ui.TimesAndSales.Data.AggregatedTradeValue()).ToList());

            // 40 trades at 20 a page are two pages.
            Assert.Equal(2, grid.PageCount);
        }

        private static string[] Quotes(PageableGrid grid)
        {
            var columns = grid.GetColumnPropertys();
            // A column's VisibleIndex serves as the index into each row's values, so a missing or
            // duplicate FieldID fails Single.
            Func<string, int> column = field => columns.Single(c => c.FieldID == field).VisibleIndex;
            // The time is formatted to seconds because quotes are stamped at half minutes.
            return grid.Rows.Select(r => string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:HH:mm:ss} {1} {2}",
                r[column("time")], r[column("Close")], r[column("volume")])).ToArray();
        }

        private static int Column(TimesAndSales grids, string field)
        {
            // Same lookup as in Quotes, but on the trade grid.
            return grids.PageableGridTrade.GetColumnPropertys().Single(c => c.FieldID == field).VisibleIndex;
        }
    }
    /// <summary>The past times and sales over the sample data stubs/MarketServer ships (a session of its own).</summary>
    [Collection("DataCore")]
    public class TimesAndSalesPastSampleDayTests : IClassFixture<DataCoreSession>
    {
        private readonly DataCoreSession f;

        public TimesAndSalesPastSampleDayTests(DataCoreSession session)
        {
            f = session;
        }

        [Fact]
        public void TheWindowListsTheTradesOfTheDayOfTheInstrumentsLastQuote()
        {
            // SAP.ETR's quote is dated 06.03.2024 (25), the last day of its shipped trades.
            string shipped = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "stubs", "MarketServer", "data");
            File.Copy(Path.Combine(shipped, "instruments.txt"), Path.Combine(f.Data, "instruments.txt"), true);
            // The copied file is stamped five seconds ahead of now, which makes it newer than any
            // instruments file written earlier in this session.
            File.SetLastWriteTimeUtc(Path.Combine(f.Data, "instruments.txt"), DateTime.UtcNow.AddSeconds(5));
            // The shipped trades for the instrument replace whatever this session's data folder
            // held.
            CoreFolders.Write(f.Data, "timeseries/SAP.ETR.csv", File.ReadAllText(Path.Combine(shipped, "timeseries", "SAP.ETR.csv")));
            using (var form = new Form())
            {
                MainUi.Instance = new TestMainUi(form, new ThemeManager(new Defaults(), ThemeHelper.Themes), f.DataCore);
                try
                {
                    var window = new TimesAndSalesPast(new TimesAndSalesPastElement());
                    form.Controls.Add(window);
                    form.Show();
                    window.Instrument = "SAP.ETR";
                    var grids = window.Controls.OfType<TimesAndSales>().Single();
                    // Up to 300 polls, 50 ms apart, until at least two trade rows have arrived.
                    for (int i = 0; i < 300 && grids.PageableGridTrade.Rows.Count < 2; i++)
                    {
                        System.Windows.Forms.Application.DoEvents();
                        System.Threading.Thread.Sleep(50);
                    }
                    var columns = grids.PageableGridTrade.GetColumnPropertys();
                    Func<string, int> column = field => columns.Single(c => c.FieldID == field).VisibleIndex;
                    // Only the trades of the day of the instrument's last quote are expected. The
                    // full date is formatted in so that rows from another day would show up in the
                    // comparison.
                    Assert.Equal(new[] { "06.03.2024 09:00 101.5 49000", "06.03.2024 17:30 101.5 51000" },
                        grids.PageableGridTrade.Rows.Select(r => string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:dd.MM.yyyy HH:mm} {1} {2}",
                            r[column("time")], r[column("last")], r[column("volume")])).ToArray());
                }
                finally
                {
                    MainUi.Instance = null;
                }
            }
        }
    }
}
