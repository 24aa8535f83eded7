using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MarketManager.Data;
using MarketManager.Data.DataLinking.BlockTrades;
using MarketManager.Data.DataLinking.Settlement;
using MarketManager.Tests.Core;
using MarketManager.Tests.Data;
using MarketManager.Tests.Ui;
using MarketManager.Ui;
using MarketManager.Ui.HeadingsManager;
using MarketManager.Ui.Galsato.Look.Themes;
using MarketManager.Ui.Look;
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.Matrix.Octopus;
using MarketManager.Ui.Matrix.TimeAndSales;
using MarketManager.Ui.Reporting;
using MarketManager.Ui.Serialization;
using Xunit;

namespace MarketManager.Tests.Matrix
{
    /// <summary>
    /// The times and sales window and the exchange views as the terminal shows them: in a form,
    /// with MainUi.Instance as their host and the headings the program ships, fed by the
    /// market-server stand-in.
    /// </summary>
    [Collection("DataCore")]
    public class ExchangeViewTests : IClassFixture<DataCoreSession>
    {
        private readonly DataCoreSession f;

        public ExchangeViewTests(DataCoreSession session)
        {
            f = session;
        }

        private void Show<T>(Func<T> create, Action<T> test) where T : Control
        {
            foreach (string file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "General")))
                CoreFolders.Write(f.Folders.App, "General/" + Path.GetFileName(file), File.ReadAllText(file));
            using (Form form = new Form())
            {
                MainUi.Instance = new TestMainUi(form, new ThemeManager(new Defaults(), ThemeHelper.Themes), f.DataCore);
                f.DataCore.MagicCallFromUiThread();
                try
                {
                    T window = create();
                    window.Dock = DockStyle.Fill;
                    form.Controls.Add(window);
                    form.Show();
                    test(window);
                    window.Dispose();
                }
                finally
                {
                    MainUi.Instance = null;
                    FieldInfo instance = typeof(UiThreadHelper).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static);
                    ((Control)instance.GetValue(null)).Dispose();
                    instance.SetValue(null, null);
                    // The standard headings are read once a process: the next test's folder reads its own.
                    typeof(StandardQuoteListHeader).GetField("Loaded", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
                    StandardQuoteListHeader.StandardHeadings.Clear();
                    StandardQuoteListHeader.SecTypeHeadings.Clear();
                }
            }
        }

        /// <summary>Pumps the form's messages until the probe holds, at most 30 seconds.</summary>
        private static bool Until(Func<bool> probe)
        {
            for (int i = 0; i < 300; i++)
            {
                System.Windows.Forms.Application.DoEvents();
                if (probe())
                    return true;
                System.Threading.Thread.Sleep(100);
            }
            return false;
        }

        /// <summary>The rows of a printed table, in the order it shows them, each its cells' texts.</summary>
        private static string[] Printed(IReportObject table)
        {
            return ((ReportTable)table).ReportingGrid.Rows.Select(r => string.Join(" ", r.Cells.Select(c => Convert.ToString(c.CellValue)))).ToArray();
        }

        [Fact]
        public void TimesAndSalesListTheTradesOfAnInstrumentNewestFirst()
        {
            string day = DateTime.Today.ToString("yyyy-MM-dd");
            CoreFolders.Write(f.Data, "timeseries/DTE.ETR.csv",
                day + "T09:00:00;20.00;20.00;20.00;20.00;100\n" +
                day + "T09:01:00;20.50;20.50;20.50;20.50;300\n" +
                day + "T09:02:00;20.40;20.40;20.40;20.40;200\n");
            // The quote's date and time (25, 82) end the requested span of the day.
            f.WriteInstruments("101.5", "120345");
            File.AppendAllText(Path.Combine(f.Data, "instruments.txt"),
                "DTE.ETR|Name=Deutsche Telekom|Exchange=ETR|SecType=1|PermissionType=RT|49=Deutsche Telekom|80=20.40|81=200|25=" + day + "|82=09:02:00\n");
            Show(() => new TimesAndSalesControl(new TimesAndSalesProperties { Instrument = "DTE.ETR" }), window =>
            {
                TimesAndSalesTable trades = AllControls(window).OfType<TimesAndSalesTable>().ElementAt(1);
                Assert.True(Until(() => trades.TableManagement.RowCount >= 3));
                Assert.Equal(new[] { "09:02:00 20.4000 200", "09:01:00 20.5000 300", "09:00:00 20.0000 100" }, Printed(trades.GetReportObjects()[0]));
            });
        }

        [Fact]
        public void TimesAndSalesFromTheSampleDayListTheShippedTradesOfThatDay()
        {
            // The sample data stubs/MarketServer ships: SAP.ETR's quote dated on its trades' last day (25, 82).
            string shipped = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "stubs", "MarketServer", "data");
            File.Copy(Path.Combine(shipped, "instruments.txt"), Path.Combine(f.Data, "instruments.txt"), true);
            CoreFolders.Write(f.Data, "timeseries/SAP.ETR.csv", File.ReadAllText(Path.Combine(shipped, "timeseries", "SAP.ETR.csv")));
            // A period from that day on, as the period dialog saves it; the quote's time ends it.
            TimesAndSalesPeriod period = new TimesAndSalesPeriod(false, new DateTime(2024, 3, 6), "", true, DateTime.Now);
            Show(() => new TimesAndSalesControl(new TimesAndSalesProperties { Instrument = "SAP.ETR", Period = period }), window =>
            {
                TimesAndSalesTable trades = AllControls(window).OfType<TimesAndSalesTable>().ElementAt(1);
                Assert.True(Until(() => trades.TableManagement.RowCount >= 2));
                Assert.Equal(new[] { "17:30:00 101.5000 51,000", "09:00:00 101.5000 49,000" }, Printed(trades.GetReportObjects()[0]));
            });
        }

        [Fact]
        public void TheSettlementIsTheMeanOfTheTradesAtItsTicks()
        {
            // A weekly settlement on yesterday's weekday: three ticks a minute apart up to 17:30,
            // each the last trade at most 30 seconds before it.
            DateTime day = DateTime.Today.AddDays(-1);
            CoreFolders.Write(Path.Combine(f.Folders.App, "Config"), Settlement.FileName,
                "<SettlementDefinitions><Definitions><SettlementDefinition><Id>WEEKLY</Id><Instrument>BMW.ETR</Instrument><Fuzziness>30</Fuzziness>" +
                "<Period><Type>Week</Type><Value>3</Value></Period><CalculationEndTicks>" + new TimeSpan(17, 30, 0).Ticks + "</CalculationEndTicks>" +
                "<Day>" + (int)day.DayOfWeek + "</Day><Week>0</Week></SettlementDefinition></Definitions></SettlementDefinitions>");
            typeof(Settlement).GetField("definitions", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            string at = day.ToString("yyyy-MM-dd") + "T";
            CoreFolders.Write(f.Data, "timeseries/BMW.ETR.csv",
                at + "17:27:50;100.00;100.00;100.00;100.00;10\n" +
                at + "17:28:40;101.00;101.00;101.00;101.00;10\n" +
                at + "17:29:55;102.00;102.00;102.00;102.00;10\n");
            Show(() => new SettlementControl(new SettlementControlProperties()), window =>
            {
                TableManagement table = AllControls(window).OfType<QuickGrid>().Single().TableManagement;
                Func<int, string> row = i => string.Join(" ", Enumerable.Range(0, 3).Select(c => table.GetValueCell(i, c).Text));
                Assert.True(Until(() => table.RowCount == 3 && row(2).EndsWith("101.00")));
                // 17:28 takes the trade of 17:27:50, 17:29 that of 17:28:40, 17:30 that of 17:29:55.
                Assert.Equal(new[] { "17:28:00 100.00 100.00", "17:29:00 101.00 100.50", "17:30:00 102.00 101.00" }, Enumerable.Range(0, 3).Select(row).ToArray());
            });
        }

        [Fact]
        public void TheVolumeInformationShowsAnExchangesVolumesLessItsBlockTrades()
        {
            // Eurex's stock derivatives and all its derivatives today: all trades and the block trades among them.
            f.WriteInstruments("101.5", "120345");
            File.AppendAllText(Path.Combine(f.Data, "instruments.txt"),
                "XEUESTOCK.XEQDV|Name=Eurex stock derivatives|Exchange=XEUE|PermissionType=RT|1525=300|1526=200|1527=500|1528=100|1529=50|1530=200\n" +
                "XEUETOTAL.XEQDV|Name=Eurex derivatives|Exchange=XEUE|PermissionType=RT|1525=300|1526=200|1527=500|1528=100|1529=50|1530=200\n");
            // The days before, all of Eurex: calls, puts, futures, then the block trades among them.
            CoreFolders.Write(f.Data, "volumes/XEUETOTAL.XEQDV.csv", "2026-12-10;250;250;1000;50;50;0\n2026-12-11;400;100;900;100;20;300\n");
            Show(() => new VolumeInfoControl(new VolumeInfoControlProperties { MarketId = "XEUE" }), window =>
            {
                // The panel's cells, by instrument and field, with the text each shows.
                VolumeInfoPanel panel = AllControls(window).OfType<VolumeInfoPanel>().Single();
                System.Collections.IDictionary cells = (System.Collections.IDictionary)typeof(VolumeInfoPanel).GetField("fieldPaintInfos", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(panel);
                Func<string, string, string> cellOf = (instrument, id) => cells.Keys.Cast<MarketManager.Data.Fields.Field>().Where(k => k.Instrument == instrument && k.MetaData.Id == id)
                    .Select(k => (string)cells[k].GetType().GetProperty("Text").GetValue(cells[k])).Single();
                Func<string, string> cell = id => cellOf("XEUE.S.U.OCTOPUS.VI.MMF", id);
                Assert.True(Until(() => cell("106305") == "650"));
                // The stock row (generation 0): calls 300 - 100, puts 200 - 50, futures 500 - 200; options 350, volume 650.
                Assert.Equal(new[] { "200", "150", "350", "300", "650" }, new[] { "106300", "106301", "106303", "106304", "106305" }.Select(cell).ToArray());
                // The total's day rows (generation g: field base + 10 g), newest first: date, volume, options, calls, puts, ratio, futures.
                Func<int, string> day = g => string.Join(" ", new[] { 106306, 106305, 106303, 106300, 106301, 106302, 106304 }.Select(b => cellOf("XEUE.T.U.OCTOPUS.VI.MMF", (b + 10 * g).ToString())));
                Assert.True(Until(() => day(2).Contains("1,400")));
                // 11 Dec: calls 400 - 100, puts 100 - 20, futures 900 - 300; 10 Dec: 250 - 50, 250 - 50, 1000 - 0.
                Assert.Equal(new[] { "12/11/2026 980 380 300 80 3.75 600", "12/10/2026 1,400 400 200 200 1.00 1,000" }, new[] { day(1), day(2) });
            });
        }

        [Fact]
        public void TheVolumeInformationFromItsToolShowsTheShippedVolumesOfTheFirstMarketOfItsList()
        {
            // The sample data stubs/MarketServer ships: MFOX's derivatives today and its volumes of the days before.
            string shipped = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "stubs", "MarketServer", "data");
            File.Copy(Path.Combine(shipped, "instruments.txt"), Path.Combine(f.Data, "instruments.txt"), true);
            CoreFolders.Write(f.Data, "volumes/MFOXTOTAL.XEQDV.csv", File.ReadAllText(Path.Combine(shipped, "volumes", "MFOXTOTAL.XEQDV.csv")));
            // As the program opens it from its tool: no market chosen, the first of its list (by its text, the bare code) is shown.
            Show(() => new VolumeInfoControl(), window =>
            {
                Assert.Equal("MFOX", window.MarketId);
                VolumeInfoPanel panel = AllControls(window).OfType<VolumeInfoPanel>().Single();
                System.Collections.IDictionary cells = (System.Collections.IDictionary)typeof(VolumeInfoPanel).GetField("fieldPaintInfos", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(panel);
                Func<string, string, string> cellOf = (instrument, id) => cells.Keys.Cast<MarketManager.Data.Fields.Field>().Where(k => k.Instrument == instrument && k.MetaData.Id == id)
                    .Select(k => (string)cells[k].GetType().GetProperty("Text").GetValue(cells[k])).Single();
                // The stock row less its block trades: calls 52,000 - 4,000, puts 48,000 - 3,500, futures 21,000 - 1,000.
                Assert.True(Until(() => cellOf("MFOX.S.U.OCTOPUS.VI.MMF", "106305") == "112,500"));
                Assert.Equal(new[] { "48,000", "44,500", "92,500", "20,000" }, new[] { "106300", "106301", "106303", "106304" }.Select(id => cellOf("MFOX.S.U.OCTOPUS.VI.MMF", id)).ToArray());
                // The newest day of all MFOX (8 March 2024): calls 71,400 - 5,600, puts 72,600 - 6,300, futures 64,100 - 7,400.
                Func<string> day = () => string.Join(" ", new[] { 106316, 106315, 106313, 106310, 106311, 106312, 106314 }.Select(b => cellOf("MFOX.T.U.OCTOPUS.VI.MMF", b.ToString())));
                Assert.True(Until(() => day().Contains("188,800")));
                Assert.Equal("3/8/2024 188,800 132,100 65,800 66,300 0.99 56,700", day());
            });
        }

        [Fact]
        public void TheBlockTradesOfAnExchangeShowTheTradesOfTheChosenClass()
        {
            // Eurex's block trades today: two of the ODAX options, one of OESX, one of ODAX yesterday.
            string day = DateTime.Today.ToString("yyyy-MM-dd");
            f.WriteInstruments("101.5", "120345");
            File.AppendAllText(Path.Combine(f.Data, "instruments.txt"),
                "ODAX2703C12000.XEUE|Name=DAX call 12000|Exchange=XEUE|SecType=7|PermissionType=RT|96=ODAX|386=C|149=2027-03-19|95=12000\n" +
                "ODAX2703P11500.XEUE|Name=DAX put 11500|Exchange=XEUE|SecType=7|PermissionType=RT|96=ODAX|386=P|149=2027-03-19|95=11500\n" +
                "OESX2703C4000.XEUE|Name=Euro Stoxx call 4000|Exchange=XEUE|SecType=7|PermissionType=RT|96=OESX|386=C|149=2027-03-19|95=4000\n");
            CoreFolders.Write(f.Data, "blocktrades/XEUE.csv",
                DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd") + "T16:00:00;ODAX2703C12000.XEUE;240.00;100;100\n" +
                day + "T11:30:00;ODAX2703P11500.XEUE;80.25;300;1500\n" +
                day + "T10:45:00;OESX2703C4000.XEUE;55.00;700;700\n" +
                day + "T10:15:00;ODAX2703C12000.XEUE;250.50;500;1200\n");
            // The exchanges' classes are asked for once a process, when the Octopus user logs on: asked again of this session.
            foreach (string flag in new[] { "metadataIsRequested", "metadataIsInitialized" })
                typeof(BlockTrades).GetField(flag, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            typeof(BlockTrades).GetMethod("Initialize", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { f.DataCore.WebRequestServer });
            Type underlyings = typeof(BlockTrades).Assembly.GetType("MarketManager.Data.DataLinking.BlockTrades.UnderlyingDictionary");
            underlyings.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            underlyings.GetMethod("Initialize").Invoke(null, new object[] { f.DataCore.DataContext });
            Assert.True(Until(() => BlockTrades.CheckMetadata((s, e) => { })));
            BlockTradesControlProperties properties = new BlockTradesControlProperties { DataConfig = new BlockTradesConfig("XEUE", MarketManager.Data.Common.SecType.Option, "ODAX") };
            Show(() => new BlockTradesControl(properties), window =>
            {
                // The saved market and class are restored.
                TableManagement table = AllControls(window).OfType<QuickGrid>().Single().TableManagement;
                Func<int, string> row = i => string.Join(" ", Enumerable.Range(0, 9).Select(c => table.GetValueCell(i, c).Text));
                Assert.True(Until(() => table.RowCount == 2 && row(1).EndsWith("80.25")));
                // Today's ODAX trades, oldest first, each with its option's type, class, maturity and strike.
                Assert.Equal(new[] { day + " 10:15:00 C ODAX 2027 03 12,000.00 500 1,200 250.50", day + " 11:30:00 P ODAX 2027 03 11,500.00 300 1,500 80.25" },
                    Enumerable.Range(0, 2).Select(row).ToArray());
            });
            // A new window shows the exchange's first entry, all its classes: today's three trades.
            Show(() => new BlockTradesControl(new BlockTradesControlProperties()), window =>
            {
                TableManagement table = AllControls(window).OfType<QuickGrid>().Single().TableManagement;
                Assert.True(Until(() => table.RowCount == 3));
                Assert.Equal(new[] { "ODAX", "OESX", "ODAX" }, Enumerable.Range(0, 3).Select(i => table.GetValueCell(i, 2).Text).ToArray());
            });
        }

        private static IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in AllControls(child))
                    yield return grandChild;
            }
        }
    }
}
