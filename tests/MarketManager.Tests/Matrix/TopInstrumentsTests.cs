/*
 * Runs the top-instruments window against instrument data written to the session's instruments
 * file: an index and three members that name the index and carry a change in percent. Before the
 * window opens, the test copies the shipped request definitions, standard headings and German
 * texts into place and forces the statics that cache them to reload. It then checks the tab names
 * and waits for the index row, with its name, its price and its members ranked in the exchange
 * column. It then rewrites the data with a new index price and waits for the row to show it. The
 * finally block restores the host, the texts, the thread helper, the headings cache and the
 * instruments file for the other tests of the shared session.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MarketManager.Core;
using MarketManager.Data;
using MarketManager.Data.Fields;
using MarketManager.Data.Web.XmlInterface;
using MarketManager.Tests.Core;
using MarketManager.Tests.Data;
using MarketManager.Tests.Ui;
using MarketManager.Ui;
using MarketManager.Ui.Galsato.Look.Themes;
using MarketManager.Ui.HeadingsManager;
using MarketManager.Ui.Look;
using MarketManager.Ui.Matrix;
using MarketManager.Ui.Matrix.TopInstruments;
using MarketManager.Ui.Serialization;
using Xunit;

namespace MarketManager.Tests.Matrix
{
    /// <summary>
    /// The top-instruments window: a tab's underlyings with their live prices, and the
    /// instruments the XML interface ranks for them.
    /// </summary>
    [Collection("DataCore")]
    public class TopInstrumentsTests : IClassFixture<DataCoreSession>
    {
        private readonly DataCoreSession f;

        public TopInstrumentsTests(DataCoreSession session)
        {
            f = session;
        }

        /// <summary>The FTSE 100 and three of its members with their change of the day in percent.</summary>
        private void WriteIndex(string indexLast)
        {
            // The lines are appended; the test calls f.WriteInstruments before each call, and once
            // more at the end without these lines.
            string path = Path.Combine(f.Data, "instruments.txt");
            // One line per instrument: its key, then pipe-separated Name=Value pairs; the members
            // point to the index through Index= and carry ChangePercent 1.25, 2.10 and -0.40.
            File.AppendAllText(path,
                "UKX.IDX|Name=FTSE 100|ISIN=GB0001383545|Exchange=IDX|SecType=5|PermissionType=RT|49=FTSE 100|80=" + indexLast + "\n" +
                "VOD.LSE|Name=Vodafone|ISIN=GB00BH4HKS39|Exchange=LSE|SecType=1|PermissionType=RT|49=Vodafone|80=0.72|Index=UKX.IDX|ChangePercent=1.25\n" +
                "HSBA.LSE|Name=HSBC|ISIN=GB0005405286|Exchange=LSE|SecType=1|PermissionType=RT|49=HSBC|80=6.45|Index=UKX.IDX|ChangePercent=2.10\n" +
                "BP.LSE|Name=BP|ISIN=GB0007980591|Exchange=LSE|SecType=1|PermissionType=RT|49=BP|80=4.80|Index=UKX.IDX|ChangePercent=-0.40\n");
            // Sets the write time 1 to 999 seconds ahead of now, because Random.Next excludes its
            // upper bound.
            File.SetLastWriteTimeUtc(path, DateTime.UtcNow.AddSeconds(new Random().Next(1, 1000)));
        }

        /// <summary>
        /// Depth first, yielding every control of type T below the root, including matches nested
        /// inside other matches.
        /// </summary>
        private static IEnumerable<T> Descendants<T>(Control control) where T : Control
        {
            foreach (Control child in control.Controls)
            {
                if (child is T)
                    yield return (T)child;
                foreach (T t in Descendants<T>(child))
                    yield return t;
            }
        }

        /// <summary>
        /// Pumps messages, probes, and sleeps 100 ms after each miss, 300 times: about 30 seconds
        /// before it gives up and returns false.
        /// </summary>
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

        [Fact]
        public void TheMembersOfAnIndexAreRankedByTheirChangeAndTheIndexRowFollowsItsPrice()
        {
            // The base instruments first; WriteIndex then adds the index, priced at 7650.40, and
            // its members.
            f.WriteInstruments("101.5", "120345");
            WriteIndex("7650.40");
            // The tabs' requests the program ships (the index members, one column an exchange, ranked by their change).
            CoreFolders.Write(f.Folders.App, "Xml/TopInstrumentRequestsByKeys.xml", File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Xml", "TopInstrumentRequestsByKeys.xml")));
            // The standard headings the program ships (BestOfFTSE100: name, last, the ranked columns).
            foreach (string file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "General")))
                CoreFolders.Write(f.Folders.App, "General/" + Path.GetFileName(file), File.ReadAllText(file));
            // Resetting Loaded makes the standard headings be read again, now from the copied
            // files.
            FieldInfo loaded = typeof(StandardQuoteListHeader).GetField("Loaded", BindingFlags.NonPublic | BindingFlags.Static);
            loaded.SetValue(null, false);
            // The texts the program ships (its culture's file), which name the tabs.
            FieldInfo translations = typeof(AppUtils).GetField("translations", BindingFlags.NonPublic | BindingFlags.Static);
            // Kept so the finally block can put the test's own texts back.
            object testTexts = translations.GetValue(null);
            translations.SetValue(null, new Translations(null, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Translations", "Translations_de.xml")));
            using (Form form = new Form())
            {
                MainUi.Instance = new TestMainUi(form, new ThemeManager(new Defaults(), ThemeHelper.Themes), f.DataCore);
                f.DataCore.MagicCallFromUiThread();
                try
                {
                    TopInstrumentsControl window = new TopInstrumentsControl(new TopInstrumentsProperties());
                    window.Dock = DockStyle.Fill;
                    form.Controls.Add(window);
                    form.Show();
                    // The tab texts come from the German file installed above.
                    Assert.Equal(new[] { "FTSE 100", "FTSE 250", "Dow Jones", "SPI", "Devisen", "Rohstoffe", "Gold" }, Descendants<Infragistics.Win.UltraWinTabControl.UltraTabControl>(window).Single().Tabs.Select(t => t.Text));
                    TableGrid grid = Descendants<PageableTableControl>(window).Single().TableControl.Table;
                    // The cell of row 0 in the given column: 0 is the name, 1 the last price, 2
                    // the exchange's ranked members.
                    Func<int, object> value = column => grid.GetValueCell(0, column).Value;
                    // Waits for exactly one row, three columns and a valid price in column 1.
                    Assert.True(Until(() => grid.Rows.Count == 1 && grid.Columns.Count == 3 && value(1) is Field && ((Field)value(1)).HasValidValue));
                    Assert.Equal("UKX.IDX", grid.Rows[0].Instrument);
                    Assert.Equal("FTSE 100", ((Field)value(0)).ToString());
                    Assert.Equal(7650.4, ((Field)value(1)).DoubleValue, 2);
                    // The exchange's column: its members by change, the best shown.
                    Assert.Equal("LSE", grid.Columns[2].ColumnProperty.ColumnName);
                    TopInstrumentsTable.TopInstruments ranked = (TopInstrumentsTable.TopInstruments)value(2);
                    // Ranked by change, highest first: 2.10, 1.25, -0.40; the values are printed
                    // with the invariant culture, so the decimal point is fixed.
                    Assert.Equal(new[] { "HSBA.LSE 2.1", "VOD.LSE 1.25", "BP.LSE -0.4" },
                        Enumerable.Range(0, ranked.Count).Select(i => ranked[i].Instrument + " " + ranked[i].Value.ToString(System.Globalization.CultureInfo.InvariantCulture)));
                    // The expected text is built with the current culture, so the check holds
                    // whichever decimal separator that culture has; the cell shows only the best
                    // member's change, 2.1.
                    Assert.Equal(2.1.ToString("0.00"), grid.GetValueCell(0, 2).Text);

                    // The index moves: its row shows the new price.
                    f.WriteInstruments("101.5", "120345");
                    WriteIndex("7702.15");
                    // An exact double comparison: the cell must hold precisely the double for
                    // 7702.15.
                    Assert.True(Until(() => ((Field)value(1)).DoubleValue == 7702.15));
                    window.Dispose();
                }
                finally
                {
                    MainUi.Instance = null;
                    translations.SetValue(null, testTexts);
                    FieldInfo instance = typeof(UiThreadHelper).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static);
                    ((Control)instance.GetValue(null)).Dispose();
                    instance.SetValue(null, null);
                    // Reset again, so the next test reads the headings from its own folder rather
                    // than from this test's copies.
                    loaded.SetValue(null, false);
                    StandardQuoteListHeader.StandardHeadings.Clear();
                    StandardQuoteListHeader.SecTypeHeadings.Clear();
                    // Written again without WriteIndex, so the file no longer carries the index
                    // and its members.
                    f.WriteInstruments("101.5", "120345");
                }
            }
        }
    }
}
