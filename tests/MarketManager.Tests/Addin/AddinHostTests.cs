using System;
using System.IO;
using System.Linq;
using System.Reflection;
using ExcelHost;
using MarketManager.Tests.Core;
using MarketServer.Http;
using MarketServerStandIn;
using ObroVik.MSO;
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
        private string config;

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
            foreach (string folder in new[] { "Properties", "General" })
                foreach (string file in Directory.GetFiles(Path.Combine(bin, folder)))
                    CoreFolders.Write(folders.App, folder + "/" + Path.GetFileName(file), File.ReadAllText(file));
            CoreFolders.Write(folders.App, "Properties/BaseUrls.xml", CoreFolders.Pairs("PRIMARY", "http://127.0.0.1:" + httpPort + "/"));
            string config = Path.Combine(folders.App, "Config");
            foreach (string file in Directory.GetFiles(Path.Combine(bin, "Config")))
                CoreFolders.Write(config, Path.GetFileName(file), File.ReadAllText(file));
            this.config = config;
            WritePermissions("");
            CoreFolders.Write(config, "MSApi.xml", MarketManager.Tests.MarketServer.MarketServerTests.MSApiXml(config, server.Port, "PRICE", "PAGE", "SEARCH", "NEWS", "VWDNOTIFY"));
            // The contribution service, and alice's contributor rules: symbols beginning with MY on OTC.
            CoreFolders.Write(config, "MSApiCustom.xml", File.ReadAllText(Path.Combine(config, "MSApi.xml"))
                .Replace("<ProviderService name='PAGE'", "<ProviderService name='CONTRIB' type='Contrib' />\n<ProviderService name='PAGE'")
                .Replace("</MarketServices>", "<MarketService name='Contrib' type='CONTRIB'><ProviderService>PrimaryMarketServer:CONTRIB</ProviderService></MarketService></MarketServices>"));
            CoreFolders.Write(data, "contributors/alice.xml",
@"<galsatoContributorPermission userid='alice' desc='own quotes'>
  <PermissionRule>
    <symbols><symbol>^MY</symbol></symbols><exchanges><exchange>^OTC$</exchange></exchanges>
    <formats><format>QUOTE</format></formats><sectypes><sectype>.*</sectype></sectypes>
  </PermissionRule>
  <ThrottleRule><InitialCredits>500</InitialCredits><ReplenishCredits>5</ReplenishCredits></ThrottleRule>
</galsatoContributorPermission>");

            host = new Host(folders.App);
            // The add-in's configuration (its App.config) names the account of the exchange-names download.
            MarketManager.Core.AppUtils.ApplicationSettings["EXCHANGE_NAMES_USER"] = "";
            MarketManager.Core.AppUtils.ApplicationSettings["EXCHANGE_NAMES_PASSWORD"] = "";
            // 039 raises the logon event at most once every 30 seconds in a process (a static clock).
            typeof(GALSATO.MarketServer.Subscriber.MarketServerProvider).GetField("lastLogonEvent", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, DateTime.MinValue);
        }

        /// <summary>
        /// alice's permissions: prices, the RTD plug-in (function 219), the yield curves (2063) and the
        /// functions given.
        /// </summary>
        private void WritePermissions(string functions)
        {
            CoreFolders.Write(config, "perm_alice.xml",
@"<Response><galsatoTerminal>
  <Header><galsatoId>alice</galsatoId><TerminalName>T1</TerminalName><Status>ACTIVE</Status><MaxLogins>20</MaxLogins><MaxRequests>50</MaxRequests><UserType>Standard</UserType></Header>
  <galsatoPermissions>
    <galsatoPermission type='Dataservice' service='PRICE'><Selectors><Sel id='1' name='all'><mq qlt='1' mode='1'/></Sel></Selectors></galsatoPermission>
    <galsatoPermission type='Function' subtype='Funktion'><Selectors><Sel id='219' name='rtd'><mq qlt='1' mode='0'/></Sel><Sel id='2063' name='yields'><mq qlt='1' mode='0'/></Sel>" + functions + @"</Selectors></galsatoPermission>
  </galsatoPermissions>
</galsatoTerminal></Response>");
        }

        private static string Instruments(string sapLast)
        {
            return "SAP.ETR|Name=SAP SE|ISIN=DE0007164600|SecType=1|PermissionType=RT|49=SAP SE|80=" + sapLast + "\n" +
                   "BMW.ETR|Name=BMW AG|ISIN=DE0005190003|SecType=1|PermissionType=RT|49=BMW AG|80=88.2\n" +
                   "DAX.ETR|Name=DAX|Exchange=ETR|SecType=5|PermissionType=RT|49=DAX|80=17800|Constituents=SAP.ETR,BMW.ETR\n";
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
        /// The ribbon's refresh-all, history and index members ticked, fills the cells below each formula's
        /// target cell: SAP's daily history of 4 and 5 March 2024, the DAX's members, Germany's yield curve
        /// of 5 March; the answers reach the sheet through the command queue that the timer macro drains.
        /// </summary>
        [Fact]
        public void RefreshAllFillsHistoryIndexMembersAndYieldCurveBelowTheirFormulas()
        {
            CoreFolders.Write(data, "timeseries/SAP.ETR.csv",
                "2024-03-04T09:00:00;100.10;101.20;99.80;100.90;52000\n2024-03-04T17:30:00;100.90;101.60;100.50;101.30;61000\n" +
                "2024-03-05T09:00:00;101.30;102.40;101.00;102.10;58000\n");
            CoreFolders.Write(data, "yields/DE.csv", "2024-03-01;1Y;3.10\n2024-03-01;10Y;2.40\n2024-03-08;1Y;3.20\n");
            Assert.True(host.Connect("alice", "secret"));
            host.Sheet.Range["A1"].Formula = "=galsatoHistory2(\"SAP.ETR\",45355,45356,1,0,0,0,FALSE,FALSE,A2,\"DC\",\"\",FALSE,FALSE,\"CLEAR:{FALSE}LINEWISE:{FALSE}\")";
            host.Sheet.Range["H1"].Formula = "=galsatoIndexComposition(\"DAX.ETR\",H2)";
            host.Sheet.Range["L1"].Formula = "=galsatoYieldStructure(\"DE\",45356,L2)";
            Assert.True(ADXLoader.Click(host.Addin, "cbHistoricalData"));
            Assert.True(ADXLoader.Click(host.Addin, "cbIndexInstruments"));
            Assert.True(ADXLoader.Click(host.Addin, "btRefreshAll"));

            // The history below its instrument's name (an RTD formula of field 49) and headings, the members sorted by name, the curve of
            // 1 March (the last on or before 5 March).
            Assert.True(host.Until(() => Equals(102.1, host.Sheet.Range["B5"].Value2) && Equals("SAP.ETR", host.Sheet.Range["H3"].Value2) && Equals(2.4, host.Sheet.Range["M3"].Value2)
                && Equals("SAP SE", host.Sheet.Range["A2"].Value2), 20000));
            Assert.Equal(new object[] { "Date", "Close", 45355.0, 101.3, 45356.0, 102.1 },
                new[] { "A3", "B3", "A4", "B4", "A5", "B5" }.Select(cell => host.Sheet.Range[cell].Value2));
            Assert.Equal(new object[] { "BMW.ETR", "SAP.ETR", "1Y", 3.1, "10Y", 2.4 },
                new[] { "H2", "H3", "L2", "M2", "L3", "M3" }.Select(cell => host.Sheet.Range[cell].Value2));
        }

        /// <summary>
        /// With the contribution permission (2147), galsatoPutRecord in a cell sends its record (fields 30 and
        /// 28 of the cells beside it) to the contribution server, which then serves them as MYQUOTE's prices,
        /// also to the RTD cells connected before the instrument's contribution session opened (Excel asks a
        /// topic once).
        /// </summary>
        [Fact]
        public void PutRecordInACellContributesTheRecordWhichIsThenServedAsPrices()
        {
            WritePermissions("<Sel id='2147' name='contribution'><mq qlt='1' mode='0'/></Sel>");
            Assert.True(host.Connect("alice", "secret"));
            host.Sheet.Range["A3"].Formula = "=RTD(\"marketmanager.rtd\",\"\",\"MYQUOTE.OTC\",\"30\")";
            host.Sheet.Range["A4"].Formula = "=RTD(\"marketmanager.rtd\",\"\",\"MYQUOTE.OTC\",\"28\")";
            Assert.True(host.Until(() => host.Addin.DataCore.FieldServer.IsRequestedOnce("MYQUOTE.OTC"), 10000));
            // The store drops a record put before the contribution service has come up.
            Assert.True(host.Until(() => host.Addin.ContributionStore.CanContribute, 10000));

            host.Sheet.Range["B1"].Formula = "30";
            host.Sheet.Range["C1"].Formula = "28";
            host.Sheet.Range["B2"].Formula = "12.4";
            host.Sheet.Range["C2"].Formula = "12.6";
            host.Sheet.Range["A1"].Formula = "=galsatoPutRecord(\"MYQUOTE.OTC\",\"OTC\",1,\"OTC\",B1:C1,B2:C2,\"\",2)";

            Assert.True(host.Until(() => Equals(12.4, host.Sheet.Range["A3"].Value2) && Equals(12.6, host.Sheet.Range["A4"].Value2), 10000),
                "A1: " + host.Sheet.Range["A1"].Value2 + " A3: " + host.Sheet.Range["A3"].Value2);
            Assert.StartsWith("Record: MYQUOTE.OTC", (string)host.Sheet.Range["A1"].Value2);
        }

        /// <summary>
        /// With the contribution permission, three galsatoPutPage formulas of one page id are gathered again
        /// as three duplicates, which the page processor passes on to its listeners.
        /// </summary>
        [Fact]
        public void PutPageFormulasOfOnePageIdThreeTimesAreAllPassedOnAsDuplicates()
        {
            WritePermissions("<Sel id='2147' name='contribution'><mq qlt='1' mode='0'/></Sel>");
            Assert.True(host.Connect("alice", "secret"));
            foreach (string cell in new[] { "A1", "A2", "A3" })
                host.Sheet.Range[cell].Formula = "=galsatoPutPage(\"MYPAGE\",\"OTC\",\"OTC\",B1:C2,\"OnlyChanges\",-1)";
            System.Collections.Generic.List<MarketManager.Ui.Addin.Contribution.GalsatoPutPageFormulaInfo> duplicates = null;
            host.Addin.PageProcessor.ContributionPageDuplicatesChanged += (sender, e) => duplicates = e.FormulaList;

            host.Addin.PageProcessor.ProcessWorksheetChange();

            Assert.NotNull(duplicates);
            Assert.Equal(3, duplicates.Count);
        }

        /// <summary>
        /// Gathering a galsatoPutPage formula reads the cells of its page without writing to them, so a
        /// formula among them stays a formula.
        /// </summary>
        [Fact]
        public void PutPageFormulaLeavesTheFormulasOfItsPageCellsInPlace()
        {
            WritePermissions("<Sel id='2147' name='contribution'><mq qlt='1' mode='0'/></Sel>");
            Assert.True(host.Connect("alice", "secret"));
            host.Sheet.Range["B1"].Formula = "=1+1";
            host.Sheet.Range["A1"].Formula = "=galsatoPutPage(\"MYPAGE\",\"OTC\",\"OTC\",B1:C2,\"OnlyChanges\",-1)";

            host.Addin.PageProcessor.ProcessWorksheetChange();

            Assert.Equal("=1+1", host.Sheet.Range["B1"].Formula);
        }

        /// <summary>
        /// A galsatoPutPage formula whose update frequency is not a number (a typo) is updated manually,
        /// as one whose frequency cannot be read, not in realtime.
        /// </summary>
        [Fact]
        public void PutPageFormulaWithAFrequencyThatIsNoNumberIsUpdatedManually()
        {
            WritePermissions("<Sel id='2147' name='contribution'><mq qlt='1' mode='0'/></Sel>");
            Assert.True(host.Connect("alice", "secret"));
            host.Sheet.Range["A1"].Formula = "=galsatoPutPage(\"MYPAGE\",\"OTC\",\"OTC\",B1:C2,\"OnlyChanges\",\"5s\")";

            host.Addin.PageProcessor.ProcessWorksheetChange();

            Assert.Equal("manual", host.Addin.PageProcessor.Pages.Single().UpdateFreqencyDescription);
        }

        /// <summary>
        /// The ribbon's DDE-to-RTD button (through the command queue, once the user confirms) turns a cell's
        /// DDE link into the RTD formula of its instrument and field, and the cell then shows the price.
        /// </summary>
        [Fact]
        public void DdeToRtdButtonTurnsADdeLinkIntoItsRtdFormula()
        {
            Assert.True(host.Connect("alice", "secret"));
            host.Sheet.Range["A1"].Formula = "=ARENA|'GALSATO-SAP.ETR;LAST'!'80'";
            Assert.True(ADXLoader.Click(host.Addin, "B_ConvertDde2Rtd"));
            Assert.True(host.Until(() => Equals(101.5, host.Sheet.Range["A1"].Value2), 10000), "A1: " + host.Sheet.Range["A1"].Formula);
            Assert.Equal("=RTD(\"marketmanager.rtd\",\"\",\"SAP.ETR\",\"80\")", host.Sheet.Range["A1"].Formula);
        }

        /// <summary>
        /// The ribbon's functions-input button opens the functions-input window; a chain entered on its chain
        /// page and OK write the chain formula into the active cell, its output one row below.
        /// </summary>
        [Fact]
        public void FunctionsInputWindowFromTheRibbonWritesAFormulaIntoTheActiveCell()
        {
            Assert.True(host.Connect("alice", "secret"));
            host.Sheet.Range["B2"].Activate();
            Assert.True(ADXLoader.Click(host.Addin, "B_FUNCTIONS_INPUT"));
            Galsato.DataAnalyticsXL.UI.Forms.CompositeForm form = System.Windows.Forms.Application.OpenForms.OfType<Galsato.DataAnalyticsXL.UI.Forms.CompositeForm>().Single();
            Assert.True(form.Visible);
            Infragistics.Win.UltraWinTree.UltraTree tree = (Infragistics.Win.UltraWinTree.UltraTree)form.GetType().GetField("daxlTree", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
            tree.Nodes.Cast<Infragistics.Win.UltraWinTree.UltraTreeNode>().Single(n => "CHAIN".Equals(n.Tag)).Selected = true;
            form.Controls.Find("tbChainName", true)[0].Text = "DAX";
            ((System.Windows.Forms.IButtonControl)form.Controls.Find("btOk", true)[0]).PerformClick();

            Assert.Equal("=galsatoChain(\"#DAX\",B3,\"\",\"CLEAR:{FALSE}LINEWISE:{FALSE}\")", host.Sheet.Range["B2"].Formula);
            Assert.False(form.Visible);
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

        /// <summary>The market-server client's connections to the stand-in.</summary>
        private System.Collections.Generic.List<GALSATO.MarketServer.Core.MarketTalkEndPoint> Connections()
        {
            object api = host.Addin.DataCore == null ? null : typeof(MarketManager.Data.DataCore).GetField("marketServer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(host.Addin.DataCore);
            GALSATO.MarketServer.Subscriber.ProviderManager providers = api == null ? null : (GALSATO.MarketServer.Subscriber.ProviderManager)typeof(GALSATO.MarketServer.Subscriber.MarketServerAPI).GetField("m_ProviderManager", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(api);
            return providers == null ? new System.Collections.Generic.List<GALSATO.MarketServer.Core.MarketTalkEndPoint>()
                : providers.Providers.OfType<GALSATO.MarketServer.Subscriber.MarketServerProvider>().Select(p => (GALSATO.MarketServer.Core.MarketTalkEndPoint)p.Connection).Where(c => c != null).ToList();
        }

        public void Dispose()
        {
            System.Collections.Generic.List<GALSATO.MarketServer.Core.MarketTalkEndPoint> connections = Connections();
            host.Dispose();
            if (host.Addin.DataCore != null)
            {
                host.Addin.DataCore.StopMarketServer();
                try { host.Addin.DataCore.Dispose(); } catch (MarketManager.Data.NotCleanlyDisposedException) { }
            }
            GALSATO.MarketServer.Core.MarketServerCore.Stop();
            // The contribution service goes from the installed and the user's settings, which the host example shares.
            foreach (string root in new[] { MarketManager.Ui.Addin.Helpers.HelperFunctions.CommonAppDataPath, MarketManager.Ui.Addin.Helpers.HelperFunctions.UserAppDataPath })
                File.Delete(Path.Combine(root, "Config", "MSApiCustom.xml"));
            server.Stop();
            // A connection's read that ends after the stop, on a loaded machine while the next test logs
            // on, killed the new connection (its contribution service went offline): the test ends when
            // each socket is gone and no read is pending.
            FieldInfo socket = typeof(GALSATO.MarketServer.Core.MarketTalkEndPoint).GetField("m_sockEndPoint", BindingFlags.NonPublic | BindingFlags.Instance);
            FieldInfo reading = typeof(GALSATO.MarketServer.Core.MarketTalkEndPoint).GetField("m_fReading", BindingFlags.NonPublic | BindingFlags.Instance);
            for (int i = 0; i < 200 && connections.Exists(c => socket.GetValue(c) != null || (bool)reading.GetValue(c)); i++)
                System.Threading.Thread.Sleep(50);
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
