/*
 * Runs the client's contribution service end to end against an in-process MarketTalkServer on a
 * loopback port picked when it starts. The constructor writes a temp data folder holding a user,
 * an instrument, terminal permissions and contributor rules, and only then MSApi.xml, because that
 * file needs the server's port. Each test calls LogOn, which starts MSAMarketServerAPI as alice
 * and blocks until the contribution service reports online. Dispose stops the API, the client core
 * and the server, then deletes the folder. Results arrive through event callbacks, so the tests
 * poll them with Wait.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using GALSATO.MarketServer.Core;
using GALSATO.MarketServer.MSASubscriber;
using GALSATO.MarketServer.Subscriber;
using MarketServerStandIn;
using Xunit;

namespace MarketManager.Tests.Contribution
{
    /// <summary>
    /// The contribution service of the market-server client (038's MSAMarketService_Contrib)
    /// against the stand-in on a free loopback port, with the data folder, the user's contributor
    /// permissions and MSApi.xml written here.
    /// </summary>
    [Collection("MarketServerClient")]
    public class ContributionServiceTests : IDisposable
    {
        /// <summary>
        /// A new GUID-named folder for each instance: xUnit builds one instance per test, so no two
        /// tests share data files.
        /// </summary>
        private readonly string m_Dir = Path.Combine(Path.GetTempPath(), "contribtest-" + Guid.NewGuid().ToString("N"));
        private readonly MarketTalkServer m_Server;
        /// <summary>
        /// Set only in LogOn, so it is still null when a test fails before logging on; Dispose
        /// checks for that.
        /// </summary>
        private MSAMarketServerAPI m_Api;

        public ContributionServiceTests()
        {
            // The contributors subfolder has to exist before alice.xml can be written into it.
            Directory.CreateDirectory(Path.Combine(m_Dir, "contributors"));
            File.WriteAllText(Path.Combine(m_Dir, "users.txt"), "alice secret\n");
            // SAP.ETR is the instrument the refused-session test names; its symbol and exchange
            // match neither of the patterns in alice's contributor rules.
            File.WriteAllText(Path.Combine(m_Dir, "instruments.txt"), "SAP.ETR|Name=SAP SE|Exchange=ETR|25=101.5\n");
            File.WriteAllText(Path.Combine(m_Dir, "perm_alice.xml"),
@"<Response><galsatoTerminal>
  <Header><galsatoId>alice</galsatoId><TerminalName>T1</TerminalName><Status>ACTIVE</Status><MaxLogins>2</MaxLogins><MaxRequests>50</MaxRequests><UserType>Standard</UserType></Header>
  <galsatoPermissions>
    <galsatoPermission type='Dataservice' service='PRICE'><Selectors><Sel id='1' name='all'><mq qlt='1' mode='1'/></Sel></Selectors></galsatoPermission>
  </galsatoPermissions>
</galsatoTerminal></Response>");
            // Alice may contribute only where the symbol starts with MY, the exchange is exactly
            // OTC and the format is QUOTE, with any sectype; her throttle starts at 500 credits,
            // which the first test reads back.
            File.WriteAllText(Path.Combine(m_Dir, "contributors", "alice.xml"),
@"<galsatoContributorPermission userid='alice' desc='own quotes'>
  <PermissionRule>
    <symbols><symbol>^MY</symbol></symbols><exchanges><exchange>^OTC$</exchange></exchanges>
    <formats><format>QUOTE</format></formats><sectypes><sectype>.*</sectype></sectypes>
  </PermissionRule>
  <ThrottleRule><InitialCredits>500</InitialCredits><ReplenishCredits>5</ReplenishCredits></ThrottleRule>
</galsatoContributorPermission>");
            m_Server = new MarketTalkServer(new MarketData(m_Dir));
            // Port 0 lets the operating system choose a free port; Port is read afterwards for
            // MSApi.xml, so Start must run before that file is written.
            m_Server.Start(0);
            File.WriteAllText(Path.Combine(m_Dir, "MSApi.xml"), MarketManager.Tests.MarketServer.MarketServerTests.MSApiXml(m_Dir, m_Server.Port, "PRICE", "CONTRIB"));
        }

        public void Dispose()
        {
            if (m_Api != null) m_Api.Stop();
            // The client core is stopped on its own, after the API and before the server it talks
            // to.
            MarketServerCore.Stop();
            m_Server.Stop();
            // The IOException from deleting the folder is swallowed, so a file still held open
            // never fails the test during cleanup.
            try { Directory.Delete(m_Dir, true); } catch (IOException) { }
        }

        /// <summary>
        /// Returns the service only once it is online; the test fails if Start does not return
        /// MS_STS_OK or if no Online status arrives within Wait's limit.
        /// </summary>
        private MSAMarketService_Contrib LogOn()
        {
            MarketServerConfig config = new MarketServerConfig();
            MarketServerCredentials credentials = new MarketServerCredentials("alice", "secret");
            config.Initialise(Path.Combine(m_Dir, "MSApi.xml"), credentials);
            m_Api = new MSAMarketServerAPI();
            // Start is reached through the MarketServerAPI base type.
            Assert.Equal(MTProtocol.MS_STS_OK, ((MarketServerAPI)m_Api).Start(config, credentials, "Tests", "1.0", "0", false));
            MSAMarketService_Contrib contrib = (MSAMarketService_Contrib)m_Api.MarketServiceByName("Contrib");
            // The service tells it is online once it holds the user's permissions.
            bool fOnline = false;
            // The |= keeps fOnline true once any Online status has been seen, even if a different
            // status follows it.
            contrib.OnContributionSystemStatus += (status, text) => fOnline |= status == MSAMarketService_Contrib.ContributionServiceStatus.ContribStatus_Online;
            Assert.True(Wait(() => fOnline));
            return contrib;
        }

        private static bool Wait(Func<bool> probe)
        {
            // Up to 100 polls 100 ms apart, about ten seconds in all.
            for (int i = 0; i < 100 && !probe(); i++)
                Thread.Sleep(100);
            // The probe runs once more, so a condition that became true during the last sleep
            // still counts.
            return probe();
        }

        [Fact]
        public void FieldContributedOnASessionIsThenServedAsThePriceOfItsInstrument()
        {
            MSAMarketService_Contrib contrib = LogOn();
            // 500 is the InitialCredits from contributors/alice.xml.
            Assert.Equal(500, contrib.MyGlobalThrottle.InitialCredits);
            MSAMarketService_Price price = (MSAMarketService_Price)m_Api.MarketServiceByName("Price");
            MarketTalk quote = null;
            // The handler keeps only the latest update, so the later asserts see the newest
            // message.
            price.OnQuoteUpdate += (rid, mt) => quote = mt;
            // Asked for before its contribution session opens, the instrument is there without fields.
            price.QuoteRequest("MYQUOTE.OTC", "q", enumDataRequestType.CONTINUOUS);
            Assert.True(Wait(() => quote != null));
            Assert.Null(quote.Body.GetField(25));

            bool fSessionAvailable = false;
            contrib.OnRequestStatusAvailable += (svc, ea) => fSessionAvailable = true;
            // MYQUOTE.OTC on OTC matches ^MY and ^OTC$ in alice's rules; the SAP.ETR session in
            // the next test does not.
            MarketServerRequestID session = contrib.RequestContributionSession("MYQUOTE.OTC", "OTC", "fmt=quote;sectype=1");
            Assert.True(Wait(() => fSessionAvailable));
            FastFieldDataSet fields = new FastFieldDataSet();
            fields.Permission = new galsatoSelectorPermission("0");
            Assert.True(fields.AddField(25, "12.5"));
            // Only a non-null result is checked here; whether the contribution took effect is seen
            // through the price request.
            Assert.NotNull(contrib.ContributeOnSession(session, fields, "ctype=R"));

            // The request takes the contribution as an update.
            Assert.True(Wait(() => quote.Body.GetField(25) != null));
            Assert.Equal("12.5", quote.Body.GetField(25));
        }

        [Fact]
        public void SessionForAnInstrumentOutsideTheUsersRulesIsRefused()
        {
            MSAMarketService_Contrib contrib = LogOn();
            // SAP.ETR on ETR fails both the ^MY and the ^OTC$ patterns, so the request throws at
            // the call rather than through a status event.
            MarketServerException e = Assert.Throws<MarketServerException>(() => contrib.RequestContributionSession("SAP.ETR", "ETR", "fmt=quote;sectype=1"));
            Assert.Equal(-160, e.ErrorCode);
        }

        [Fact]
        public void AConfigUpdateReachesTheConfigEventSubscribers()
        {
            LogOn();
            // The config service is built directly on the logged-on API, with id 7 and an empty
            // parameter set, and its update is driven by hand rather than by the server.
            MSAMarketService_Config config = new MSAMarketService_Config(m_Api, enumServiceType.Config, 7, "Config", new MarketServerParameterSet(), false);
            MarketServerRequestID rid = new MarketServerRequestID();
            rid.Request = "VWDCONFIG\\REG\\X";
            MSAConfigEventArgs received = null;
            config.OnConfigEvent += (svc, ea) => received = ea;
            MarketTalkBuilder mtb = new MarketTalkBuilder();
            // Field 8 carries the request name. The asserts follow ProcessUpdate without any wait,
            // so OnConfigEvent has to be raised within that call.
            mtb.AddField(8, rid.Request);
            Assert.True(config.ProcessUpdate(rid, new MarketTalk(mtb)));
            Assert.NotNull(received);
            // The event has to carry the very request ID object that was passed in.
            Assert.Same(rid, received.GetMarketServerRequestID());
        }
    }
}
