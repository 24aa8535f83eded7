using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MarketManager.Data;
using MarketManager.Data.Chains;
using MarketManager.Data.Fields;
using MarketManager.Tests.Core;
using MarketManager.Tests.Data;
using MarketManager.Tests.Ui;
using MarketManager.Ui;
using MarketManager.Ui.Galsato.Look.Themes;
using MarketManager.Ui.HeadingsManager;
using MarketManager.Ui.Look;
using MarketManager.Ui.Quotelist;
using MarketManager.Ui.Quotelist.Columns;
using MarketManager.Ui.Quotelist.Rows;
using MarketManager.Ui.Quotelist.WatchLists;
using MarketManager.Ui.Serialization;
using Xunit;
using DataObject = MarketManager.Ui.DataObject;

namespace MarketManager.Tests.Quotelist
{
    /// <summary>
    /// The quote-list windows as the terminal shows them: in a form, with MainUi.Instance as their
    /// host, fed by the market-server stand-in.
    /// </summary>
    [Collection("DataCore")]
    public class QuoteListWindowTests : IClassFixture<DataCoreSession>
    {
        private readonly DataCoreSession f;

        public QuoteListWindowTests(DataCoreSession session)
        {
            f = session;
        }

        /// <summary>The test host, placing windows in no container and on the first watch-list tab.</summary>
        private class Host : TestMainUi, IMainUi
        {
            public Host(Form form, DataCore dataCore) : base(form, new ThemeManager(new Defaults(), ThemeHelper.Themes), dataCore) { }
            void IMainUi.SetContainerProperties(Control control, ContainerProperties properties) { }
            ContainerProperties IMainUi.GetContainerProperties(Control control) { return null; }
            int IMainUi.GetSelectedWatchlistIndex() { return 0; }
            void IMainUi.OnWorkspaceItemChanged(object sender, WorkspaceItemHasChangedEventArgs eventArgs) { }
        }

