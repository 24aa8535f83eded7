using System;
using System.IO;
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
using MarketManager.Ui.Pages;
using MarketManager.Ui.Pages.Controls;
using MarketManager.Ui.Pages.Style;
using MarketManager.Ui.Serialization;
using MarketManager.Ui.Tools;
using Xunit;

namespace MarketManager.Tests.Pages
{
    [Collection("DataCore")]
    public class PageWindowTests : IClassFixture<DataCoreSession>
    {
        private readonly DataCoreSession f;

        public PageWindowTests(DataCoreSession session)
        {
            f = session;
        }

        /// <summary>A page of the market server in PDL: a text, a live field and a pointer.</summary>
        private static string Page(string number, string name, string instrument, string pointer)
        {
            return "Equities " + number + "\n<PDL V=1.000000>\n<PH>\n<PN>" + number + "</PN>\n<PT>Equities " + number + "</PT>\n</PH>\n<PB W=40 H=4>\n" +
                "<OB O=T X=0 Y=1 W=8 H=1 DW=8 DH=1 A=0 >" + name + "</OB>\n" +
                "<OB O=D X=10 Y=1 W=8 H=1 DW=8 DH=1 A=2 K=" + instrument + " F=80 N=2 ></OB>\n" +
                "<OB O=P X=30 Y=3 W=3 H=1 DW=3 DH=1 A=8 >" + pointer + "</OB>\n</PB>\n</PDL>\n";
        }

        /// <summary>The text of the page the panel shows, once it holds the given text.</summary>
        private static string WaitForPage(PDLPanel panel, string text)
        {
            for (int i = 0; i < 300 && !panel.GetPageData().Contains(text); i++)
            {
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(50);
            }
            return panel.GetPageData();
        }

        /// <summary>
        /// A page window on the given page (null: a new one, as the program opens it from its tool),
        /// in a form whose host holds the program's tools (Config/Tools.xml), with the data core's
        /// events on the window's thread.
        /// </summary>
        private void WithPageWindow(string pageNumber, Action<PDLWindow, PDLPanel, TestMainUi> test)
        {
            AppUtils.ApplicationSettings["PAGES_VALID_PAGE_ID_REGEX"] = "^DZ";
            var theme = new MMF3Theme();
            using (var form = new Form())
            using (var manager = new UltraToolbarsManager())
            {
                var host = new TestMainUi(form, new ThemeManager(new Defaults(), new ThemeManager.Themes(new Theme[] { theme }, theme, theme)), f.DataCore);
                host.ToolbarsManager = manager;
                host.ToolbarsCreator = new ToolbarsCreator(manager);
                MainUi.Instance = host;
                // As the program does from its window's thread: the data core's events come to it.
                f.DataCore.MagicCallFromUiThread();
                try
                {
                    using (var window = pageNumber == null ? new PDLWindow() : new PDLWindow(new PDLWindowElement(new PDLWindowStyle(), pageNumber)))
                    {
                        form.Controls.Add(window);
                        form.Show();
                        test(window, Descendants(window).OfType<PDLPanel>().Single(), host);
                    }
                }
                finally
                {
                    MainUi.Instance = null;
                    // The other tests take the data core's events on the server's threads.
                    FieldInfo instance = typeof(UiThreadHelper).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static);
                    ((Control)instance.GetValue(null)).Dispose();
                    instance.SetValue(null, null);
                }
            }
        }

        /// <summary>Clicks the tool of the page window's toolbar that has the given key.</summary>
        private static void Click(PDLWindow window, string key)
        {
            System.Windows.Forms.Application.DoEvents();
            Tool<ToolStripItem>(window, key).PerformClick();
        }

        /// <summary>The item that shows the tool of the page window's toolbar with the given key.</summary>
        private static T Tool<T>(PDLWindow window, string key) where T : ToolStripItem
        {
            return (T)Descendants(window).OfType<ToolStrip>().SelectMany(s => s.Items.Cast<ToolStripItem>())
                .Single(i => i.Tag is ToolBase && ((ToolBase)i.Tag).Key == key);
        }

