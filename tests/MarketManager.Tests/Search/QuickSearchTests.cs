/*
 * Runs the quick-search control in a bare Form. It writes instruments to the shared
 * DataCoreSession and swaps the private static translations of AppUtils for the German file by
 * reflection. It installs a TestMainUi, passes a word through a DataObject and polls until the
 * result grid fills. The finally block undoes each global change: translations, the control,
 * MainUi.Instance, the UiThreadHelper instance and the cached headings. Shown and ForgetHeadings
 * are also used by the bond and equity search tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using MarketManager.Data;
using MarketManager.Tests.Core;
using MarketManager.Tests.Data;
using MarketManager.Tests.Ui;
using MarketManager.Ui;
using MarketManager.Ui.Galsato.Look.Themes;
using MarketManager.Ui.HeadingsManager;
using MarketManager.Ui.Look;
using MarketManager.Ui.Quotelist.Rows;
using MarketManager.Ui.Search;
using MarketManager.Ui.SearchResultGrid;
using MarketManager.Ui.Serialization;
using Xunit;
using DataObject = MarketManager.Ui.DataObject;

namespace MarketManager.Tests.Search
{
    [Collection("DataCore")]
    public class QuickSearchTests : IClassFixture<DataCoreSession>
    {
        private readonly DataCoreSession f;

        public QuickSearchTests(DataCoreSession session)
        {
            f = session;
        }

        // The stand-in's instruments: two stocks and a bond named Siemens, and BMW; the window
        // in the program's texts (011's Translations_de.xml).
        [Fact]
        public void AWordListsTheStocksWhoseNamesHoldItInTheResultGrid()
        {
            string path = Path.Combine(f.Data, "instruments.txt");
            // Only the two stock rows whose names contain the word are expected, in file order,
            // because the assert below does not sort. The bond's name matches too, but the bond is
            // left out.
            CoreFolders.Write(f.Data, "instruments.txt",
                "SIE.ETR|Name=Siemens AG|ISIN=DE0007236101|Exchange=ETR|Type=STK|PermissionType=RT|49=Siemens AG|80=180.5\n" +
                "BMW.ETR|Name=BMW AG|ISIN=DE0005190003|Exchange=ETR|Type=STK|PermissionType=RT|49=BMW AG|80=88.2\n" +
                "ENR.ETR|Name=Siemens Energy AG|ISIN=DE000ENER6Y0|Exchange=ETR|Type=STK|PermissionType=RT|49=Siemens Energy AG|80=25.1\n" +
                "SIE29.FFM|Name=Siemens Financieringsmaat 2029|ISIN=XS1955187692|Exchange=FFM|Type=BND|PermissionType=RT|49=Siemens 2029\n");
            File.SetLastWriteTimeUtc(path, DateTime.UtcNow.AddSeconds(new Random().Next(1000, 2000)));
            // Headings are cleared before the control is built, so they are read from this
            // session's files and not from an earlier test's cache.
            ForgetHeadings();
            // The current value is kept in testTexts so that finally can restore it. The label and
            // paging texts asserted below come from the German file.
            FieldInfo translations = typeof(MarketManager.Core.AppUtils).GetField("translations", BindingFlags.NonPublic | BindingFlags.Static);
            object testTexts = translations.GetValue(null);
            translations.SetValue(null, new MarketManager.Core.Translations(null, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Translations", "Translations_de.xml")));
            using (Form form = new Form())
            {
                MainUi.Instance = new TestMainUi(form, new ThemeManager(new Defaults(), ThemeHelper.Themes), f.DataCore);
                f.DataCore.MagicCallFromUiThread();
                QuickSearchControl search = null;
                try
                {
                    // As the main window does with a word typed in its quick-search box.
                    search = new QuickSearchControl();
                    search.Dock = DockStyle.Fill;
                    form.Controls.Add(search);
                    form.Show();
                    DataObject word = new DataObject();
                    word.SetData("siemens");
                    search.SetDataObject(word);
                    IEnumerable<string> shown = null;
                    // Polls up to 300 times with 20 ms sleeps, about six seconds, and pumps
                    // messages between reads so the result can reach the grid. shown keeps the
                    // last list read, even if it stayed empty.
                    for (int i = 0; i < 300 && !(shown = Shown(search.ResultPanel.SearchResultcontrol)).Any(); i++)
                    {
                        System.Windows.Forms.Application.DoEvents();
                        Thread.Sleep(20);
                    }
                    Assert.Equal(new[] { "SIE.ETR", "ENR.ETR" }, shown);
                    Assert.Contains("ISIN/WKN/Name", Descendants(search).Select(c => c.Text));
                    // The paging text is expected to report one page and two hits, which matches
                    // the two stocks asserted above.
                    Assert.Contains("Seite 1 von 1, 2 Treffer", Descendants(search).Select(c => c.Text));
                    // The theme reaches all of its parts: its label takes the theme's text colour.
                    Infragistics.Win.Misc.UltraLabel label = Descendants(search).OfType<Infragistics.Win.Misc.UltraLabel>().Single(l => l.Text == "ISIN/WKN/Name");
                    Assert.Equal(search.SerializableProperties.Appearances.Config.DefaultForeground, label.Appearance.ForeColor);
                }
                finally
                {
                    translations.SetValue(null, testTexts);
                    if (search != null)
                        search.Dispose();
                    MainUi.Instance = null;
                    // The static control in UiThreadHelper outlives the form and the search
                    // control, so it is disposed on its own and its field is reset.
                    FieldInfo instance = typeof(UiThreadHelper).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static);
                    ((Control)instance.GetValue(null)).Dispose();
                    instance.SetValue(null, null);
                    ForgetHeadings();
                }
            }
        }

        private static IEnumerable<Control> Descendants(Control control)
        {
            // Walks the control tree depth first, each control before its children, so text
            // lookups also reach labels nested in panels.
            return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));
        }

        internal static IEnumerable<string> Shown(SearchResultGridContainer container)
        {
            // Takes the instrument of each QuotelistValueRow among the header rows and skips other
            // row types. ToArray fixes the list at the time of the call, so a caller that polls
            // always gets a snapshot.
            return container.ResultGrid.GridControl.HeaderRows.OfType<QuotelistValueRow>().Select(r => r.Instrument).ToArray();
        }

        /// <summary>The standard headings are read once a process: this folder's are read anew.</summary>
        internal static void ForgetHeadings()
        {
            // Both the private Loaded flag and the two dictionaries are reset; clearing only the
            // dictionaries would leave Loaded true.
            typeof(StandardQuoteListHeader).GetField("Loaded", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            StandardQuoteListHeader.StandardHeadings.Clear();
            StandardQuoteListHeader.SecTypeHeadings.Clear();
        }
    }
}
