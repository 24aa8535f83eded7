using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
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

        // A page asked for by number shows its title, its text and the live last price of its
        // instrument; copy puts the page's text on the clipboard.
        [Fact]
        public void APageByNumberShowsItsTextAndLiveFieldsAndCopiesItsText()
        {
            CoreFolders.Write(f.Data, "pages/100.P.txt", Page("100", "SAP SE", "SAP.ETR", "101"));
            AppUtils.ApplicationSettings["PAGES_VALID_PAGE_ID_REGEX"] = "^DZ";
            var theme = new MMF3Theme();
            using (var form = new Form())
            {
                var host = new TestMainUi(form, new ThemeManager(new Defaults(), new ThemeManager.Themes(new Theme[] { theme }, theme, theme)), f.DataCore);
                MainUi.Instance = host;
                // As the program does from its window's thread: the data core's events come to it.
                f.DataCore.MagicCallFromUiThread();
                try
                {
                    using (var window = new PDLWindow(new PDLWindowElement(new PDLWindowStyle(), "100")))
                    {
                        form.Controls.Add(window);
                        form.Show();
                        PDLPanel panel = Descendants(window).OfType<PDLPanel>().Single();
                        string page = WaitForPage(panel, "101.50");
                        Assert.Contains("SAP SE", page);
                        Assert.Equal("Equities 100", host.WindowTitles[panel]);

                        panel.CopyPageDataToClipBoard();
                        Assert.Equal(page, Clipboard.GetText());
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