        /// <summary>Shows the window in a form, as the worksheet does, and hands it to the test.</summary>
        private void Show<T>(Func<T> create, Action<T> test) where T : Control
        {
            // The standard headings the program ships.
            foreach (string file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "General")))
                CoreFolders.Write(f.Folders.App, "General/" + Path.GetFileName(file), File.ReadAllText(file));
            using (Form form = new Form())
            {
                MainUi.Instance = new Host(form, f.DataCore);
                // As the program does from its window's thread: the data core's events come to it.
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

        private static List<QuotelistColumnProperty> Columns(params string[] fieldIds)
        {
            return fieldIds.Select((id, i) => new QuotelistColumnProperty { FieldID = id, FieldName = id, ColumnName = id, VisibleIndex = i, Visible = true }).ToList();
        }

        /// <summary>Each row of the panel: its instrument and the values of the given fields.</summary>
        private static string[] Rows(QuotePanel panel, params string[] fieldIds)
        {
            return panel.GridControl.HeaderRows.OfType<QuotelistValueRow>().Select(row => string.Join(" ", new[] { row.Instrument }.Concat(fieldIds.Select(id =>
            {
                QuoteListColumn column = panel.GridControl.Columns.OfType<QuoteListColumn>().First(c => c.FieldID == id);
                Field field = row.Cells[column].Value as Field;
                return field != null && field.HasValidValue ? field.ToString(false) : "-";
            })))).ToArray();
        }

        private static IEnumerable<string> VisibleColumns(QuotePanel panel)
        {
            return panel.GridControl.Columns.OfType<QuoteListColumn>().Where(c => c.Visible).OrderBy(c => c.VisibleIndex).Select(c => c.FieldID).ToArray();
        }

        [Fact]
        public void AWatchListShowsItsInstrumentsPricesAndChangesUpdatesAndTakesAnAddedOneAndDropsARemovedOne()
        {
            // The prices as the server holds them, SAP's and BMW's with the previous close (122)
            // it serves their change (64) from: 101.5 - 100.25 = 1.25, 88.2 - 89 = -0.8.
            Action<string, string> prices = (sapLast, sapVolume) =>
            {
                f.WriteInstruments(sapLast, sapVolume);
                File.AppendAllText(Path.Combine(f.Data, "instruments.txt"),
                    "SAP.ETR|Name=SAP SE|Exchange=ETR|SecType=1|PermissionType=RT|49=SAP SE|80=" + sapLast + "|53=" + sapVolume + "|122=100.25\n" +
                    "BMW.ETR|Name=BMW AG|Exchange=ETR|SecType=1|PermissionType=RT|49=BMW AG|80=88.2|53=80412|122=89\n");
            };
            prices("101.5", "120345");
            // The user's list as the create dialog makes it; its columns come from the standard heading of stocks.
            string symbol = Watchlist.Create(f.DataCore, new[] { "SAP.ETR", "BMW.ETR", "GBP.FXVWD" }, "Mine");
            Assert.NotNull(symbol);
            Show(() => new WatchListControl(new WatchListSerializableProperties { WatchListId = symbol }), window =>
            {
                QuotePanel panel = (QuotePanel)window.SelectedQuotePanel;
                Func<string> rows = () => panel.GridControl.Columns.Count == 0 ? "no columns" : string.Join(", ", Rows(panel, "80", "53", "64"));
                Assert.True(Until(() => rows() == "SAP.ETR 101.5 120,345 1.25, BMW.ETR 88.2 80,412 -0.8, GBP.FXVWD 0.8551 - -"), rows());
                prices("102.25", "120400");
                Assert.True(Until(() => rows() == "SAP.ETR 102.25 120,400 2.00, BMW.ETR 88.2 80,412 -0.8, GBP.FXVWD 0.8551 - -"), rows());

                // The user drops an instrument on the list, then deletes BMW's row: the server's list follows.
                DataObject dropped = new DataObject();
                dropped.SetFieldLists(new FieldLists(new List<string> { "BOND.ETR" }));
                panel.AddRowsFromDataObject(dropped);
                Func<string> stored = () => string.Join(", ", WatchlistUtils.GetWatchlist(f.DataCore.WebRequestServer, symbol).Value.GalsatoCodes);
                Assert.True(Until(() => stored() == "SAP.ETR, BMW.ETR, GBP.FXVWD, BOND.ETR"), stored());
                panel.GridControl.HeaderRows.OfType<QuotelistValueRow>().Single(r => r.Instrument == "BMW.ETR").IsSelected = true;
                typeof(Control).GetMethod("OnKeyUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(panel.GridControl, new object[] { new KeyEventArgs(Keys.Delete) });
                Assert.True(Until(() => stored() == "SAP.ETR, GBP.FXVWD, BOND.ETR"), stored());
                Assert.True(Until(() => rows() == "SAP.ETR 102.25 120,400 2.00, GBP.FXVWD 0.8551 - -, BOND.ETR - - -"), rows());
            });
            f.WriteInstruments("101.5", "120345");
        }

        [Fact]
        public void AQuoteIndexListsTheConstituentsOfAnIndex()
        {
            // The index as the shipped sample data holds it: its quotation flags (2039) carry bit 0 (valid) and bit 34 (an index with constituents).
            string shipped = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "stubs", "MarketServer", "data", "instruments.txt");
            File.AppendAllText(Path.Combine(f.Data, "instruments.txt"), File.ReadLines(shipped).Single(l => l.StartsWith("DAX.IDX|")) + "\n");
            Show(() => new QuoteIndexControl(), window =>
            {
                window.Instrument = "DAX.IDX";
                QuotePanel panel = window.Controls.OfType<QuotePanel>().Single();
                Func<string[]> rows = () => panel.GridControl.HeaderRows.OfType<QuotelistValueRow>().Select(r => r.Instrument).ToArray();
                Assert.True(Until(() => rows().Contains("SAP.ETR") && rows().Contains("BMW.ETR")), string.Join(", ", rows()));
            });
            f.WriteInstruments("101.5", "120345");
        }

        [Fact]
        public void AQuoteListsColumnsAndSortAreSavedAndRestored()
        {
            string file = Path.Combine(f.Folders.User, "watchlist.xml");
            Show(() => new WatchListControl(new WatchListSerializableProperties { ColumnList = Columns("80", "53", "49") }), window =>
            {
                QuotePanel panel = (QuotePanel)window.SelectedQuotePanel;
                // The user sorts by volume, descending, and drops the name column.
                panel.SetSortColumn(panel.GridControl.Columns.OfType<QuoteListColumn>().First(c => c.FieldID == "53"), Xceed.Grid.SortDirection.Descending);
                panel.GridControl.Columns.OfType<QuoteListColumn>().First(c => c.FieldID == "49").Visible = false;
                Assert.True(SerializationHelper.SerializeControl(MainUi.Instance.ThemeManager.AppearanceManager, window, file));
            });
            Show(() => (WatchListControl)SerializationHelper.DeserializeControlFromFile(MainUi.Instance.ThemeManager.AppearanceManager, typeof(WatchListControl), file), window =>
            {
                QuotePanel panel = (QuotePanel)window.SelectedQuotePanel;
                Assert.Equal(new[] { "80", "53" }, panel.GridControl.Columns.OfType<QuoteListColumn>().Where(c => c.Visible && c.FieldID != "18").OrderBy(c => c.VisibleIndex).Select(c => c.FieldID));
                Assert.Equal("53", panel.SortColumn.FieldID);
                Assert.Equal(Xceed.Grid.SortDirection.Descending, panel.SortColumn.SortDirection);
            });
        }
        /// <summary>
        /// Rows dragged onto a list, the first a row of several instruments (a multi-instrument
        /// list's): it gives a row per instrument in its order, the next row after them (they came
        /// in reverse, the next row between them).
        /// </summary>
        [Fact]
        public void ARowOfSeveralInstrumentsAddedToAListGivesARowPerInstrumentInItsOrder()
        {
            Show(() => new WatchListControl(new WatchListSerializableProperties { ColumnList = Columns("80") }), window =>
            {
                QuotePanel panel = (QuotePanel)window.SelectedQuotePanel;
                var rows = new List<Xceed.Grid.Row>
                {
                    new MarketManager.Ui.Quotelist.Extension.MultiQLValueRow { MultiInstruments = MarketManager.Ui.Quotelist.Extension.MultiInstruments.FromKey("SAP.ETR|BMW.ETR") },
                    new QuotelistValueRow { Instrument = "GBP.FXVWD" },
                };
                typeof(QuotePanel).GetMethod("AddRows", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(panel, new object[] { rows, -1 });
                Assert.Equal(new[] { "SAP.ETR", "BMW.ETR", "GBP.FXVWD" }, panel.GridControl.HeaderRows.OfType<QuotelistValueRow>().Select(r => r.Instrument));
            });
        }

        [Fact]
        public void CapitalMarketFavouritesListTheOffersTheServerMarksAsFavouritesTopProductsFirstThenByCategory()
        {
            // Offers (type GIS) as the server holds them: a top product, a bond and a certificate
            // among the favourites, and a bond that is none.
            File.AppendAllText(Path.Combine(f.Data, "instruments.txt"),
                "TOP1.GIS|Name=Top bond|Type=GIS|PermissionType=RT|49=Top bond|80=101|kapitalmarktFavorit=true|topProdukt=true|offertenkategorie=Renten\n" +
                "REN1.GIS|Name=Bond one|Type=GIS|PermissionType=RT|49=Bond one|80=99|kapitalmarktFavorit=true|topProdukt=false|offertenkategorie=Renten\n" +
                "REN2.GIS|Name=Bond two|Type=GIS|PermissionType=RT|49=Bond two|80=98|kapitalmarktFavorit=false|topProdukt=false|offertenkategorie=Renten\n" +
                "ZER1.GIS|Name=Certificate|Type=GIS|PermissionType=RT|49=Certificate|80=12|kapitalmarktFavorit=true|topProdukt=false|offertenkategorie=Zertifikate\n");
            // The search metadata, as the program asks for it once the user is logged on; the
            // window builds its category lists when it has come.
            MarketManager.Data.Metadata.SearchParameterMetadata.Initialize(f.DataCore.WebRequestServer, f.DataCore);
            Show(() => new MarketManager.Ui.Quotelist.CapitalMarketFavorites.CapitalMarketFavoritesControl(), window =>
            {
                QuotePanel panel = window.Controls.OfType<QuotePanel>().Single();
                Func<string[]> rows = () => panel.GridControl.HeaderRows.OfType<QuotelistValueRow>().Select(r => r.Instrument).ToArray();
                Assert.True(Until(() => rows().SequenceEqual(new[] { "TOP1.GIS", "REN1.GIS", "ZER1.GIS" })), string.Join(", ", rows()));
            });
            f.WriteInstruments("101.5", "120345");
        }

        [Fact]
        public void AlternativeInstrumentsListWhatTheServerNamesForAnInstrumentByWeight()
        {
            // Allianz's alternatives as the server holds them; the bond has neither WKN nor ISIN and is left out.
            File.AppendAllText(Path.Combine(f.Data, "instruments.txt"), "ALV.ETR|Name=Allianz|Exchange=ETR|ISIN=DE0008404005|SecType=1|PermissionType=RT|Alternatives=BOND.ETR:0.9,SAP.ETR:0.5,BMW.ETR:0.7\n");
            Show(() => new MarketManager.Ui.Quotelist.AlternativeInstruments.AlternativeInstrumentControl(), window =>
            {
                window.Instrument = "ALV.ETR";
                QuotePanel table = window.Controls.OfType<QuotePanel>().Single();
                Func<string[]> rows = () => table.GridControl.HeaderRows.OfType<QuotelistValueRow>().Select(r => r.Instrument).ToArray();
                // Heaviest first: BMW (0.7), then SAP (0.5), by their ISINs.
                Assert.True(Until(() => rows().SequenceEqual(new[] { "DE0005190003", "DE0007164600" })), string.Join(", ", rows()));
                // The shipped heading's columns, drawn with the server's names and prices.
                Assert.Equal(new[] { "18", "49", "80", "30", "28" }, VisibleColumns(table));
                Func<string> shown = () => string.Join(", ", Rows(table, "49", "80"));
                Assert.True(Until(() => shown() == "DE0005190003 BMW AG 88.2, DE0007164600 SAP SE 101.5"), shown());
            });
            f.WriteInstruments("101.5", "120345");
        }

        [Fact]
        public void AnalogInstrumentsOfACfdListWhatTheServerNamesForIt()
        {
            // A CFD and its analog instruments as the server holds them (security type 21 is a CFD).
            File.AppendAllText(Path.Combine(f.Data, "instruments.txt"), "DAX.CFD|Name=DAX CFD|Exchange=CFD|SecType=21|PermissionType=RT|49=DAX CFD|80=15000|Analogs=BMW.ETR,SAP.ETR\n");
            // The terminal knows an instrument's type once its fields have come.
            f.DataCore.FieldServer.Request(this, "DAX.CFD", "80", true);
            Assert.True(Until(() => f.DataCore.FieldServer.SecurityTypeCache.Contains("DAX.CFD")));
            Show(() => new MarketManager.Ui.Quotelist.AnalogInstruments.AnalogInstrumentsControl(), window =>
            {
                window.Instrument = "DAX.CFD";
                // The shipped heading's columns, drawn with the server's names and prices.
                Func<string[]> rows = () => window.Controls.OfType<QuotePanel>().SelectMany(t => Rows(t, "49", "80")).ToArray();
                Assert.True(Until(() => rows().SequenceEqual(new[] { "BMW.ETR BMW AG 88.2", "SAP.ETR SAP SE 101.5" })), string.Join(", ", rows()));
                Assert.Equal(new[] { "18", "49", "80", "30", "28" }, VisibleColumns(window.Controls.OfType<QuotePanel>().Single()));
            });
            f.WriteInstruments("101.5", "120345");
        }
    }
}
