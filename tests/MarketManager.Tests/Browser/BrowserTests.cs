/*
 * Checks the browser windows. Help and service windows must open at the address that Urls.xml
 * gives their key. A report asked for by ISIN must be fetched from the configured report URL, with
 * market, currency and ISIN in the query, and its response saved unchanged into the folder that
 * ControlFileInfos.xml names. Both tests write their configuration files before initializing the
 * core folders and install a TestMainUi on a plain form with a one-theme ThemeManager. Each resets
 * MainUi.Instance in finally. The report test serves one request from an HttpListener on a task
 * and waits for that task once the browser is disposed.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Windows.Forms;
using MarketManager.Tests.Core;
using MarketManager.Tests.Ui;
using MarketManager.Ui;
using MarketManager.Ui.Browser;
using MarketManager.Ui.Browser.DerivedControls;
using MarketManager.Ui.Galsato.Look.Themes;
using MarketManager.Ui.Look;
using MarketManager.Ui.Serialization;
using Xunit;

namespace MarketManager.Tests.Browser
{
    [Collection("AppUtils")]
    public class BrowserTests
    {
        /// <summary>
        /// Builds a theme manager whose list holds one MMF3Theme, passed again for the two further
        /// theme arguments.
        /// </summary>
        private static ThemeManager Theme()
        {
            var theme = new MMF3Theme();
            return new ThemeManager(new Defaults(), new ThemeManager.Themes(new Theme[] { theme }, theme, theme));
        }

        // A help window goes to its key's address in Urls.xml on the primary base url, in the
        // folder of the user's language (CULTURE en, HELP_LANGUAGES "EN"); a service window
        // to its key's address alone.
        [Fact]
        public void BrowserWindowsGoToTheAddressOfTheirKeyInTheUrlFile()
        {
            var folders = new CoreFolders();
            // Urls.xml must exist before Initialize reads it. Pairs maps FAQ and CUSTOMER_SERVICE
            // to relative addresses.
            CoreFolders.Write(folders.App, "Properties/Urls.xml", CoreFolders.Pairs("FAQ", "faq/", "CUSTOMER_SERVICE", "customerservice/"));
            folders.Initialize();
            using (var form = new Form())
            {
                MainUi.Instance = new TestMainUi(form, Theme(), null);
                try
                {
                    using (var faq = new FaqBrowser(new BrowserElement()))
                    using (var service = new ServiceTeamGalsatoBrowser(new BrowserElement()))
                    {
                        // The FAQ address gets the language folder EN appended, and the service
                        // address does not.
                        Assert.Equal("http://127.0.0.1:8181/base/faq/EN/", faq.CurrentURL);
                        Assert.Equal("http://127.0.0.1:8181/base/customerservice/", service.CurrentURL);
                    }
                }
                finally
                {
                    MainUi.Instance = null;
                }
            }
        }

        // The THEScreener report of an ISIN is asked for at the THESCREENER address with market,
        // currency, ISIN and the day's token, and saved as downloaded into the report folder.
        [Fact]
        public void TheScreenerReportOfAnIsinIsSavedAsDownloaded()
        {
            // Binding to port 0 lets the system pick a free port, which is read and released so
            // that HttpListener can take it below.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            var folders = new CoreFolders();
            // The configured report address ends in "?", and the market, currency and ISIN
            // parameters follow it in the request.
            CoreFolders.Write(folders.App, "Properties/Urls.xml", CoreFolders.Pairs("THESCREENER", "http://127.0.0.1:" + port + "/thescreener/report.asp?"));
            // Maps the report control to a folder under the app folder and to the .pdf extension,
            // which is where the saved file is looked for.
            CoreFolders.Write(folders.App, "Properties/ControlFileInfos.xml",
                "<ControlFileInfos><ControlFileInfo control=\"TheScreenerPdf\" dir=\"Reports\\TheScreener\" fileDir=\"\" fileExt=\".pdf\" styleDir=\"\" styleExt=\"\" /></ControlFileInfos>");
            folders.Initialize();
            string reportFolder = Path.Combine(folders.App, "Reports", "TheScreener");
            Directory.CreateDirectory(reportFolder);

            // A PDF's bytes, with bytes that a text writer would change.
            byte[] pdf = System.Text.Encoding.ASCII.GetBytes("%PDF-1.4\n").Concat(Enumerable.Range(0, 256).Select(i => (byte)i)).ToArray();
            NameValueCollection query = null;
            using (var server = new HttpListener())
            using (var form = new Form())
            {
                server.Prefixes.Add("http://127.0.0.1:" + port + "/thescreener/");
                server.Start();
                // The task serves exactly one request: it records the query and answers with the
                // bytes as an attachment named report.pdf.
                Task serving = Task.Run(() =>
                {
                    HttpListenerContext context = server.GetContext();
                    query = context.Request.QueryString;
                    context.Response.AddHeader("Content-disposition", "attachment; filename=report.pdf");
                    context.Response.OutputStream.Write(pdf, 0, pdf.Length);
                    context.Response.Close();
                });
                // ControlFileInfos is set on the host so the browser can resolve the report folder
                // from the file written above.
                var host = new TestMainUi(form, Theme(), null) { ControlFileInfos = new ControlFileInfos() };
                MainUi.Instance = host;
                try
                {
                    using (var browser = new IEBrowser(new BrowserElement()))
                    {
                        browser.GetReport("ETR", "EUR", "DE0007164600");
                    }
                    // Waiting for the server task makes sure query has been set before it is
                    // checked.
                    serving.Wait();
                }
                finally
                {
                    MainUi.Instance = null;
                }
            }

            Assert.Equal(new[] { "ETR", "EUR", "DE0007164600" }, new[] { query["pMkt"], query["pCcy"], query["pISIN"] });
            // The saved file is named after the ISIN with an upper-case .PDF extension.
            Assert.Equal(pdf, File.ReadAllBytes(Path.Combine(reportFolder, "DE0007164600.PDF")));
        }
    }
}