        // A page asked for by number shows its title, its text, the live last price of its
        // instrument and the page's time (the stand-in's: when its file was written); copy puts
        // the page's text on the clipboard.
        [Fact]
        public void APageByNumberShowsItsTextAndLiveFieldsAndCopiesItsText()
        {
            CoreFolders.Write(f.Data, "pages/100.P.txt", Page("100", "SAP SE", "SAP.ETR", "101"));
            DateTime written = new DateTime(2024, 3, 6, 17, 45, 12);
            File.SetLastWriteTime(Path.Combine(f.Data, "pages", "100.P.txt"), written);
            WithPageWindow("100", (window, panel, host) =>
            {
                string page = WaitForPage(panel, "101.50");
                Assert.Contains("SAP SE", page);
                Assert.Contains(written.ToShortDateString() + " " + written.ToLongTimeString(), page);
                Assert.Equal("Equities 100", host.WindowTitles[panel]);

                Assert.Equal(page, IndexPageTests.ClipboardText(() => Click(window, "CLIPBOARD")));
            });
        }

        // A new page window starts on page 1; the German terminal asks for it as 1.G: the start
        // page the stand-in ships shows, with pointers to its sample pages, and page 100 (100.G).
        [Fact]
        public void ANewPageWindowShowsTheShippedStartPageAndSamplePageInTheGermanTerminal()
        {
            string[] pages = { "1.G.txt", "100.G.txt" };
            Directory.CreateDirectory(Path.Combine(f.Data, "pages"));
            foreach (string page in pages)
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "stubs", "MarketServer", "data", "pages", page), Path.Combine(f.Data, "pages", page), true);
            string culture = AppUtils.Settings["CULTURE"];
            AppUtils.Settings["CULTURE"] = "de";
            try
            {
                WithPageWindow(null, (window, panel, host) =>
                {
                    string start = WaitForPage(panel, "Equities 2/2");
                    Assert.Equal("1", window.PageNumber);
                    Assert.Contains("Equities 1/2", start);
                    Assert.Contains("100", start);
                    window.PageNumber = "100";
                    Assert.Contains("SAP SE", WaitForPage(panel, "SAP SE"));
                });
            }
            finally
            {
                AppUtils.Settings["CULTURE"] = culture;
                foreach (string page in pages)
                    File.Delete(Path.Combine(f.Data, "pages", page));
            }
        }

        // A page the market server doesn't have (status NotFound) shows the code's own
        // "page not available" page instead of staying blank.
        [Fact]
        public void APageTheServerDoesNotHaveShowsTheUnavailablePage()
        {
            WithPageWindow("999", (window, panel, host) =>
            {
                string text = string.Format(AppUtils.Translations["DATA.PAGE_UNAVAILABLE_TEXT"], "999");
                Assert.Contains(text, WaitForPage(panel, text));
            });
        }

        // Next page opens the page numbered one higher; back returns to the page shown before.
        [Fact]
        public void NextPageOpensTheFollowingPageAndBackReturnsToThePageBefore()
        {
            CoreFolders.Write(f.Data, "pages/200.P.txt", Page("200", "SAP SE", "SAP.ETR", "201"));
            CoreFolders.Write(f.Data, "pages/201.P.txt", Page("201", "BMW AG", "BMW.ETR", "200"));
            WithPageWindow("200", (window, panel, host) =>
            {
                WaitForPage(panel, "101.50");
                Click(window, "NEXT_PAGE");
                Assert.Contains("BMW AG", WaitForPage(panel, "88.20"));
                Assert.Equal("201", window.PageNumber);

                Click(window, "PREVIOUS_PAGE");
                Assert.Contains("SAP SE", WaitForPage(panel, "101.50"));
                Assert.Equal("200", window.PageNumber);
            });
        }

        // Page search lists the pages whose text holds the words searched for, with their
        // numbers (links to them) and titles.
        [Fact]
        public void PageSearchListsThePagesThatHoldTheText()
        {
            CoreFolders.Write(f.Data, "pages/300.P.txt", Page("300", "Bayer AG", "SAP.ETR", "301"));
            CoreFolders.Write(f.Data, "pages/301.P.txt", Page("301", "BASF SE", "BMW.ETR", "300"));
            WithPageWindow("301", (window, panel, host) =>
            {
                WaitForPage(panel, "BASF SE");
                System.Windows.Forms.Application.DoEvents();
                Tool<ToolStripControlHost>(window, "TEXTBOX_PAGE_SEARCH").Control.Text = "bayer";
                Click(window, "PAGE_SEARCH");
                string results = WaitForPage(panel, "Equities 300");
                Assert.Contains("Equities 300", results);
                Assert.Contains("300", results.Replace("Equities 300", ""));
                Assert.DoesNotContain("301", results);
                Assert.StartsWith("MMF_PS:bayer:", window.PageNumber);
            });
        }

        private static System.Collections.Generic.IEnumerable<Control> Descendants(Control control)
        {
            foreach (Control child in control.Controls)
            {
                yield return child;
                foreach (Control descendant in Descendants(child)) yield return descendant;
            }
        }
    }
}
