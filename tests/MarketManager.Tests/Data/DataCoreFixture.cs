using System;
using System.IO;
using System.Reflection;
using System.Threading;
using GALSATO.MarketServer.Core;
using MarketManager.Data;
using MarketManager.Tests.Core;
using MarketServer.Http;
using MarketServerStandIn;
using Xunit;

namespace MarketManager.Tests.Data
{
    /// <summary>
    /// DataCore and the market server's client core are process-wide: these tests run alone.
    /// </summary>
    [CollectionDefinition("DataCore", DisableParallelization = true)]
    public class DataCoreCollection
    {
    }

    /// <summary>
    /// A program folder (CoreFolders) with Config/MSApi.xml pointing at the market-server stand-in,
    /// started in-process on a free loopback port with the users, instruments and pages written
    /// here, and a DataCore on that folder.
    /// </summary>
    public class DataCoreFixture : IDisposable
    {
        public readonly CoreFolders Folders = new CoreFolders();
        public readonly string Data;
        public readonly MarketTalkServer Server;
        public readonly HttpServer HttpServer;
        public readonly DataCore DataCore;

        public DataCoreFixture()
        {
            Data = Path.Combine(Folders.App, "..", "marketdata");
            CoreFolders.Write(Data, "users.txt", "alice secret\n");
            WriteInstruments("101.5", "120345");
            // Page ids carry the language suffix, ".P" for English.
            CoreFolders.Write(Data, "pages/NEWS1.P.txt", "Market news\nDAX closes higher\n");
            // The alert server's languages and text-field operators and values.
            Galsato.Middleware.DataModel.Alert.InitializeUserResponse alertMetaData = new Galsato.Middleware.DataModel.Alert.InitializeUserResponse
            {
                LanguageList = new Galsato.Middleware.DataModel.Alert.GetAlertServerLanguagesResult { languages = new[] { new Galsato.Middleware.DataModel.Alert.LanguageEntry { language = "en" } } },
                TextFieldOperators = new Galsato.Middleware.DataModel.Alert.OperatorList { operators = new[] { new Galsato.Middleware.DataModel.Alert.OperatorListEntry() } },
                TextFieldValues = new Galsato.Middleware.DataModel.Alert.FieldValueList { fieldValues = new[] { new Galsato.Middleware.DataModel.Alert.FieldValueEntry() } },
            };
            Directory.CreateDirectory(Path.Combine(Data, "alerts"));
            using (FileStream stream = File.Create(Path.Combine(Data, "alerts", "metadata.xml")))
                new System.Xml.Serialization.XmlSerializer(alertMetaData.GetType()).Serialize(stream, alertMetaData);
            Server = new MarketTalkServer(new MarketData(Data));
            Server.Start(0);
            // The HTTP side (XML interface, middleware) over the same data, and AppUtils' URLs at it.
            System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            int httpPort = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            HttpServer = new HttpServer(Data, httpPort);
            HttpServer.Start();
            CoreFolders.Write(Folders.App, "Properties/BaseUrls.xml", CoreFolders.Pairs("PRIMARY", "http://127.0.0.1:" + httpPort + "/"));
            foreach (string file in new[] { "Urls.xml", "Currencies.xml" })
                CoreFolders.Write(Folders.App, "Properties/" + file, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Properties", file)));
            string config = Path.Combine(Folders.App, "Config");
            // The settings and data files 013 ships in Config/ of the output.
            foreach (string file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config")))
                CoreFolders.Write(config, Path.GetFileName(file), File.ReadAllText(file));
            // And the Reuters field map 013 ships in FieldMaps/, the quote-list headings 018 ships in General/, the fields of each security type 013 ships in Xml/.
            foreach (string folder in new[] { "FieldMaps", "General", "Xml" })
                foreach (string file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, folder)))
                    CoreFolders.Write(Path.Combine(Folders.App, folder), Path.GetFileName(file), File.ReadAllText(file));
            // Every user gets a permissions document; the market server decides who may log on.
            foreach (string user in new[] { "alice", "mallory" })
                CoreFolders.Write(config, "perm_" + user + ".xml",
@"<Response><galsatoTerminal>
  <Header><galsatoId>" + user + @"</galsatoId><TerminalName>T1</TerminalName><Status>ACTIVE</Status><MaxLogins>20</MaxLogins><MaxRequests>50</MaxRequests><UserType>Standard</UserType></Header>
  <galsatoPermissions>
    <galsatoPermission type='Dataservice' service='PRICE'><Selectors><Sel id='1' name='all'><mq qlt='1' mode='1'/></Sel></Selectors></galsatoPermission>
    <galsatoPermission type='Dataservice' service='PAGE'><Selectors><Sel id='1' name='all'><mq qlt='1' mode='1'/></Sel></Selectors></galsatoPermission>
    <galsatoPermission type='Dataservice' service='SEARCH'><Selectors><Sel id='1' name='all'><mq qlt='1' mode='1'/></Sel></Selectors></galsatoPermission>
    <galsatoPermission type='Function' subtype='Funktion'><Selectors><Sel id='2162' name='vwap'><mq qlt='1' mode='0'/></Sel><Sel id='2218' name='alert'><mq qlt='1' mode='0'/></Sel><Sel id='2015' name='reuters'><mq qlt='1' mode='0'/></Sel><Sel id='2260' name='octopus'><mq qlt='1' mode='0'/></Sel></Selectors></galsatoPermission>
  </galsatoPermissions>
</galsatoTerminal></Response>");
            CoreFolders.Write(config, "MSApi.xml", MarketManager.Tests.MarketServer.MarketServerTests.MSApiXml(config, Server.Port, "PRICE", "PAGE", "SEARCH", "NEWS", "VWDNOTIFY"));
            ForgetCurrencies();
            DataCore = new DataCore(Folders.App, Folders.User);
            DataCore.InitializeAfterConfigUpdate();
            // The program's configuration names the account of the exchange-names download.
            MarketManager.Core.AppUtils.ApplicationSettings["EXCHANGE_NAMES_USER"] = "";
            MarketManager.Core.AppUtils.ApplicationSettings["EXCHANGE_NAMES_PASSWORD"] = "";
        }

        /// <summary>Logs on as alice and waits for the login status to leave Unknown.</summary>
        public string LogOn(string user, string password)
        {
            // 039 raises the logon event at most once every 30 seconds in a process (a static
            // clock); a test's session that follows another one within that time starts it afresh.
            typeof(GALSATO.MarketServer.Subscriber.MarketServerProvider).GetField("lastLogonEvent", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, DateTime.MinValue);
            string result = DataCore.StartMarketServer(user, password, "MMF", "6", "1.0", false);
            Wait(() => DataCore.LoginStatus.Status != DataCore.Login.LoginStatus.Unknown ? "done" : null);
            return result;
        }

        public void WriteInstruments(string sapLast, string sapVolume)
        {
            string path = Path.Combine(Data, "instruments.txt");
            bool existed = File.Exists(path);
            CoreFolders.Write(Data, "instruments.txt",
                "SAP.ETR|Name=SAP SE|Exchange=ETR|ISIN=DE0007164600|SecType=1|PermissionType=RT|49=SAP SE|80=" + sapLast + "|53=" + sapVolume + "\n" +
                "BMW.ETR|Name=BMW AG|Exchange=ETR|ISIN=DE0005190003|SecType=1|PermissionType=RT|49=BMW AG|80=88.2|53=80412\n" +
                "BOND.ETR|Name=Bund 2030|Exchange=ETR|SecType=2|PermissionType=RT|49=Bund 2030|122=99.5\n" +
                // Currencies as Core's Currencies.xml names them: the price of one euro.
                "USD.FXVWD|Name=Euro/US-Dollar|Exchange=FXVWD|SecType=7|PermissionType=RT|49=EUR/USD|30=1.0850|28=1.0852|80=1.0851\n" +
                "GBP.FXVWD|Name=Euro/Pound|Exchange=FXVWD|SecType=7|PermissionType=RT|49=EUR/GBP|30=0.8550|28=0.8552|80=0.8551\n");
            File.SetLastWriteTimeUtc(path, DateTime.UtcNow.AddSeconds(existed ? new Random().Next(1, 1000) : 0));
        }

        public static T Wait<T>(Func<T> probe) where T : class
        {
            for (int i = 0; i < 300; i++)
            {
                T t = probe();
                if (t != null) return t;
                Thread.Sleep(100);
            }
            return null;
        }

        public void Dispose()
        {
            Server.Stop();
            HttpServer.Dispose();
            try { DataCore.Dispose(); } catch (NotCleanlyDisposedException) { }
            MarketServerCore.Stop();
            ForgetCurrencies();
        }

        /// <summary>
        /// AppUtils keeps the currencies of the first folder that asks for them: each test's
        /// folder reads its own.
        /// </summary>
        private static void ForgetCurrencies()
        {
            typeof(MarketManager.Core.AppUtils).GetField("currencies", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
    }
}
