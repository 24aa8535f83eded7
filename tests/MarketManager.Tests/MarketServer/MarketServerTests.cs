/*
 * Tests the market-server client library against a MarketTalkServer run in this process on a
 * loopback port. The constructor writes a user, an instruments list, a news page and a permission
 * document into a temporary folder, starts the server on that folder and writes the client
 * configuration pointing at its port; Dispose stops the client, the static core and the server and
 * deletes the folder. Tests log on through LogOn, wait through Wait or WaitForEvent and trigger
 * updates through WriteInstruments, while others call parsers, headers, permissions, the job
 * scheduler and the admin console directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using GALSATO.MarketServer.Core;
using GALSATO.MarketServer.MSASubscriber;
using GALSATO.MarketServer.Subscriber;
using MarketServerStandIn;
using Xunit;

namespace MarketManager.Tests.MarketServer
{
    /// <summary>
    /// The market-server client (037-039) against the stand-in (stubs/MarketServer) on a free
    /// loopback port, with a data folder and MSApi.xml written here. The client core is a static
    /// singleton, so the tests share one collection and start and stop it in turn.
    /// </summary>
    [Collection("MarketServerClient")]
    public class MarketServerTests : IDisposable
    {
        /// <summary>
        /// A fresh folder name per instance, so each test gets its own data and configuration
        /// files.
        /// </summary>
        private readonly string m_Dir = Path.Combine(Path.GetTempPath(), "mstest-" + Guid.NewGuid().ToString("N"));
        private readonly MarketTalkServer m_Server;
        /// <summary>
        /// Filled by OnSystemEvent from the core's threads and read by WaitForEvent; both use the
        /// list itself as the lock.
        /// </summary>
        private readonly List<SystemEvent> m_Events = new List<SystemEvent>();
        /// <summary>
        /// Set only by LogOn, so Dispose stops an API just when a test logged on.
        /// </summary>
        private MSAMarketServerAPI m_Api;
        /// <summary>
        /// Count of instrument rewrites, used to push each write time one more second ahead.
        /// </summary>
        private int m_nWrites;

        public MarketServerTests()
        {
            // The pages folder must exist before NEWS1.txt is written into it below.
            Directory.CreateDirectory(Path.Combine(m_Dir, "pages"));
            File.WriteAllText(Path.Combine(m_Dir, "users.txt"), "alice secret\n");
            WriteInstruments("101.5");
            File.WriteAllText(Path.Combine(m_Dir, "pages", "NEWS1.txt"), "Market news\nDAX closes higher\n");
            WritePermissions("alice", "ACTIVE");
            m_Server = new MarketTalkServer(new MarketData(m_Dir));
            // Port 0 lets the system pick a free port; Port then holds the one in use, which
            // MSApiXml needs, so the configuration is written only after Start.
            m_Server.Start(0);
            File.WriteAllText(Path.Combine(m_Dir, "MSApi.xml"), MSApiXml(m_Dir, m_Server.Port, "PRICE", "PAGE", "SEARCH"));
            // The core is static, so the handler is attached per test instance and detached in
            // Dispose; otherwise events would also reach instances of earlier tests.
            MarketServerCore.OnSystemEvent += OnSystemEvent;
        }

        /// <summary>
        /// The client's MSApi.xml: one market-server provider on 127.0.0.1 at the port, the
        /// permission documents in the folder, and the named services (PRICE, PAGE, SEARCH, CONTRIB).
        /// </summary>
        internal static string MSApiXml(string strPermissionsFolder, int nPort, params string[] services)
        {
            // Each service name maps to three strings: the ProviderService type, then the name and
            // type of the MarketService built on it. A name missing from this table throws
            // KeyNotFoundException.
            Dictionary<string, string[]> known = new Dictionary<string, string[]>
            {
                { "PRICE", new[] { "Price", "Price", "PRICE" } },
                { "PAGE", new[] { "PDL", "Page", "PDL" } },
                { "SEARCH", new[] { "Price", "Search", "SYMBOLSEARCH" } },
                { "CONTRIB", new[] { "Contrib", "Contrib", "CONTRIB" } },
                { "NEWS", new[] { "News", "News", "NEWS" } },
                { "VWDNOTIFY", new[] { "ClientNotify", "VWDNOTIFY", "CLIENTNOTIFY" } },
            };
            string strProviderServices = "", strMarketServices = "";
            foreach (string s in services)
            {
                string[] t = known[s];
                strProviderServices += "<ProviderService name='" + s + "' type='" + t[0] + "' />";
                // Each MarketService refers to its provider service as PrimaryMarketServer:<name>,
                // the provider declared in the template below.
                strMarketServices += "<MarketService name='" + t[1] + "' type='" + t[2] + "'><ProviderService>PrimaryMarketServer:" + s + "</ProviderService></MarketService>";
            }
            // The doubled braces survive string.Format as a literal {0} in the permission URL, for
            // the client to fill; WritePermissions names its files perm_<user>.xml. The folder is
            // turned into a file URI first.
            return string.Format(
@"<MarketServerConfig>
  <URLs><URL name='galsatoPermissionsUser'><Primary Proxy='NONE'>{0}/perm_{{0}}.xml</Primary></URL></URLs>
  <TunnelManager Enabled='false' />
  <MarketServerSubscriber>
    <Providers>
      <Provider name='PrimaryMarketServer' type='MarketServer'>
        <ParameterSet>
          <Parameter name='host' value='127.0.0.1' />
          <Parameter name='port' value='{1}' />
          <Parameter name='compression' value='false' />
          <Parameter name='use.tunnel' value='false' />
        </ParameterSet>
        {2}
      </Provider>
    </Providers>
    <MarketServices>{3}</MarketServices>
  </MarketServerSubscriber>
</MarketServerConfig>", new Uri(strPermissionsFolder).AbsoluteUri, nPort, strProviderServices, strMarketServices);
        }

        public void Dispose()
        {
            MarketServerCore.OnSystemEvent -= OnSystemEvent;
            if (m_Api != null) m_Api.Stop();
            // Runs even when no test logged on, since some tests start the core through
            // MarketServerConfig.Initialise alone.
            MarketServerCore.Stop();
            m_Server.Stop();
            // An IOException from the delete is swallowed so cleanup cannot fail a test after its
            // asserts.
            try { Directory.Delete(m_Dir, true); } catch (IOException) { }
        }

        private void OnSystemEvent(SystemEvent se)
        {
            // PulseAll wakes a WaitForEvent blocked on the same list at once, instead of at the
            // end of its 200 ms wait.
            lock (m_Events) { m_Events.Add(se); Monitor.PulseAll(m_Events); }
        }

        private void WriteInstruments(string strSapLast)
        {
            string strPath = Path.Combine(m_Dir, "instruments.txt");
            // Only SAP's field 25 comes from the argument; every other value is fixed, so a
            // rewrite changes that one field at most.
            File.WriteAllText(strPath, "SAP.ETR|Name=SAP SE|Exchange=ETR|ISIN=DE0007164600|25=" + strSapLast + "|26=101.7\n" +
                                       "BMW.ETR|Name=BMW AG|Exchange=ETR|ISIN=DE0005190003|25=88.2|26=88.4\n");
            // The stand-in sends updates when the file's write time changes.
            File.SetLastWriteTimeUtc(strPath, DateTime.UtcNow.AddSeconds(++m_nWrites));
        }

        private void WritePermissions(string strUser, string strStatus)
        {
            // The Status value is what AnInactivePermissionDocumentRefusesTheStart varies; the
            // document grants the PRICE data service and function selector 2278.
            File.WriteAllText(Path.Combine(m_Dir, "perm_" + strUser + ".xml"),
@"<Response><galsatoTerminal>
  <Header><galsatoId>" + strUser + @"</galsatoId><TerminalName>T1</TerminalName><Status>" + strStatus + @"</Status><MaxLogins>2</MaxLogins><MaxRequests>50</MaxRequests><UserType>Standard</UserType></Header>
  <galsatoPermissions>
    <galsatoPermission type='Dataservice' service='PRICE'><Selectors><Sel id='1' name='all'><mq qlt='1' mode='1'/></Sel></Selectors></galsatoPermission>
    <galsatoPermission type='Function' subtype='Funktion'><Selectors><Sel id='2278' name='usage'><mq qlt='1' mode='0'/></Sel></Selectors></galsatoPermission>
  </galsatoPermissions>
</galsatoTerminal></Response>");
        }

        private SystemEvent WaitForEvent(SystemEvent._SystemEventType type)
        {
            DateTime end = DateTime.Now.AddSeconds(20);
            lock (m_Events)
            {
                while (true)
                {
                    SystemEvent se = m_Events.Find(e => e.EventType == type);
                    // The list is searched before the deadline test, so an event found at the last
                    // moment is still returned; null means no event of that type arrived within 20
                    // seconds.
                    if (se != null || DateTime.Now > end) return se;
                    // Monitor.Wait releases the lock so OnSystemEvent can add, and returns after
                    // 200 ms at the latest, so the deadline is checked even when no events come.
                    Monitor.Wait(m_Events, 200);
                }
            }
        }

        /// <summary>
        /// Builds the configuration from MSApi.xml with the given credentials, starts the API and
        /// returns the named market service; the API is kept in m_Api so Dispose can stop it.
        /// </summary>
        private MSAMarketService LogOn(string strUser, string strPassword, string strService)
        {
            MarketServerConfig config = new MarketServerConfig();
            MarketServerCredentials credentials = new MarketServerCredentials(strUser, strPassword);
            // Initialise can throw MarketServerException before any API exists, as
            // AnInactivePermissionDocumentRefusesTheStart shows.
            config.Initialise(Path.Combine(m_Dir, "MSApi.xml"), credentials);
            m_Api = new MSAMarketServerAPI();
            // Start must return MS_STS_OK even for a wrong password;
            // WrongPasswordIsRefusedWithTheWrongLoginStatusAndEvent gets the refusal only as a
            // system event afterwards.
            Assert.Equal(MTProtocol.MS_STS_OK, ((MarketServerAPI)m_Api).Start(config, credentials, "Tests", "1.0", "0", false));
            // The service is looked up by its MarketService name (Price, Page, Search), not by the
            // provider service name.
            return (MSAMarketService)m_Api.MarketServiceByName(strService);
        }

        /// <summary>
        /// Calls probe up to 100 times, 100 ms apart, about ten seconds, and returns its first
        /// non-null result or null.
        /// </summary>
        private static T Wait<T>(Func<T> probe) where T : class
        {
            for (int i = 0; i < 100; i++)
            {
                T t = probe();
                if (t != null) return t;
                Thread.Sleep(100);
            }
            return null;
        }

        /// <summary>
        /// A broadcast recap of an exchange instrument, as an upstream publisher sends it.
        /// </summary>
        private static MarketTalk ExchangeRecap(string strInstrument, string strExchange)
        {
            MarketTalkBuilder mtb = new MarketTalkBuilder();
            // Only message type, object name and exchange go into the builder; response type and
            // security type 1 are set on the MarketTalk afterwards.
            mtb.AddField(MTProtocol.VMT_FID_MESSAGE_TYPE, MTProtocol.VMT_MSG_BROADCAST);
            mtb.AddField(MTProtocol.VMT_FID_OBJECTNAME, strInstrument);
            mtb.AddField(MTProtocol.VMT_FID_EXCHANGE, strExchange);
            MarketTalk mt = new MarketTalk(mtb);
            mt.DataResponseType = enumDataResponseType.Recap;
            mt.SecurityType = 1;
            return mt;
        }

        [Fact]
        public void ABroadcastOfAnExchangeNoOneRequestedIsDroppedFromTheCache()
        {
            MarketServerConfig config = new MarketServerConfig();
            config.LoadFactor = 1;
            config.Initialise(Path.Combine(m_Dir, "MSApi.xml"), new MarketServerCredentials("alice", "secret"));
            // The Guid makes the publisher's name unique on each run.
            DataPublisher publisher = new DataServicePublisher("EXTEST" + Guid.NewGuid().ToString("N"), 90, new MarketServerParameterSet(), 1,
                enumEventMode.PollMode, true, enumServiceType.Exchange).GetDataPublisher();

            // The broadcast counts as processed, yet no watch list entry for SAP.ETR remains,
            // since no one requested it.
            Assert.True(publisher.OnProcessPublishBroadcast(ExchangeRecap("SAP.ETR", "ETR")));
            Assert.Null(publisher.LocateWatchListEntry("SAP.ETR"));
        }

        [Fact]
        public void AJobThatReloadsTheScheduleRunsOnceAndTheJobsAfterItRunOnce()
        {
            MarketServerCredentials credentials = new MarketServerCredentials("alice", "secret");
            new MarketServerConfig().Initialise(Path.Combine(m_Dir, "MSApi.xml"), credentials);
            while (DateTime.Now.Second >= 50) Thread.Sleep(500);
            string strComponent = "jobtest" + Guid.NewGuid().ToString("N"), strTime = DateTime.Now.ToString("HH:mm");
            string strJobs = Path.Combine(m_Dir, "jobs.xml");
            // The jobs file is the client configuration with a JobScheduler section added before
            // the closing tag: reload first, then count, both at the current minute and both
            // calling commands under this test's unique component.
            File.WriteAllText(strJobs, File.ReadAllText(Path.Combine(m_Dir, "MSApi.xml")).Replace("</MarketServerConfig>",
                "<JobScheduler><Job name='reload' time='" + strTime + "' admincommand='" + strComponent + " reload' />" +
                "<Job name='count' time='" + strTime + "' admincommand='" + strComponent + " count' /></JobScheduler></MarketServerConfig>"));
            MarketServerConfig config = new MarketServerConfig();
            config.Initialise(strJobs, credentials);
            JobScheduler scheduler = new JobScheduler();
            int nCounted = 0;
            // reload is bound to the scheduler's own OnAdminCommand_Reload, so running that job
            // rebuilds the job list while a check is under way.
            MarketServerCore.Admin.RegisterCommand(new AdminCommandDefinition(strComponent, "reload", "", scheduler.OnAdminCommand_Reload));
            MarketServerCore.Admin.RegisterCommand(new AdminCommandDefinition(strComponent, "count", "", c => (++nCounted).ToString()));
            scheduler.Initialise(config);
            scheduler.Start();
            try
            {
                // The reload clears the list the check walks; the jobs run once each, the reloaded
                // ones included.
                for (int i = 0; i < 3; i++) scheduler.CheckJobs();
                // A count of 1 means the count job ran once, neither skipped after the reload nor
                // repeated by the later checks in the same minute.
                Assert.Equal(1, nCounted);
            }
            finally { scheduler.Stop(); }
        }

        [Fact]
        public void AReloadOfAConfigurationWithoutJobsDropsTheOldJobs()
        {
            // The logon starts the static core whose Config is reloaded below.
            LogOn("alice", "secret", "Price");
            while (DateTime.Now.Second >= 50) Thread.Sleep(500);
            string strComponent = "jobtest" + Guid.NewGuid().ToString("N"), strConfig = Path.Combine(m_Dir, "MSApi.xml");
            string strWithoutJobs = File.ReadAllText(strConfig);
            File.WriteAllText(strConfig, strWithoutJobs.Replace("</MarketServerConfig>",
                "<JobScheduler><Job name='count' time='" + DateTime.Now.ToString("HH:mm") + "' admincommand='" + strComponent + " count' /></JobScheduler></MarketServerConfig>"));
            // The reload brings the added count job into the core's configuration before the
            // scheduler is initialised from it.
            MarketServerCore.Config.Reload();
            JobScheduler scheduler = new JobScheduler();
            int nCounted = 0;
            MarketServerCore.Admin.RegisterCommand(new AdminCommandDefinition(strComponent, "count", "", c => (++nCounted).ToString()));
            scheduler.Initialise(MarketServerCore.Config);
            // The file goes back to its form without jobs before the scheduler's reload, which
            // must then leave no jobs; a check in the due minute must count nothing.
            File.WriteAllText(strConfig, strWithoutJobs);
            scheduler.OnAdminCommand_Reload(null);
            scheduler.Start();
            try
            {
                scheduler.CheckJobs();
                Assert.Equal(0, nCounted);
            }
            finally { scheduler.Stop(); }
        }

        [Fact]
        public void AJobThatThrowsLeavesTheSchedulerRunningTheJobsAfterIt()
        {
            while (DateTime.Now.Second >= 40) Thread.Sleep(500);
            string strComponent = "jobtest" + Guid.NewGuid().ToString("N");
            int nCounted = 0;
            MarketServerCore.Admin.RegisterCommand(new AdminCommandDefinition(strComponent, "count", "", c => (++nCounted).ToString()));
            JobScheduler scheduler = new JobScheduler();
            scheduler.Initialise(new MarketServerConfig());
            // A job with a null admin command, the one whose run throws; it is added before the
            // count job.
            scheduler.AddSchedulerJob("throws", DateTime.Now.Hour, DateTime.Now.Minute, "", null);
            scheduler.AddSchedulerJob("count", DateTime.Now.Hour, DateTime.Now.Minute, "", strComponent + " count");
            scheduler.Start();
            try
            {
                // Polls every 100 ms up to 150 times, about 15 seconds, stopping once the count
                // job has run.
                for (int i = 0; i < 150 && nCounted == 0; i++) Thread.Sleep(100);
                Assert.Equal(1, nCounted);
            }
            finally { scheduler.Stop(); }
        }

        [Fact]
        public void QuoteRequestForTwoInstrumentsGetsTheirFieldsAndUpdatesUntilReleased()
        {
            MSAMarketService_Price price = (MSAMarketService_Price)LogOn("alice", "secret", "Price");

            Dictionary<string, List<MarketTalk>> updates = new Dictionary<string, List<MarketTalk>>();
            price.OnQuoteUpdate += (rid, mt) => { lock (updates) { if (!updates.ContainsKey(mt.Request)) updates[mt.Request] = new List<MarketTalk>(); updates[mt.Request].Add(mt); } };
            Func<string, int, MarketTalk> nth = (sym, n) => { lock (updates) { List<MarketTalk> l; return updates.TryGetValue(sym, out l) && l.Count > n ? l[n] : null; } };

            // Wait retries until the service is Available and QuoteRequest yields a request id.
            MarketServerRequestID ridSap = Wait(() => price.Available ? price.QuoteRequest("SAP.ETR", "u1", enumDataRequestType.CONTINUOUS) : null);
            // The symbol is given in lower case, yet its messages are filed under BMW.ETR.
            price.QuoteRequest("bmw.etr", "u2", enumDataRequestType.CONTINUOUS);

            // The first message per instrument is the recap with all its fields.
            MarketTalk sap = Wait(() => nth("SAP.ETR", 0)), bmw = Wait(() => nth("BMW.ETR", 0));
            Assert.Equal("101.5", sap.Body.GetField(25));
            Assert.Equal("101.7", sap.Body.GetField(26));
            Assert.Equal("88.2", bmw.Body.GetField(25));
            Assert.Equal(enumDataResponseType.Recap, sap.DataResponseType);

            // Only field 25 of SAP changes, so the update carries it alone and field 26 is absent.
            WriteInstruments("102.25");
            MarketTalk update = Wait(() => nth("SAP.ETR", 1));
            Assert.Equal(enumDataResponseType.Update, update.DataResponseType);
            Assert.Equal("102.25", update.Body.GetField(25));
            Assert.Null(update.Body.GetField(26));

            Assert.True(price.Release(ridSap));
            // The pause lets the release reach the server before the next rewrite.
            Thread.Sleep(500);
            WriteInstruments("103");
            Thread.Sleep(1500);
            // After 1.5 seconds without a third SAP message, the release is seen to have stopped
            // the updates.
            Assert.Null(nth("SAP.ETR", 2));
        }

        [Fact]
        public void PageRequestAndSymbolSearchReturnWhatTheDataFilesHold()
        {
            MSAMarketService_Page page = (MSAMarketService_Page)LogOn("alice", "secret", "Page");
            // Search comes from the same API instance the logon created.
            MSAMarketService_SymbolSearch search = (MSAMarketService_SymbolSearch)m_Api.MarketServiceByName("Search");
            MSAPageUpdate pageUpdate = null;
            MarketTalk found = null;
            page.OnPageUpdate += (svc, ea) => pageUpdate = ea.GetPageUpdate();
            search.OnSymbolSearchUpdate += (svc, ea) => found = ea.GetUpdate();

            // The page name is given in lower case, yet it is served from NEWS1.txt, whose first
            // line becomes the title and the rest the PDL text.
            Wait(() => page.Available ? page.PageRequest("news1", "p", enumDataRequestType.ONETIME) : null);
            Assert.NotNull(Wait(() => pageUpdate));
            Assert.Equal("Market news", pageUpdate.Title);
            Assert.Equal("DAX closes higher\n", pageUpdate.PDL);

            // Of the two instruments the constructor wrote, only BMW.ETR matches BMW.
            Wait(() => search.Available ? search.QuickSymbolSearchRequest("BMW", "", 10, "s") : null);
            Assert.NotNull(Wait(() => found));
            Assert.Equal(1, found.Body.Count);
            Assert.Equal("BMW.ETR", found.Body.GetField("Symbol"));
            Assert.Equal("DE0005190003", found.Body.GetField("ISIN"));

            // A symbol given with its exchange narrows the search to that exchange.
            found = null;
            // found was cleared above, so only an answer to this request can pass the next checks.
            Wait(() => search.QuickSymbolSearchRequest("BMW,ETR", "", 10, "s"));
            Assert.NotNull(Wait(() => found));
            Assert.Equal(1, found.Body.Count);
            Assert.Equal("BMW.ETR", found.Body.GetField("Symbol"));
        }

        [Fact]
        public void WrongPasswordIsRefusedWithTheWrongLoginStatusAndEvent()
        {
            LogOn("alice", "wrong", "Price");
            SystemEvent se = WaitForEvent(SystemEvent._SystemEventType.MSAPI_SYSTEMEVENT_Logon_FailedWrongPass);
            Assert.NotNull(se);
            Assert.Equal(SystemEvent._SystemEventType.ProviderLogonRejected, se.EventType);
            // No successful-logon event may have arrived next to the refusal.
            Assert.Null(m_Events.Find(e => e.EventType == SystemEvent._SystemEventType.MSAPI_SYSTEMEVENT_Logon_OK));
        }

        [Fact]
        public void FunctionSelectorsAreCheckedAgainstThePermissionDocument()
        {
            LogOn("alice", "secret", "Price");
            // 2278 is granted by the document WritePermissions wrote; 2169 appears in no selector,
            // so it is refused.
            Assert.Equal(enumPermissionState.Permissioned, MarketServerCore.PermissioningSystem.IsFunctionPermissioned("2278"));
            Assert.Equal(enumPermissionState.NotPermissioned, MarketServerCore.PermissioningSystem.IsFunctionPermissioned("2169"));

            // A document without data services still grants its functions.
            galsatoTerminalPermissions functionsOnly = new galsatoTerminalPermissions();
            // SetXml must accept a document that has no Dataservice permission at all.
            Assert.True(functionsOnly.SetXml(
@"<galsatoTerminal><Header><galsatoId>bob</galsatoId><Status>ACTIVE</Status><UserType>Standard</UserType></Header>
  <galsatoPermissions><galsatoPermission type='Function' subtype='Funktion'><Selectors><Sel id='2278' name='usage'><mq qlt='1' mode='0'/></Sel></Selectors></galsatoPermission></galsatoPermissions>
</galsatoTerminal>"));
            Assert.Equal(enumPermissionState.Permissioned, functionsOnly.IsFunctionPermissioned(new galsatoPermission("2278")));
        }

        [Fact]
        public void AUsageReportReadsBackFromBothItsDumpsWhenItsValuesHoldXmlCharacters()
        {
            // The user name here and the symbol below contain &, which both dumps must escape and
            // the parse must turn back.
            UsageReport report = new UsageReport(UsageReport.enumUsageReportType.SUBSCRIBER, "Smith & Co", "MSAPI", "NotDefined", "MMF");
            UsageEvent ev = new UsageEvent();
            ev.CreateSymbolUsageEvent("M&A.ETR", "1", "1");
            report.AddEvent(ev);

            UsageReport full = new UsageReport(report.DumpAsXML());
            Assert.Equal("Smith & Co", full.UserID);
            Assert.True(full.Symbols.ContainsKey("M&A.ETR:1"));

            // The partial dump must bring back the user and the symbol just as the full one does.
            UsageReport chunk = new UsageReport(report.DumpPartialXML(10));
            Assert.Equal("Smith & Co", chunk.UserID);
            Assert.True(chunk.Symbols.ContainsKey("M&A.ETR:1"));
        }

        [Fact]
        public void AnInactivePermissionDocumentRefusesTheStart()
        {
            WritePermissions("alice", "INACTIVE");
            // Initialise itself refuses when the document's Status is INACTIVE.
            MarketServerException e = Assert.Throws<MarketServerException>(() =>
                new MarketServerConfig().Initialise(Path.Combine(m_Dir, "MSApi.xml"), new MarketServerCredentials("alice", "secret")));
            Assert.Equal(MTProtocol.MS_STS_CONFIGERROR, e.ErrorCode);
        }

        [Fact]
        public void EncryptedDataDecryptsBackUnderTheSameKey()
        {
            string strEncrypted = MarketServerCore.EncryptData("test-key", "pass word 42");
            // The E1: prefix marks encrypted output; the next assert checks that what follows it
            // is not the plain input.
            Assert.StartsWith("E1:", strEncrypted);
            Assert.NotEqual("E1:pass word 42", strEncrypted);
            Assert.Equal("pass word 42", MarketServerCore.DecryptData("test-key", strEncrypted));
            // Sixty characters check that an input longer than a short password also round-trips.
            string strLong = new string('x', 60);
            Assert.Equal(strLong, MarketServerCore.DecryptData("test-key", MarketServerCore.EncryptData("test-key", strLong)));
        }

        [Fact]
        public void TheAdminConsoleAnswersOnThisHostOnlyAndAgainAfterARestart()
        {
            // Binding port 0 and stopping again gives a port that was free a moment ago, for the
            // admin console.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int nPort = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            string strPath = Path.Combine(m_Dir, "MSApi.xml");
            File.WriteAllText(strPath, File.ReadAllText(strPath).Replace("</MarketServerConfig>",
                "<AdminConsole><ParameterSet><Parameter name='TCPServer' value='true' /><Parameter name='port' value='" + nPort + "' /></ParameterSet></AdminConsole></MarketServerConfig>"));
            MarketServerCredentials credentials = new MarketServerCredentials("alice", "secret");
            new MarketServerConfig().Initialise(strPath, credentials);
            // Stopping and initialising again checks that the console binds its port anew after a
            // restart.
            MarketServerCore.Stop();
            new MarketServerConfig().Initialise(strPath, credentials);

            using (TcpClient client = new TcpClient())
            {
                client.Connect(IPAddress.Loopback, nPort);
                client.ReceiveTimeout = 5000;
                byte[] prompt = new byte[8];
                // On connect the console sends the eight-byte prompt pub.api>.
                Assert.Equal(8, client.GetStream().Read(prompt, 0, 8));
                Assert.Equal("pub.api>", System.Text.Encoding.ASCII.GetString(prompt));

                // A command that answers nothing still ends its frame and prompts again.
                MarketServerCore.Admin.RegisterCommand(new AdminCommandDefinition("TEST", "QUIET", "answers nothing", cmd => ""));
                // A command is framed by STX (0x02) before and ETX (0x03) after it.
                byte[] command = System.Text.Encoding.ASCII.GetBytes("\x02TEST QUIET\x03");
                client.GetStream().Write(command, 0, command.Length);
                string strAnswer = "";
                // Reads in pieces of up to eight bytes until the prompt returns; a read of 0 means
                // the console closed the connection and fails the assert.
                while (!strAnswer.EndsWith("pub.api>"))
                {
                    int n = client.GetStream().Read(prompt, 0, prompt.Length);
                    Assert.True(n > 0);
                    strAnswer += System.Text.Encoding.ASCII.GetString(prompt, 0, n);
                }
                // Even an empty answer ends in 0x1d, ETX and a line break before the next prompt.
                Assert.EndsWith("\x1d\x03\n\rpub.api>", strAnswer);
            }
            // Connecting to the port at any non-loopback IPv4 address of this host must be
            // refused, showing the console listens on loopback only.
            foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
                foreach (UnicastIPAddressInformation ua in ni.GetIPProperties().UnicastAddresses)
                    if (ua.Address.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(ua.Address))
                        Assert.Throws<SocketException>(() => new TcpClient().Connect(ua.Address, nPort));
        }

        [Fact]
        public void AQuotedAdminCommandArgumentWithSpacesIsOneArgument()
        {
            AdminCommand cmd = new AdminCommand();
            string strError = null;
            // The quoted "two words" stays one argument; the component comes back upper-cased as
            // SUB, and status is not among Args.
            Assert.True(cmd.Parse("sub status \"two words\" last", ref strError));
            Assert.Equal("SUB", cmd.Component);
            Assert.Equal(new[] { "two words", "last" }, cmd.Args);
        }

        [Fact]
        public void AContributorRuleWithADigitEscapePermitsMatchingInstruments()
        {
            GALSATO.MarketServer.Core.Contributions.ContributorPermissions permissions = new GALSATO.MarketServer.Core.Contributions.ContributorPermissions();
            // The verbatim string keeps \d as a regex digit class, so ^MY\d+$ matches MY followed
            // by digits only.
            Assert.True(permissions.SetContributorPermission(
@"<galsatoContributorPermission userid='alice' desc='own quotes'>
  <PermissionRule>
    <symbols><symbol>^MY\d+$</symbol></symbols><exchanges><exchange>^OTC$</exchange></exchanges>
    <formats><format>QUOTE</format></formats><sectypes><sectype>.*</sectype></sectypes>
  </PermissionRule>
  <ThrottleRule><InitialCredits>500</InitialCredits><ReplenishCredits>5</ReplenishCredits></ThrottleRule>
</galsatoContributorPermission>"));
            // The format is quote in lower case against QUOTE in the rule, and sectype 1 against
            // .*.
            GALSATO.MarketServer.Core.Contributions.ContributionParameters cp = new GALSATO.MarketServer.Core.Contributions.ContributionParameters("fmt=quote;sectype=1");
            // A non-null result means a rule matched MY42 on OTC.
            Assert.NotNull(permissions.IsSessionPermissioned("MY42", "OTC", cp));
        }

        [Fact]
        public void AFrameThatFollowsDiscardedBytesInTheSameReadIsStillParsed()
        {
            MarketTalkBuilder mtb = new MarketTalkBuilder();
            mtb.AddField(1, 3);
            mtb.AddField(8, "SAP.ETR");
            // One encoded frame whose bytes are reused whole and split below.
            byte[] frame = new MarketTalk(mtb).AsBytes();
            List<string> parsed = new List<string>();
            MarketTalkParser parser = new MarketTalkParser("test", 4096, enumCompressionAlgorithm.None);
            parser.OnMessageParsed += mt => parsed.Add(mt.Request);

            // A whole frame, two stray bytes ending in ETX, then the first half of the next frame.
            List<byte> first = new List<byte>(frame);
            // A stray x and an ETX between frames, which the parser must discard without losing
            // the frame after them.
            first.AddRange(new byte[] { (byte)'x', 0x03 });
            // Only the first five bytes of the second frame end this read; the rest comes in the
            // next AddBytes call, so the parser must keep the partial frame between calls.
            first.AddRange(new List<byte>(frame).GetRange(0, 5));
            byte[] rest = new List<byte>(frame).GetRange(5, frame.Length - 5).ToArray();
            Assert.True(parser.AddBytes(first.ToArray(), first.Count));
            Assert.True(parser.AddBytes(rest, rest.Length));

            Assert.Equal(new[] { "SAP.ETR", "SAP.ETR" }, parsed);
        }

        [Fact]
        public void AHeaderEndingInEndOfTextKeepsItsLastFieldAndItsKey()
        {
            // Each field is 0x1e, its id, 0x1c and its value; the header ends in ETX right after
            // field 99's value xyz, with no separator before it.
            byte[] abHeader = System.Text.Encoding.ASCII.GetBytes("\x1e" + "1\x1c" + "3\x1e" + "8\x1cSAP.ETR\x1e" + "73\x1cU\x1e" + "99\x1cxyz\x03");
            MarketTalkHeader mth = new MarketTalkHeader();
            mth.SetData(abHeader, 0, abHeader.Length);
            Assert.Equal("xyz", mth.GetField(99));
            // The key must pair SAP.ETR with RecapAndUpdates, the request type taken from field
            // 73.
            Assert.Equal(MarketServerCore.BuildUniqueKey("SAP.ETR", enumDataRequestType.RecapAndUpdates), mth.UniqueKey);
        }

        [Fact]
        public void AnUpdatesOnlyOrUndefinedRequestHeaderIsRenderedWithItsOwnRequestType()
        {
            foreach (char chType in new[] { 'B', 'N' })
            {
                MarketTalkBuilder mtb = new MarketTalkBuilder();
                mtb.AddField(1, 3);
                mtb.AddField(8, "SAP.ETR");
                mtb.AddField(73, chType);
                MarketTalk mt = new MarketTalk(mtb);
                byte[] ab = new byte[256];
                MarketTalkHeader back = new MarketTalkHeader();
                // RenderTo returns the number of bytes written, which SetData then reads back.
                back.SetData(ab, 0, mt.Header.RenderTo(ab, 0, ab.Length));
                Assert.Equal(mt.DataRequestType, back.DataRequestType);
                // Neither request type counts as a complete recap.
                Assert.False(mt.IsRecapComplete());
                Assert.Contains("\x1e" + "73\x1c" + chType, System.Text.Encoding.ASCII.GetString(mt.Header.AsBytes()));
            }
        }

        [Fact]
        public void AVersion2CachedHeaderCarriesItsPermissionInTheVersion2Form()
        {
            MarketTalkBuilder mtb = new MarketTalkBuilder();
            mtb.AddField(1, 3);
            mtb.AddField(8, "SAP.ETR");
            MarketTalk mt = new MarketTalk(mtb);
            mt.Header.GlobalPermission = new galsatoPermission("7:2");
            // CacheBytes(true) renders the version-2 cached header; its permission field must
            // carry 527 for the permission given as 7:2.
            Assert.Contains("\x1e" + MTProtocol.VMT_FID_PERMISSION + "\x1c" + "527", System.Text.Encoding.ASCII.GetString(mt.Header.CacheBytes(true)));
        }

        [Fact]
        public void AQueuedMarketServiceStatusChangeReachesTheService()
        {
            MSAMarketService price = LogOn("alice", "secret", "Price");
            // The service must be Available first, so the change below is a real switch to
            // unavailable.
            Assert.NotNull(Wait(() => price.Available ? price : null));
            MessagePump pump = new MessagePump(null, 4); // a service status change does not go to the pump's client
            pump.QueueMarketServiceStatusChange(price, false);
            // Pump runs the queued change on this thread, so Available is already false when it
            // returns.
            pump.Pump();
            Assert.False(price.Available);
        }
    }
}
