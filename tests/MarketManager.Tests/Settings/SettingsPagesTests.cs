/*
 * Drives three settings pages without showing them. Field reads a private control of a page to
 * fill it in. Click calls a private event handler by name with a null sender and empty args. The
 * login test checks the stored file form of the password and the round trip back to the editors.
 * The directories test points APPDATA at a folder inside the test's user folder and checks the
 * workspace move. The proxy test runs a one-shot HTTP responder on a loopback port to act as the
 * proxy. All of them touch AppUtils settings, so the "AppUtils" collection runs them one after
 * another.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using MarketManager.Core;
using MarketManager.Tests.Core;
using MarketManager.Tests.Ui;
using MarketManager.Ui;
using MarketManager.Ui.Galsato.Look.Themes;
using MarketManager.Ui.Look;
using MarketManager.Ui.Serialization;
using MarketManager.Ui.Settings;
using MarketManager.Ui.Settings.Classes;
using MarketManager.Ui.Settings.Controls;
using Xunit;

namespace MarketManager.Tests.UiSettings
{
    [Collection("AppUtils")]
    public class SettingsPagesTests
    {
        private static T Field<T>(object page, string name)
        {
            // If no field has that name, GetField returns null and GetValue throws, which fails
            // the test at the typo.
            return (T)page.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page);
        }

        private static void Click(object page, string handler)
        {
            // The handler receives a null sender, so it must not rely on which control raised it.
            page.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(page, new object[] { null, EventArgs.Empty });
        }

        [Fact]
        public void LoginPageSavesUserAndPasswordXorStoredAndShowsThemAgain()
        {
            // Each test initialises a new set of folders, so files from earlier tests are not
            // read.
            CoreFolders folders = new CoreFolders().Initialize();
            using (LoginSetting page = new LoginSetting("Login", null))
            {
                Field<UltraTextEditor>(page, "txtUsername").Text = "anna";
                Field<UltraTextEditor>(page, "txtPasswort").Text = "xyz";
                // Save writes Login.xml into the user folder, which is read back below.
                page.Save();
            }

            // 'x' ^ 12 = 't', 'y' ^ 12 = 'u', 'z' ^ 12 = 'v'
            XElement row = XElement.Load(Path.Combine(folders.User, "Login.xml")).Element("LOGIN");
            Assert.Equal("anna", (string)row.Element("UserName"));
            Assert.Equal("tuv", (string)row.Element("Password"));

            // A second page reads the stored file and decodes the password back into its editor.
            using (LoginSetting again = new LoginSetting("Login", null))
            {
                Assert.Equal("anna", Field<UltraTextEditor>(again, "txtUsername").Text);
                Assert.Equal("xyz", Field<UltraTextEditor>(again, "txtPasswort").Text);
            }
            // Saving also updates the in-memory settings object, not only the file.
            Assert.Equal("anna", SettingsObject.Instance.Login.UserName);
        }

        [Fact]
        public void DirectoriesPageMovesTheWorkspaceToTheUsersApplicationFolder()
        {
            CoreFolders folders = new CoreFolders();
            // The configuration file is written before Initialize, so it is in place when the
            // folders are set up.
            CoreFolders.Write(folders.App, "Properties/ControlFileInfos.xml", "<ControlFileInfos><ControlFileInfo control=\"Chart\" dir=\"Charts\" fileDir=\"\" fileExt=\".mmc\" styleDir=\"Styles\" styleExt=\".mcs\" /></ControlFileInfos>");
            folders.Initialize();
            string appData = Path.Combine(folders.User, "appdata");
            string oldAppData = Environment.GetEnvironmentVariable("APPDATA");
            // The target folder follows APPDATA, so redirecting it keeps the move inside the
            // test's folders; finally restores the old value.
            Environment.SetEnvironmentVariable("APPDATA", appData);
            // A workspace file is placed in the current workspace folder so the move can be
            // checked by its content.
            CoreFolders.Write(AppUtils.Settings.GetDirectory(MarketManager.Core.Settings.Directory.Workspace), "Mine.mmw", "<Workspace />");
            var theme = new MMF3Theme();
            MainUi.Instance = new TestMainUi(null, new ThemeManager(new Defaults(), new ThemeManager.Themes(new Theme[] { theme }, theme, theme)), null) { ControlFileInfos = new ControlFileInfos() };
            try
            {
                using (Directories page = new Directories("Directories", null))
                {
                    // The handler invoked here is the one that moves the workspace, as the
                    // assertions below show.
                    Click(page, "ultraButton2_Click");
                }
                string workspace = AppUtils.Settings.GetString("WORKSPACE_DIRECTORY", "");
                // The expected target is a fixed subfolder path under the redirected APPDATA,
                // ending in Workspace.
                Assert.Equal(Path.Combine(Path.Combine(appData, @"galsato\Market Manager"), "Workspace"), workspace);
                Assert.Equal("<Workspace />", File.ReadAllText(Path.Combine(workspace, "Mine.mmw")));
                Assert.Equal(workspace, AppUtils.Settings.GetDirectory(MarketManager.Core.Settings.Directory.Workspace));
            }
            finally
            {
                MainUi.Instance = null;
                Environment.SetEnvironmentVariable("APPDATA", oldAppData);
            }
        }

        [Fact]
        public void ProxyTestPageReportsSuccessThroughAListeningProxyAndFailureForAClosedPort()
        {
            new CoreFolders().Initialize();
            var theme = new MMF3Theme();
            MainUi.Instance = new TestMainUi(null, new ThemeManager(new Defaults(), new ThemeManager.Themes(new Theme[] { theme }, theme, theme)), null);
            // Port 0 lets the system choose a free port, which is then read back from the bound
            // endpoint.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            // The responder serves one connection only. It reads the request head byte by byte
            // until the blank line, answers 200 with the two-byte body "ok" and closes.
            Task answered = Task.Run(() =>
            {
                using (TcpClient client = listener.AcceptTcpClient())
                using (NetworkStream stream = client.GetStream())
                {
                    StringBuilder head = new StringBuilder();
                    while (!head.ToString().EndsWith("\r\n\r\n"))
                    {
                        head.Append((char)stream.ReadByte());
                    }
                    byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 2\r\nConnection: close\r\n\r\nok");
                    stream.Write(answer, 0, answer.Length);
                }
            });
            try
            {
                // The dialog hands the proxy page's unsaved choice to the test page.
                ConfigurationBaseForm form = new ConfigurationBaseForm(false);
                ProxyConnection connection = new ProxyConnection("Proxy", form);
                ProxyTest test = new ProxyTest("ProxyTest", form);
                // Both pages are added to the same form, so the test page can read the proxy
                // page's unsaved values through it.
                form.AddConfigItem(new ConfigurationTreeNode("Proxy", connection));
                form.AddConfigItem(new ConfigurationTreeNode("ProxyTest", test));
                Field<UltraOptionSet>(connection, "optionSetProxy").CheckedIndex = 0;
                Field<UltraTextEditor>(connection, "txtHTTPProxy").Text = "127.0.0.1";
                Field<UltraTextEditor>(connection, "txtProxyPort").Text = port.ToString();
                Field<UltraTextEditor>(test, "txtTextURL").Text = "http://quotes.test/index.html";

                Click(test, "ultraButton1_Click");
                // The wait gives the responder ten seconds to be reached; on failure the log is
                // shown as the message.
                Assert.True(answered.Wait(10000), CoreFolders.Log);
                ProxyTestResultDisplayControl result = Field<ProxyTestResultDisplayControl>(test, "labelTestResult");
                Assert.Equal(ProxyTestResultDisplayControl.Status.Succeeded, result.CurrentStatus);
                // Running the test stores its URL in the settings under PROXY_TEST_URI.
                Assert.Equal("http://quotes.test/index.html", AppUtils.Settings.GetString("PROXY_TEST_URI", ""));

                // Stopping the listener closes the port, so the second run cannot connect and must
                // report failure.
                listener.Stop();
                Click(test, "ultraButton1_Click");
                Assert.Equal(ProxyTestResultDisplayControl.Status.Failed, result.CurrentStatus);
            }
            finally
            {
                listener.Stop();
                MainUi.Instance = null;
            }
        }
    }
}
