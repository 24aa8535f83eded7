// Stand-in for the market server (stubs/MarketServer): starts the MarketTalk TCP server on
// 127.0.0.1 with the port and data folder given on the command line.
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
                Console.Error.WriteLine("usage: MarketServer.exe <port> <data folder>");
                return 2;
            }
            MarketData data = new MarketData(args[1]);
            MarketTalkServer server = new MarketTalkServer(data);
            server.Start(int.Parse(args[0]));
            Console.WriteLine("MarketServer stand-in: MarketTalk on 127.0.0.1:" + server.Port + ", data " + data.Folder);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
