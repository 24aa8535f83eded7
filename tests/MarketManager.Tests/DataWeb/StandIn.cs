/*
 * Starts an HTTP server for one test on a loopback port the OS has just reported free. Before
 * initialising the app folders, it writes them so that the PRIMARY base URL points at that port.
 * Tests write their data files through Write and dispose the StandIn to stop the server.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using MarketManager.Tests.Core;
using MarketServer.Http;

namespace MarketManager.Tests.DataWeb
{
    /// <summary>
    /// The HTTP side of stubs/MarketServer on a free loopback port, over a new data folder, with
    /// AppUtils' URLs pointing at it.
    /// </summary>
    public class StandIn : IDisposable
    {
        public readonly string Data;
        public readonly HttpServer Server;

        public StandIn()
        {
            // Binding to port 0 lets the OS pick a free port. The listener is stopped at once so
            // the HttpServer can bind the same number.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            CoreFolders folders = new CoreFolders();
            CoreFolders.Write(folders.App, "Properties/BaseUrls.xml", CoreFolders.Pairs("PRIMARY", "http://127.0.0.1:" + port + "/"));
            // Urls.xml is copied unchanged from the test output folder; only the base URL above is
            // replaced.
            CoreFolders.Write(folders.App, "Properties/Urls.xml", File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Properties", "Urls.xml")));
            folders.Initialize();

            // The data folder sits next to the app folder, and the server serves its files from
            // there.
            Data = Path.Combine(Path.GetDirectoryName(folders.App), "data");
            Directory.CreateDirectory(Data);
            Server = new HttpServer(Data, port);
            Server.Start();
        }

        public void Write(string file, string text)
        {
            CoreFolders.Write(Data, file, text);
        }

        public void Dispose()
        {
            Server.Dispose();
        }
    }
}
