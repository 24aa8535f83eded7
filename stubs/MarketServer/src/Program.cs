// Stand-in for the market server (stubs/MarketServer): starts the MarketTalk TCP server on
// 127.0.0.1 with the port and data folder given on the command line, and with a third argument
// the HTTP side (stubs/MarketServerHttp) on that port over the same data folder.
using System;
using System.Threading;

namespace MarketServerStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: MarketServer.exe <port> <data folder> [<http port>]");
                return 2;
            }
            MarketData data = new MarketData(args[1]);
            MarketTalkServer server = new MarketTalkServer(data);
            server.Start(int.Parse(args[0]));
            Console.WriteLine("MarketServer stand-in: MarketTalk on 127.0.0.1:" + server.Port + ", data " + data.Folder);
            if (args.Length > 2)
            {
                new MarketServer.Http.HttpServer(data.Folder, int.Parse(args[2])).Start();
                Console.WriteLine("MarketServer stand-in: HTTP on 127.0.0.1:" + args[2]);
            }
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
