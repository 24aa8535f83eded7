/*
 * Runs the program's quote-list, block-trade, settlement and favourites windows against the sample
 * data in stubs/MarketServer and checks what their tables list. Each test follows the same order.
 * It copies the sample files into a fresh DataCoreFixture's folders, logs on, primes any
 * once-per-process metadata, sets MainUi.Instance to a Host, and calls MagicCallFromUiThread. Only
 * then does it create the window. It then pumps messages until the table fills or about ten
 * seconds pass. The finally blocks undo every static the run touched, because these statics
 * outlive the fixture and the next test in the "DataCore" collection would otherwise see them.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MarketManager.Data;
using MarketManager.Data.DataLinking.Settlement;
using MarketManager.Tests.Data;
using MarketManager.Tests.Ui;
using MarketManager.Ui;
using MarketManager.Ui.Galsato.Look.Themes;
using MarketManager.Ui.HeadingsManager;
using MarketManager.Ui.Look;
using MarketManager.Ui.Matrix.Octopus;
using MarketManager.Ui.Quotelist;
using MarketManager.Ui.Quotelist.CapitalMarketFavorites;
using MarketManager.Ui.Quotelist.Rows;
using MarketManager.Ui.Serialization;
using Xunit;

namespace MarketManager.Tests.MarketServer
{
    /// <summary>
    /// The sample data stubs/MarketServer ships for the README's run, served by the stand-in to
    /// the program's own windows.
    /// </summary>
    [Collection("DataCore")]
    public class SampleDataTests
    {
        /// <summary>
        /// Resolves a sample file by climbing four folders up from the test output folder and then
        /// descending into stubs/MarketServer/data, so it depends on the build output keeping that
        /// depth.
        /// </summary>
        private static string Shipped(string file)
        {
            // Path.Combine keeps the ".." segments as they are; File.Copy resolves them when it
            // opens the file.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "stubs", "MarketServer", "data", file);
        }

        /// <summary>
        /// Host is the MainUi the windows reach through MainUi.Instance, with a theme manager built
        /// from the defaults and the known themes; the container-property calls do nothing and
        /// report no properties.
        /// </summary>
        private class Host : TestMainUi, IMainUi
        {
            public Host(Form form, DataCore dataCore) : base(form, new ThemeManager(new Defaults(), ThemeHelper.Themes), dataCore) { }
            void IMainUi.SetContainerProperties(Control control, ContainerProperties properties) { }
            ContainerProperties IMainUi.GetContainerProperties(Control control) { return null; }
        }

        /// <summary>
        /// Shows the window in a form with the shipped instruments and the shipped headings, and
        /// gives it the instrument; returns the instruments its tables list once they have come.
        /// </summary>
        private static string Listed(Func<Control> create, Action<Control> setInstrument, string instrument, string expected)
        {
            // Disposing the fixture and the form only after the finally block has reset the
            // statics keeps the shared state consistent while the window is torn down.
            using (DataCoreFixture f = new DataCoreFixture())
            using (Form form = new Form())
            {
                // The overwrite flag lets the sample instruments replace any instruments.txt the
                // fixture has already placed in its data folder.
                File.Copy(Shipped("instruments.txt"), Path.Combine(f.Data, "instruments.txt"), true);
                // Copies every file in the output's General folder into the app folder under
                // "General/", which is where the windows read their headings.
                foreach (string file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "General")))
                    MarketManager.Tests.Core.CoreFolders.Write(f.Folders.App, "General/" + Path.GetFileName(file), File.ReadAllText(file));
                f.LogOn("alice", "secret");
                // The terminal knows an instrument's type once its fields have come.
                f.DataCore.FieldServer.Request(form, instrument, "80", true);
                // Waits at most 100 × 100 ms for the instrument's security type to be cached; if
                // it never arrives, the loop simply ends and the window is shown anyway.
                for (int i = 0; i < 100 && !f.DataCore.FieldServer.SecurityTypeCache.Contains(instrument); i++)
                    System.Threading.Thread.Sleep(100);
                // The window's constructor reaches MainUi.Instance, so the Host must be set before
                // create() runs.
                MainUi.Instance = new Host(form, f.DataCore);
                f.DataCore.MagicCallFromUiThread();
                try
                {
                    // The window is created, added and shown before the instrument is set,
                    // matching the order in which the program opens it.
                    Control window = create();
                    form.Controls.Add(window);
                    form.Show();
                    setInstrument(window);
                    // Collects the instrument of every value row in every QuotePanel directly
                    // under the window, in panel order and then row order, as a comma-separated
                    // string that can be compared with expected.
                    Func<string> rows = () => string.Join(", ", window.Controls.OfType<QuotePanel>().SelectMany(p => p.GridControl.HeaderRows.OfType<QuotelistValueRow>()).Select(r => r.Instrument));
                    // Application.DoEvents lets the window handle the replies posted to the UI
                    // thread; without it, rows() would never change on this thread.
                    for (int i = 0; i < 100 && rows() != expected; i++)
                    {
                        System.Windows.Forms.Application.DoEvents();
                        System.Threading.Thread.Sleep(100);
                    }
                    // Returns whatever is listed when the loop ends, even if it does not match, so
                    // the caller's Assert.Equal shows the actual list.
                    string listed = rows();
                    window.Dispose();
                    return listed;
                }
                finally
                {
                    MainUi.Instance = null;
                    // Resets the private Loaded flag and clears both heading tables, so the next
                    // fixture's General folder is read again.
                    typeof(StandardQuoteListHeader).GetField("Loaded", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
                    StandardQuoteListHeader.StandardHeadings.Clear();
                    StandardQuoteListHeader.SecTypeHeadings.Clear();
                    // Disposes the helper's control and nulls the private field, so the next test
                    // creates a fresh one on its own form's thread.
                    FieldInfo instance = typeof(UiThreadHelper).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static);
                    ((Control)instance.GetValue(null)).Dispose();
                    instance.SetValue(null, null);
                }
            }
        }

        /// <summary>
        /// The expected string is passed twice: once to stop Listed's wait early and once to assert
        /// the result.
        /// </summary>
        [Fact]
        public void SapsAlternativeInstrumentsAndTheSapCfdsAnalogInstrumentsListTheShippedOnes()
        {
            // SAP.ETR's alternatives, heaviest first, by their ISINs: Siemens, then BMW.
            Assert.Equal("DE0007236101, DE0005190003", Listed(() => new MarketManager.Ui.Quotelist.AlternativeInstruments.AlternativeInstrumentControl(),
                w => ((MarketManager.Ui.Quotelist.AlternativeInstruments.AlternativeInstrumentControl)w).Instrument = "SAP.ETR", "SAP.ETR", "DE0007236101, DE0005190003"));
            // The window asks only for a CFD's analogs: the SAP CFD's are SAP on Xetra and Frankfurt.
            Assert.Equal("SAP.ETR, SAP.FFM", Listed(() => new MarketManager.Ui.Quotelist.AnalogInstruments.AnalogInstrumentsControl(),
                w => ((MarketManager.Ui.Quotelist.AnalogInstruments.AnalogInstrumentsControl)w).Instrument = "SAP.CFD", "SAP.CFD", "SAP.ETR, SAP.FFM"));
        }

        [Fact]
        public void EurexsBlockTradesShowTheShippedTradesOfTheOdaxClassToday()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            using (Form form = new Form())
            {
                File.Copy(Shipped("instruments.txt"), Path.Combine(f.Data, "instruments.txt"), true);
                // File.Copy does not create folders, so blocktrades must exist before the trade
                // file is copied.
                Directory.CreateDirectory(Path.Combine(f.Data, "blocktrades"));
                File.Copy(Shipped(Path.Combine("blocktrades", "XEUE.csv")), Path.Combine(f.Data, "blocktrades", "XEUE.csv"), true);
                foreach (string file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "General")))
                    MarketManager.Tests.Core.CoreFolders.Write(f.Folders.App, "General/" + Path.GetFileName(file), File.ReadAllText(file));
                f.LogOn("alice", "secret");
                // The exchanges' classes are asked for once a process: asked again of this server.
                Type blockTrades = typeof(MarketManager.Data.DataLinking.BlockTrades.BlockTrades);
                foreach (string flag in new[] { "metadataIsRequested", "metadataIsInitialized" })
                    blockTrades.GetField(flag, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
                // Initialize is private and takes the server that answers the metadata request;
                // after the flags are cleared, it asks this fixture's server.
                blockTrades.GetMethod("Initialize", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { f.DataCore.WebRequestServer });
                Type underlyings = blockTrades.Assembly.GetType("MarketManager.Data.DataLinking.BlockTrades.UnderlyingDictionary");
                // Nulling the private instance before Initialize makes the underlyings dictionary
                // rebuild from this fixture's DataContext.
                underlyings.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
                underlyings.GetMethod("Initialize").Invoke(null, new object[] { f.DataCore.DataContext });
                // Polls CheckMetadata with a callback that does nothing, for up to about ten
                // seconds, until the class metadata is reported ready.
                for (int i = 0; i < 100 && !MarketManager.Data.DataLinking.BlockTrades.BlockTrades.CheckMetadata((s, e) => { }); i++)
                    System.Threading.Thread.Sleep(100);
                MainUi.Instance = new Host(form, f.DataCore);
                f.DataCore.MagicCallFromUiThread();
                try
                {
                    // The configuration selects the XEUE market, options, and the ODAX class,
                    // which limits the table to that class's trades.
                    var properties = new MarketManager.Ui.Matrix.Octopus.BlockTradesControlProperties { DataConfig = new MarketManager.Ui.Matrix.Octopus.BlockTradesConfig("XEUE", MarketManager.Data.Common.SecType.Option, "ODAX") };
                    var window = new MarketManager.Ui.Matrix.Octopus.BlockTradesControl(properties);
                    form.Controls.Add(window);
                    form.Show();
                    // The lambda must be declared as null first so that its own body can call all;
                    // it yields every descendant of a control, each parent before its children.
                    Func<Control, System.Collections.Generic.IEnumerable<Control>> all = null;
                    all = c => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(all(x)));
                    // Single throws unless exactly one QuickGrid exists anywhere in the window, so
                    // the assertions cannot read the wrong grid.
                    var table = all(window).OfType<MarketManager.Ui.Matrix.TimeAndSales.QuickGrid>().Single().TableManagement;
                    // Stops once two rows are present; if fewer arrive in time, the RowCount
                    // assertion below fails with the count actually reached.
                    for (int i = 0; i < 100 && table.RowCount < 2; i++)
                    {
                        System.Windows.Forms.Application.DoEvents();
                        System.Threading.Thread.Sleep(100);
                    }
                    // Today's two ODAX trades: the call and the put, each with its price last.
                    Assert.Equal(2, table.RowCount);
                    // Column 8 holds the price; the two rows are read in the order the table shows
                    // them.
                    Assert.Equal(new[] { "412.50", "98.25" }, Enumerable.Range(0, 2).Select(r => table.GetValueCell(r, 8).Text).ToArray());
                    window.Dispose();
                }
                finally
                {
                    MainUi.Instance = null;
                    typeof(StandardQuoteListHeader).GetField("Loaded", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
                    StandardQuoteListHeader.StandardHeadings.Clear();
                    StandardQuoteListHeader.SecTypeHeadings.Clear();
                    FieldInfo instance = typeof(UiThreadHelper).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static);
                    ((Control)instance.GetValue(null)).Dispose();
                    instance.SetValue(null, null);
                }
            }
        }

        [Fact]
        public void TheSettlementWindowListsTheShippedDaxTradesAtItsTicks()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            using (Form form = new Form())
            {
                File.Copy(Shipped("instruments.txt"), Path.Combine(f.Data, "instruments.txt"), true);
                // The settlement window takes its trades from the copied time series file.
                Directory.CreateDirectory(Path.Combine(f.Data, "timeseries"));
                File.Copy(Shipped(Path.Combine("timeseries", "DAX.IDX.csv")), Path.Combine(f.Data, "timeseries", "DAX.IDX.csv"), true);
                foreach (string file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "General")))
                    MarketManager.Tests.Core.CoreFolders.Write(f.Folders.App, "General/" + Path.GetFileName(file), File.ReadAllText(file));
                // The shipped definition DAX (30 ticks up to 17:30) on yesterday's weekday: today's ticks may lie ahead.
                string definitions = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config", Settlement.FileName))
                    .Replace("<Type>Day</Type>", "<Type>Week</Type>").Replace("<Day>0</Day>", "<Day>" + (int)DateTime.Today.AddDays(-1).DayOfWeek + "</Day>");
                MarketManager.Tests.Core.CoreFolders.Write(Path.Combine(f.Folders.App, "Config"), Settlement.FileName, definitions);
                // Settlement caches its definitions in a private static; nulling it makes the next
                // read pick up the rewritten file.
                FieldInfo read = typeof(Settlement).GetField("definitions", BindingFlags.NonPublic | BindingFlags.Static);
                read.SetValue(null, null);
                f.LogOn("alice", "secret");
                MainUi.Instance = new Host(form, f.DataCore);
                f.DataCore.MagicCallFromUiThread();
                try
                {
                    // As the program creates it for its tool: the first definition is chosen.
                    SettlementControl window = new SettlementControl();
                    form.Controls.Add(window);
                    form.Show();
                    Func<Control, System.Collections.Generic.IEnumerable<Control>> all = null;
                    all = c => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(all(x)));
                    var table = all(window).OfType<MarketManager.Ui.Matrix.TimeAndSales.QuickGrid>().Single().TableManagement;
                    // Joins the first three cells of row i, which are the tick time, the trade and
                    // the settlement, with single spaces.
                    Func<int, string> row = i => string.Join(" ", Enumerable.Range(0, 3).Select(c => table.GetValueCell(i, c).Text));
                    // Row 29 is the thirtieth, the 17:30 tick, so this waits until the last tick
                    // has been filled.
                    for (int i = 0; i < 100 && !row(29).StartsWith("17:30:00"); i++)
                    {
                        System.Windows.Forms.Application.DoEvents();
                        System.Threading.Thread.Sleep(100);
                    }
                    // 17:01 takes the trade of 17:00:50, 17:30 that of 17:29:50; the settlement is the mean so far.
                    Assert.Equal(30, table.RowCount);
                    // The second row's settlement is the mean of its two trades: (15,998.40 +
                    // 15,997.40) / 2 = 15,997.90.
                    Assert.Equal(new[] { "17:01:00 15,998.40 15,998.40", "17:02:00 15,997.40 15,997.90", "17:30:00 16,012.40 16,005.83" }, new[] { row(0), row(1), row(29) });
                    window.Dispose();
                }
                finally
                {
                    // Clearing the definitions again keeps the rewritten weekday config out of
                    // later tests.
                    read.SetValue(null, null);
                    MainUi.Instance = null;
                    typeof(StandardQuoteListHeader).GetField("Loaded", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
                    StandardQuoteListHeader.StandardHeadings.Clear();
                    StandardQuoteListHeader.SecTypeHeadings.Clear();
                    FieldInfo instance = typeof(UiThreadHelper).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static);
                    ((Control)instance.GetValue(null)).Dispose();
                    instance.SetValue(null, null);
                }
            }
        }

        [Fact]
        public void TheCapitalMarketFavouritesShowTheShippedOffersTheTopProductFirst()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            using (Form form = new Form())
            {
                File.Copy(Shipped("instruments.txt"), Path.Combine(f.Data, "instruments.txt"), true);
                f.LogOn("alice", "secret");
                // The favourites window looks up its offers through the search-parameter metadata,
                // which is initialised against this fixture's request server and DataCore.
                MarketManager.Data.Metadata.SearchParameterMetadata.Initialize(f.DataCore.WebRequestServer, f.DataCore);
                MainUi.Instance = new Host(form, f.DataCore);
                f.DataCore.MagicCallFromUiThread();
                try
                {
                    CapitalMarketFavoritesControl window = new CapitalMarketFavoritesControl();
                    form.Controls.Add(window);
                    form.Show();
                    QuotePanel panel = window.Controls.OfType<QuotePanel>().Single();
                    Func<string> rows = () => string.Join(", ", panel.GridControl.HeaderRows.OfType<QuotelistValueRow>().Select(r => r.Instrument));
                    // Waits up to about thirty seconds, but stops as soon as any row is listed, so
                    // the assertion sees the first listing the panel shows.
                    for (int i = 0; i < 300 && rows() == ""; i++)
                    {
                        System.Windows.Forms.Application.DoEvents();
                        System.Threading.Thread.Sleep(100);
                    }
                    Assert.Equal("MBAA01.MBK, MBAA02.MBK, MBRE01.MBK, MBZE01.MBK", rows());
                    window.Dispose();
                }
                finally
                {
                    MainUi.Instance = null;
                    // The standard headings are read once a process: the next test's folder reads its own.
                    typeof(StandardQuoteListHeader).GetField("Loaded", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
                    StandardQuoteListHeader.StandardHeadings.Clear();
                    StandardQuoteListHeader.SecTypeHeadings.Clear();
                    FieldInfo instance = typeof(UiThreadHelper).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static);
                    ((Control)instance.GetValue(null)).Dispose();
                    instance.SetValue(null, null);
                }
            }
        }
    }
}
