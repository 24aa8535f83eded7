/*
 * Covers two paths of the proxy code. Proxy definitions are written to proxies.xml with the
 * password XOR-translated and are read back decoded. They are mapped to URL ids through UrlId
 * child elements, so the dictionary indexer returns a WebProxy for a mapped id and null otherwise.
 * TestWebProxy is first run against a one-shot TCP listener acting as an HTTP proxy, checking the
 * absolute-URL request line and the user agent. It is then run against the closed port to check
 * that the failure is logged.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using MarketManager.Core;
using MarketManager.Core.Web;
using Xunit;

namespace MarketManager.Tests.Core
{
    [Collection("AppUtils")]
    public class WebProxyTests
    {
        [Fact]
        public void ProxyDefinitionsAreWrittenAndReadWithTheirUrls()
        {
            CoreFolders folders = new CoreFolders().Initialize();
            string file = Path.Combine(folders.User, "proxies.xml");

            WebProxyDefinition definition = new WebProxyDefinition
            {
                Type = ProxyType.Custom, Url = "127.0.0.1", Port = 3128,
                Authentication = AuthenticationType.Custom, User = "proxyuser", Pass = "abc"
            };
            new WebProxyDict(file).SetProxyDefinition(definition, "OFFICE");

            XDocument document = XDocument.Load(file);
            XElement row = document.Root.Element("WebProxy");
            Assert.Equal("mno", (string)row.Attribute("Pass")); // 'a' ^ 12 = 'm'
            // Adds the mapping of XML_INTERFACE to this proxy directly in the file, so the next
            // read can resolve that URL id.
            row.Add(new XElement("UrlId", new XAttribute("Id", "XML_INTERFACE")));
            document.Save(file);

            WebProxyDict read = new WebProxyDict(file);
            WebProxyDefinition back = read.GetProxyDefinitionByProxyId("OFFICE");
            Assert.Equal(ProxyType.Custom, back.Type);
            Assert.Equal(3128, back.Port);
            Assert.Equal("abc", back.Pass);
            // The password is held decoded after reading, so the encrypted flag is off.
            Assert.False(back.PassEncrypted);

            Assert.True(read.ContainsUrlId("XML_INTERFACE"));
            WebProxy proxy = (WebProxy)read["XML_INTERFACE"];
            // Url and Port are combined into an http address with the port.
            Assert.Equal(new Uri("http://127.0.0.1:3128/"), proxy.Address);
            Assert.Equal("proxyuser", ((NetworkCredential)proxy.Credentials).UserName);
            Assert.Null(read["HELP"]);
        }

        [Fact]
        public void TestWebProxyReadsAPageThroughTheProxyWithTheUserAgent()
        {
            new CoreFolders().Initialize();

            // A one-request proxy on this machine: it answers the request for the absolute url itself.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            Task<string> request = Task.Run(() =>
            {
                using (TcpClient client = listener.AcceptTcpClient())
                using (NetworkStream stream = client.GetStream())
                {
                    StringBuilder head = new StringBuilder();
                    // Reads the request one byte at a time until the blank line that ends the HTTP
                    // header; no request body is awaited.
                    while (!head.ToString().EndsWith("\r\n\r\n"))
                    {
                        head.Append((char)stream.ReadByte());
                    }
                    // Connection: close and the exact Content-Length of 2 let the client read the
                    // two-byte body and finish.
                    byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 2\r\nConnection: close\r\n\r\nok");
                    stream.Write(answer, 0, answer.Length);
                    return head.ToString();
                }
            });

            WebProxyDefinition definition = new WebProxyDefinition { Type = ProxyType.Custom, Url = "127.0.0.1", Port = port };
            bool passed = AppUtils.TestWebProxy(definition, "http://quotes.test/index.html", "DEFAULT");
            // Stopping the listener closes the port, so the second call finds nobody there.
            listener.Stop();

            Assert.True(passed);
            Assert.StartsWith("GET http://quotes.test/index.html HTTP/1.1", request.Result);
            Assert.Contains("User-Agent: MarketManager-Test", request.Result);

            // Nobody listens there any more: the test fails and says so in the log.
            Assert.False(AppUtils.TestWebProxy(definition, "http://quotes.test/index.html", "DEFAULT"));
            Assert.Contains("Testen eines WebProxys fehlgeschlagen", CoreFolders.Log);
        }
    }
}
