/*
 * Tests the DZ index page end to end. Each test serializes an IndexPageElement to XML, serves it
 * once from a local HttpListener at the DZ_INDEXPAGES address, and sets a PDLWindow's page number
 * so the window fetches the XML and shows it as an IndexPage. The page is then checked through its
 * window title, the text its copy command puts on the clipboard, and the colours it paints on
 * screen. All tests share one logged-on session fixture. Each test installs a TestMainUi as the
 * static MainUi.Instance and clears it in finally, so later tests never see a stale host.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Serialization;
using MarketManager.Core;
using MarketManager.Tests.Core;
using MarketManager.Tests.Data;
using MarketManager.Tests.Ui;
using MarketManager.Ui;
using MarketManager.Ui.Galsato.Look.Themes;
using MarketManager.Ui.Look;
using MarketManager.Ui.Pages;
using MarketManager.Ui.Pages.Controls;
using MarketManager.Ui.Pages.DZ;
using MarketManager.Ui.Pages.DZ.Serialize;
using MarketManager.Ui.Pages.Style;
using MarketManager.Ui.Serialization;
using MarketManager.Ui.Style;
using Xunit;

namespace MarketManager.Tests.Pages
{
    /// <summary>A session of a user whose permissions hold the DZ index pages (function 90025).</summary>
    public class IndexPageSession : DataCoreFixture
    {
        /// <summary>
        /// Runs once per test class, since xUnit creates one class fixture and hands it to every
        /// test.
        /// </summary>
        public IndexPageSession()
        {
            // The permission file is rewritten in place before LogOn, so the added permission is
            // present when alice logs on.
            string perm = Path.Combine(Folders.App, "Config", "perm_alice.xml");
            // The new permission element goes in just before the closing root tag, which keeps the
            // file well-formed XML.
            File.WriteAllText(perm, File.ReadAllText(perm).Replace("</galsatoPermissions>",
                "<galsatoPermission type='Function' subtype='Funktion'><Selectors><Sel id='90025' name='dz'><mq qlt='1' mode='0'/></Sel></Selectors></galsatoPermission></galsatoPermissions>"));
            LogOn("alice", "secret");
        }
    }

    /// <summary>
    /// Tests in the "DataCore" collection never run in parallel with each other, which matters
    /// because they share static settings, MainUi.Instance and the clipboard.
    /// </summary>
    [Collection("DataCore")]
    public class IndexPageTests : IClassFixture<IndexPageSession>
    {
        private readonly IndexPageSession f;

        public IndexPageTests(IndexPageSession session)
        {
            f = session;
        }

        // A page id of the DZ index pages opens the index page, read from its XML at the
        // DZ_INDEXPAGES address: its title and rows, which copy puts on the clipboard.
        [Fact]
        public void ADzIndexPageIsReadFromItsXml()
        {
            // The XML being served is built from the same IndexPageElement type the page reads, so
            // it holds one column with two rows.
            var element = new IndexPageElement { Identification = "DZ1", Title = "DZ indices" };
            var column = new Column { ColumnIndex = 0 };
            column.RowList.Add(new Row { RowIndex = 0, Text = "Euro Stoxx 50" });
            column.RowList.Add(new Row { RowIndex = 1, Text = "DAX" });
            element.ColumnList.Add(column);
            var xml = new StringWriter();
            new XmlSerializer(typeof(IndexPageElement)).Serialize(xml, element);
            // A StringWriter makes XmlSerializer declare encoding="utf-16", but the bytes served
            // are UTF-8, so the declaration is changed to match them.
            byte[] answer = System.Text.Encoding.UTF8.GetBytes(xml.ToString().Replace("utf-16", "utf-8"));

            // The pattern "^DZ" matches the page ids DZ1, DZ2 and DZ3 that these tests request.
            AppUtils.ApplicationSettings["PAGES_VALID_PAGE_ID_REGEX"] = "^DZ";
            string requested = null;
            var theme = new MMF3Theme();
            using (var server = new HttpListener())
            using (var form = new Form())
            {
                // The listener prefix comes from the same URL manager entry as the page's request,
                // so the test follows whatever that entry holds.
                server.Prefixes.Add(AppUtils.UrlManager.GetUrl("DZ_INDEXPAGES"));
                server.Start();
                // GetContext blocks until exactly one request arrives; the task answers it with
                // the XML and records its path for the final assertion.
                Task serving = Task.Run(() =>
                {
                    HttpListenerContext context = server.GetContext();
                    requested = context.Request.Url.AbsolutePath;
                    context.Response.OutputStream.Write(answer, 0, answer.Length);
                    context.Response.Close();
                });
                // A single theme fills every slot of the theme list, so the page has no other
                // theme to pick.
                var host = new TestMainUi(form, new ThemeManager(new Defaults(), new ThemeManager.Themes(new Theme[] { theme }, theme, theme)), f.DataCore);
                MainUi.Instance = host;
                try
                {
                    using (var window = new PDLWindow(new PDLWindowElement(new PDLWindowStyle(), "100")))
                    {
                        form.Controls.Add(window);
                        window.PageNumber = "DZ1";
                        // Waiting for the served request ensures the page has fetched its XML
                        // before the window's controls are searched; the same wait also makes the
                        // request path written on the task's thread visible to this test thread.
                        serving.Wait();
                        // Single throws if the window holds no IndexPage or more than one.
                        IndexPage page = Descendants(window).OfType<IndexPage>().Single();
                        Assert.Equal("DZ indices", host.WindowTitles[page]);
                        // Lines are split on '\n' and trimmed, so '\r' and any padding are
                        // dropped, and empty lines are removed before the title and both rows are
                        // compared.
                        Assert.Equal(new[] { "DZ indices", "Euro Stoxx 50", "DAX" }, ClipboardText(page.CopyPageDataToClipBoard).Split('\n').Select(l => l.Trim()).Where(l => l != "").ToArray());
                    }
                }
                finally
                {
                    MainUi.Instance = null;
                }
            }
            Assert.Equal("/indexpages/DZ1.XML", requested);
        }

        // Copy puts each column two spaces after the widest text of every column before it.
        [Fact]
        public void CopyPutsEachColumnAfterAllColumnsBeforeIt()
        {
            var element = new IndexPageElement { Identification = "DZ2", Title = "DZ quotes" };
            // The cells are listed by column: three columns, each with one row for "Euro Stoxx 50"
            // and one for "DAX".
            string[][] cells = { new[] { "Euro Stoxx 50", "DAX" }, new[] { "4890.12", "17800.50" }, new[] { "+0.5%", "-0.2%" } };
            for (int c = 0; c < cells.Length; c++)
            {
                var column = new Column { ColumnIndex = c };
                for (int r = 0; r < cells[c].Length; r++)
                    column.RowList.Add(new Row { RowIndex = r, Text = cells[c][r] });
                element.ColumnList.Add(column);
            }
            var xml = new StringWriter();
            new XmlSerializer(typeof(IndexPageElement)).Serialize(xml, element);
            byte[] answer = System.Text.Encoding.UTF8.GetBytes(xml.ToString().Replace("utf-16", "utf-8"));

            AppUtils.ApplicationSettings["PAGES_VALID_PAGE_ID_REGEX"] = "^DZ";
            var theme = new MMF3Theme();
            using (var server = new HttpListener())
            using (var form = new Form())
            {
                server.Prefixes.Add(AppUtils.UrlManager.GetUrl("DZ_INDEXPAGES"));
                server.Start();
                Task serving = Task.Run(() =>
                {
                    HttpListenerContext context = server.GetContext();
                    context.Response.OutputStream.Write(answer, 0, answer.Length);
                    context.Response.Close();
                });
                MainUi.Instance = new TestMainUi(form, new ThemeManager(new Defaults(), new ThemeManager.Themes(new Theme[] { theme }, theme, theme)), f.DataCore);
                try
                {
                    using (var window = new PDLWindow(new PDLWindowElement(new PDLWindowStyle(), "100")))
                    {
                        form.Controls.Add(window);
                        window.PageNumber = "DZ2";
                        serving.Wait();
                        // Worked example: the widest text in column 0 is "Euro Stoxx 50" (13
                        // characters), so column 1 starts at 15; the widest text in column 1 is
                        // "17800.50" (8 characters), so column 2 starts at 15+8+2=25. TrimEnd
                        // keeps these inner spaces and drops trailing ones.
                        Assert.Equal(new[] { "DZ quotes", "Euro Stoxx 50  4890.12   +0.5%", "DAX            17800.50  -0.2%" },
                            ClipboardText(Descendants(window).OfType<IndexPage>().Single().CopyPageDataToClipBoard).Split('\n').Select(l => l.TrimEnd()).Where(l => l != "").ToArray());
                    }
                }
                finally
                {
                    MainUi.Instance = null;
                }
            }
        }

        // A row with no colour of its own is drawn in the text colours of the page's style.
        [Fact]
        public void ARowWithoutItsOwnColourTakesTheStylesTextColours()
        {
            var element = new IndexPageElement { Identification = "DZ3", Title = "DZ bonds" };
            // The style paints text dark red on light yellow; the test looks for both of these
            // colours on screen.
            element.Style.TextColor = new ForeBackColor(Color.DarkRed, Color.LightYellow);
            var column = new Column { ColumnIndex = 0 };
            // Both parts of the row's own colour are Color.Empty, the case in which the style's
            // colours must be used.
            column.RowList.Add(new Row { RowIndex = 0, Text = "Bund 10Y", Color = new ForeBackColor(Color.Empty, Color.Empty) });
            element.ColumnList.Add(column);
            var xml = new StringWriter();
            new XmlSerializer(typeof(IndexPageElement)).Serialize(xml, element);
            byte[] answer = System.Text.Encoding.UTF8.GetBytes(xml.ToString().Replace("utf-16", "utf-8"));

            AppUtils.ApplicationSettings["PAGES_VALID_PAGE_ID_REGEX"] = "^DZ";
            var theme = new MMF3Theme();
            // The form is given a size so the docked page has an area to paint and capture.
            using (var server = new HttpListener())
            using (var form = new Form { Size = new Size(400, 300) })
            {
                server.Prefixes.Add(AppUtils.UrlManager.GetUrl("DZ_INDEXPAGES"));
                server.Start();
                Task serving = Task.Run(() =>
                {
                    HttpListenerContext context = server.GetContext();
                    context.Response.OutputStream.Write(answer, 0, answer.Length);
                    context.Response.Close();
                });
                MainUi.Instance = new TestMainUi(form, new ThemeManager(new Defaults(), new ThemeManager.Themes(new Theme[] { theme }, theme, theme)), f.DataCore);
                try
                {
                    using (var window = new PDLWindow(new PDLWindowElement(new PDLWindowStyle(), "100")) { Dock = DockStyle.Fill })
                    {
                        form.Controls.Add(window);
                        // The form must be shown and on screen, because the check reads real
                        // screen pixels rather than the control's own rendering.
                        form.Show();
                        window.PageNumber = "DZ3";
                        serving.Wait();
                        IndexPage page = Descendants(window).OfType<IndexPage>().Single();
                        // Refresh paints the page at once, before its pixels are captured.
                        page.Refresh();
                        using (var shown = new Bitmap(page.Width, page.Height))
                        {
                            using (Graphics screen = Graphics.FromImage(shown))
                                screen.CopyFromScreen(page.PointToScreen(Point.Empty), Point.Empty, page.Size);
                            // Every pixel is read and only its distinct ARGB values are kept; the
                            // assertions check that each colour appears somewhere, not where.
                            int[] colours = Enumerable.Range(0, shown.Width).SelectMany(x => Enumerable.Range(0, shown.Height).Select(y => shown.GetPixel(x, y).ToArgb())).Distinct().ToArray();
                            Assert.Contains(Color.LightYellow.ToArgb(), colours);
                            Assert.Contains(Color.DarkRed.ToArgb(), colours);
                        }
                    }
                }
                finally
                {
                    MainUi.Instance = null;
                }
            }
        }

        /// <summary>
        /// Copies and reads the clipboard's text. Mono's X11 clipboard waits 4 s for the display to
        /// list each format and then reads as empty, which a busy machine can exceed, and now and
        /// then no format of a copy is answered at all (one read of 92 s, while the next copy read
        /// at once): the text is read again for 20 s, and copied again up to three times.
        /// </summary>
        internal static string ClipboardText(System.Action copy)
        {
            // The loop runs while the text is still empty, so a first successful read ends it; if
            // all three copies read empty, "" is returned after about 60 s.
            string text = "";
            for (int attempt = 0; attempt < 3 && text == ""; attempt++)
            {
                copy();
                System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
                // The text is assigned inside the condition, so the loop test above sees the value
                // of the last read.
                MarketManager.Tests.Search.SearchWindowTests.Pump(() => (text = Clipboard.GetText()) != "" || watch.Elapsed.TotalSeconds > 20);
            }
            return text;
        }

        /// <summary>
        /// Walks the tree depth-first, yielding each child before its own descendants and leaving
        /// out the starting control itself.
        /// </summary>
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
