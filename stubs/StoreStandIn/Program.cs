// Stand-in for the StoreFront store and its gateway: console host, `StoreStandIn.exe [port]` (default 8090).
using System;
using System.IO;
using System.Threading;

namespace StoreStandIn
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8090;
            var server = new StoreServer(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "store.json"));
            server.Start($"http://127.0.0.1:{port}/");
            Console.WriteLine($"Store:   http://127.0.0.1:{port}{StoreServer.StorePath}");
            Console.WriteLine($"Gateway: http://127.0.0.1:{port}{StoreServer.GatewayPath}");
            Console.WriteLine("Ctrl+C stops.");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
