using System;
using System.IO;
using System.Reflection;
using ExcelHost;
using MarketManager.Tests.Core;
using MarketServer.Http;
using MarketServerStandIn;
using Xunit;

namespace MarketManager.Tests.Addin
{
    [CollectionDefinition("ExcelHost", DisableParallelization = true)]
    public class ExcelHostCollection
    {
    }

    /// <summary>
    /// The add-in in the host example's Excel, logging on to the market-server stand-in (alice, with
    /// the prices of instruments.txt); the add-in's installation points at it, and alice may use the
    /// RTD plug-in (function 219).
    /// </summary>
    [Collection("ExcelHost")]
    public class AddinHostTests : IDisposable
    {
        private readonly CoreFolders folders = new CoreFolders();
        private readonly string data;
        private readonly MarketTalkServer server;
        private readonly HttpServer http;
        private Host host;

        public AddinHostTests()
        {
            data = Path.Combine(folders.App, "..", "marketdata");
            CoreFolders.Write(data, "users.txt", "alice secret\n");
            CoreFolders.Write(data, "instruments.txt", Instruments("101.5"));
            // The alert server's languages, which the data core's start asks for.
            Galsato.Middleware.DataModel.Alert.InitializeUserResponse alerts = new Galsato.Middleware.DataModel.Alert.InitializeUserResponse
            {
                LanguageList = new Galsato.Middleware.DataModel.Alert.GetAlertServerLanguagesResult { languages = new[] { new Galsato.Middleware.DataModel.Alert.LanguageEntry { language = "en" } } },
                TextFieldOperators = new Galsato.Middleware.DataModel.Alert.OperatorList { operators = new[] { new Galsato.Middleware.DataModel.Alert.OperatorListEntry() } },
                TextFieldValues = new Galsato.Middleware.DataModel.Alert.FieldValueList { fieldValues = new[] { new Galsato.Middleware.DataModel.Alert.FieldValueEntry() } },
            };
            Directory.CreateDirectory(Path.Combine(data, "alerts"));
            using (FileStream stream = File.Create(Path.Combine(data, "alerts", "metadata.xml")))
                new System.Xml.Serialization.XmlSerializer(alerts.GetType()).Serialize(stream, alerts);
            server = new MarketTalkServer(new MarketData(data));
            server.Start(0);
            System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            int httpPort = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            http = new HttpServer(data, httpPort);
            http.Start();
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            foreach (string file in Directory.GetFiles(Path.Combine(bin, "Properties")))
                CoreFolders.Write(folders.App, "Properties/" + Path.GetFileName(file), File.ReadAllText(file));
            CoreFolders.Write(folders.App, "Properties/BaseUrls.xml", CoreFolders.Pairs("PRIMARY", "http://127.0.0.1:" + httpPort + "/"));
            string config = Path.Combine(folders.App, "Config");
            foreach (string file in Directory.GetFiles(Path.Combine(bin, "Config")))
                CoreFolders.Write(config, Path.GetFileName(file), File.ReadAllText(file));
            CoreFolders.Write(config, "perm_alice.xml",
@"<Response><galsatoTerminal>
  <Header><galsatoId>alice</galsatoId><TerminalName>T1</TerminalName><Status>ACTIVE</Status><MaxLogins>20</MaxLogins><MaxRequests>50</MaxRequests><UserType>Standard</UserType></Header>
  <galsatoPermissions>
    <galsatoPermission type='Dataservice' service='PRICE'><Selectors><Sel id='1' name='all'><mq qlt='1' mode='1'/></Sel></Selectors></galsatoPermission>
    <galsatoPermission type='Function' subtype='Funktion'><Selectors><Sel id='219' name='rtd'><mq qlt='1' mode='0'/></Sel></Selectors></galsatoPermission>
  </galsatoPermissions>
</galsatoTerminal></Response>");
            CoreFolders.Write(config, "MSApi.xml", MarketManager.Tests.MarketServer.MarketServerTests.MSApiXml(config, server.Port, "PRICE", "PAGE", "SEARCH", "NEWS", "VWDNOTIFY"));

            host = new Host(folders.App);
            // The add-in's configuration (its App.config) names the account of the exchange-names download.
            MarketManager.Core.AppUtils.ApplicationSettings["EXCHANGE_NAMES_USER"] = "";
            MarketManager.Core.AppUtils.ApplicationSettings["EXCHANGE_NAMES_PASSWORD"] = "";
            // 039 raises the logon event at most once every 30 seconds in a process (a static clock).
            typeof(GALSATO.MarketServer.Subscriber.MarketServerProvider).GetField("lastLogonEvent", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, DateTime.MinValue);
        }

        private static string Instruments(string sapLast)
        {
            return "SAP.ETR|Name=SAP SE|ISIN=DE0007164600|SecType=1|PermissionType=RT|49=SAP SE|80=" + sapLast + "\n" +
                   "BMW.ETR|Name=BMW AG|ISIN=DE0005190003|SecType=1|PermissionType=RT|49=BMW AG|80=88.2\n";
        }

        [Fact]
        public void AWrongPasswordIsRefused()
        {
            Assert.False(host.Connect("alice", "wrong"));
            Assert.Contains(host.Messages, m => m.Contains("check login data"));
        }

        [Fact]
        public void TheAddinLogsOnAndTwoRtdCellsFollowTheirLastPrices()
        {
            Assert.True(host.Connect("alice", "secret"));
            host.Sheet.Range["A1"].Formula = "=RTD(\"marketmanager.rtd\",\"\",\"SAP.ETR\",\"80\")";
            host.Sheet.Range["A2"].Formula = "=RTD(\"marketmanager.rtd\",\"\",\"BMW.ETR\",\"80\")";
            Assert.True(host.Until(() => Equals(101.5, host.Sheet.Range["A1"].Value2) && Equals(88.2, host.Sheet.Range["A2"].Value2), 10000));

            CoreFolders.Write(data, "instruments.txt", Instruments("102.25"));
            File.SetLastWriteTimeUtc(Path.Combine(data, "instruments.txt"), DateTime.UtcNow.AddSeconds(5));
            Assert.True(host.Until(() => Equals(102.25, host.Sheet.Range["A1"].Value2), 10000));
        }

        /// <summary>
        /// A HIST topic asks for the close of a day of the history (SAP's last trade on 4 March 2024).
        /// </summary>
        [Fact]
        public void HistTopicGetsTheCloseOfItsDate()
        {
            CoreFolders.Write(data, "timeseries/SAP.ETR.csv",
                "2024-03-04T09:00:00;100.10;101.20;99.80;100.90;52000\n2024-03-04T17:30:00;100.90;101.60;100.50;101.30;61000\n" +
                "2024-03-05T09:00:00;101.30;102.40;101.00;102.10;58000\n");
            Assert.True(host.Connect("alice", "secret"));
            host.Sheet.Range["A1"].Formula = "=RTD(\"marketmanager.rtd\",\"\",\"HIST\",\"SAP.ETR\",\"2024-03-04\",\"C\")";
            Assert.True(host.Until(() => Equals(101.30, host.Sheet.Range["A1"].Value2), 10000), "A1: " + host.Sheet.Range["A1"].Value2);
        }

        /// <summary>
        /// A macro asks the add-in's VBA connection for the daily history of a week (two days of trades); the answer
        /// comes through the command queue, which the timer macro drains, as HistoryDataCompleted.
        /// </summary>
        [Fact]
        public void VbaGetHistoryDataRaisesHistoryDataCompletedWithTheValues()
        {
            CoreFolders.Write(data, "timeseries/SAP.ETR.csv",
                "2024-03-04T09:00:00;100.10;101.20;99.80;100.90;52000\n2024-03-04T17:30:00;100.90;101.60;100.50;101.30;61000\n" +
                "2024-03-05T09:00:00;101.30;102.40;101.00;102.10;58000\n2024-03-05T17:30:00;102.10;102.20;100.70;101.00;64000\n");
            Assert.True(host.Connect("alice", "secret"));
            MarketManager.Ui.Addin.VBA.VBAConnection vba;
            host.Addin.GetEventSink(out vba);
            MarketManager.Ui.Addin.VBA.Data.HistoryData history = null;
            vba.HistoryDataCompleted += data => history = data;

            vba.GetHistoryData("SAP.ETR", new DateTime(2024, 3, 1), new DateTime(2024, 3, 8), 1, 0, 0, 0, false, false, false, false, "");

            Assert.True(host.Until(() => history != null, 10000));
            Assert.Equal(2, history.Count);
            Assert.Equal(new[] { 101.30, 101.00 }, history.close);
            Assert.Equal(new[] { 101.60, 102.40 }, history.High);
        }

        public void Dispose()
        {
            host.Dispose();
            if (host.Addin.DataCore != null)
            {
                host.Addin.DataCore.StopMarketServer();
                try { host.Addin.DataCore.Dispose(); } catch (MarketManager.Data.NotCleanlyDisposedException) { }
            }
            GALSATO.MarketServer.Core.MarketServerCore.Stop();
            server.Stop();
            http.Dispose();
            MarketManager.Ui.MainUi.Instance = null;
            // The add-in takes the data core's events on its UI thread; the other tests on the server's threads.
            FieldInfo instance = typeof(MarketManager.Data.UiThreadHelper).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static);
            if (instance.GetValue(null) != null)
            {
                ((System.Windows.Forms.Control)instance.GetValue(null)).Dispose();
                instance.SetValue(null, null);
            }
        }
    }
}
