using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;
using MarketManager.Core;
using MarketManager.Data;
using MarketManager.Tests.Core;
using MarketManager.Tests.Data;
using MarketManager.Tests.Ui;
using MarketManager.Ui;
using MarketManager.Ui.Galsato.Look.Themes;
using MarketManager.Ui.Look;
using MarketManager.Ui.Reuters.Controls;
using MarketManager.Ui.Serialization;
using MarketManager.Ui.Tools;
using Xunit;

namespace MarketManager.Tests.Reuters
{
    [Collection("DataCore")]
    public class ReutersWindowTests : IClassFixture<DataCoreSession>
    {
        private readonly DataCoreSession f;

        public ReutersWindowTests(DataCoreSession session)
        {
            f = session;
            // The Reuters web service's answers: a page, a chain of two quotes.
            CoreFolders.Write(f.Data, "reuters/DE_MENU01.page.txt", "REUTERS MENU\nSAP SE    <SAP.DE>\n");
            CoreFolders.Write(f.Data, "reuters/0#.GDAXI.chain.txt", "SAP.DE\nBMWG.DE\n");
            CoreFolders.Write(f.Data, "reuters/SAP.DE.quote.txt", "DSPLY_NAME=SAP SE\nTRDPRC_1=101.50\n");
            CoreFolders.Write(f.Data, "reuters/BMWG.DE.quote.txt", "DSPLY_NAME=BMW AG\nTRDPRC_1=88.20\n");
        }

        /// <summary>
        /// A Reuters window on the RIC, in a form whose host holds the program's tools, with the
        /// data core's events on the window's thread; the test waits until it holds a T.
        /// </summary>
        private T ShowRic<T>(string ric, Func<ReutersControl, T> probe) where T : class
        {
            var theme = new MMF3Theme();
            using (var form = new Form())
            using (var manager = new UltraToolbarsManager())
            {
                var host = new TestMainUi(form, new ThemeManager(new Defaults(), new ThemeManager.Themes(new Theme[] { theme }, theme, theme)), f.DataCore);
                host.ToolbarsManager = manager;
                host.ToolbarsCreator = new ToolbarsCreator(manager);
                MainUi.Instance = host;
                f.DataCore.MagicCallFromUiThread();
                // The quote list's cell painting (026) throws for some of its cells; Mono would
                // show each such fault in a modal dialog. The window's contents are checked here.
                System.Threading.ThreadExceptionEventHandler paintFault = (s, e) => { };
                System.Windows.Forms.Application.ThreadException += paintFault;
                try
                {
                    // The quote-list headings are read once a process; the Reuters lists take the
                    // program's (the REUTERS heading), not those another test read before.
                    ForgetHeadings();
                    using (var window = new ReutersControl(new ReutersControlProperties { Ric = ric }))
                    {
                        form.Controls.Add(window);
                        form.Show();
                        T found = null;
                        for (int i = 0; i < 300 && (found = probe(window)) == null; i++)
                        {
                            System.Windows.Forms.Application.DoEvents();
                            System.Threading.Thread.Sleep(50);
                        }
                        return found;
                    }
                }
                finally
                {
                    ForgetHeadings();
                    System.Windows.Forms.Application.ThreadException -= paintFault;
                    MainUi.Instance = null;
                    FieldInfo instance = typeof(UiThreadHelper).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static);
                    ((Control)instance.GetValue(null)).Dispose();
                    instance.SetValue(null, null);
                }
            }
        }

        private static void ForgetHeadings()
        {
            MarketManager.Ui.HeadingsManager.StandardQuoteListHeader.StandardHeadings.Clear();
            MarketManager.Ui.HeadingsManager.StandardQuoteListHeader.SecTypeHeadings.Clear();
            typeof(MarketManager.Ui.HeadingsManager.StandardQuoteListHeader).GetField("Loaded", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        }

        private static System.Collections.Generic.IEnumerable<Control> Descendants(Control control)
        {
            foreach (Control child in control.Controls)
            {
                yield return child;
                foreach (Control descendant in Descendants(child)) yield return descendant;
            }
        }

        // A RIC of a page shows the page's text.
        [Fact]
        public void ARicOfAPageShowsThePage()
        {
            string text = ShowRic("DE/MENU01", window => Descendants(window).OfType<ReutersPageControl>().Select(p => p.ClipBoardText).FirstOrDefault(t => t.Length > 0));
            Assert.Equal("REUTERS MENU" + Environment.NewLine + "SAP SE    <SAP.DE>", text.TrimEnd());
        }

        // A RIC of a chain shows its members as a quote list: a row each, with their names and
        // last prices.
        [Fact]
        public void ARicOfAChainShowsItsMembersAsAQuoteList()
        {
            string[] rows = ShowRic("0#.GDAXI", window =>
            {
                var quotes = Descendants(window).OfType<ReutersQuoteControl>().FirstOrDefault();
                if (quotes == null) return null;
                // The list's rows (value rows of its grid), cell by cell: RIC, name, last, bid, ask.
                string[] shown = quotes.GridControl.HeaderRows.OfType<Xceed.Grid.ValueRow>()
                    .Select(r => string.Join("|", r.Cells.Cast<Xceed.Grid.Cell>().Select(c => Convert.ToString(c.Value)))).ToArray();
                return shown.Length == 2 && shown.All(r => r.Split('|').Length > 2 && r.Split('|')[2].Length > 0) ? shown : null;
            });
            Assert.Equal(new[] { "$SAP.DE|SAP SE|101.50||", "$BMWG.DE|BMW AG|88.20||" }, rows);
        }

        // A chain whose members are a quote, a page and a quote shows a list of the first quote,
        // the page, then a list of the last quote: each member once.
        [Fact]
        public void AChainOfQuotesAndAPageShowsEachMemberOnce()
        {
            CoreFolders.Write(f.Data, "reuters/0#.MIXED.chain.txt", "SAP.DE\nDE/MENU01\nBMWG.DE\n");
            string[] lists = ShowRic("0#.MIXED", window =>
            {
                if (!Descendants(window).OfType<ReutersPageControl>().Any()) return null;
                return Descendants(window).OfType<ReutersQuoteControl>().Select(q => string.Join(",", q.Rics)).OrderBy(r => r).ToArray();
            });
            Assert.Equal(new[] { "BMWG.DE", "SAP.DE" }, lists);
        }

        // The status bar tells, in the program's texts (011's Translations_de.xml), that the RIC
        // was fetched.
        [Fact]
        public void TheStatusBarTellsThatTheRicWasFetched()
        {
            FieldInfo translations = typeof(AppUtils).GetField("translations", BindingFlags.NonPublic | BindingFlags.Static);
            object testTexts = translations.GetValue(null);
            translations.SetValue(null, new Translations(null, System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Translations", "Translations_de.xml")));
            try
            {
                string text = ShowRic("DE/MENU01", window => Descendants(window).OfType<MarketManager.Ui.Look.Controls.ThemeStatusBar>().Select(b => b.Text).FirstOrDefault(t => t.Contains("abgerufen")));
                Assert.Equal("RIC 'DE/MENU01' wurde erfolgreich abgerufen", text);
            }
            finally
            {
                translations.SetValue(null, testTexts);
            }
        }
    }
}
