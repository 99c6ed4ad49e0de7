/*
 * Starts the store server once for a test class on a loopback port found free at construction,
 * serves it until xUnit disposes the fixture, and gives the tests root, store and gateway URLs
 * built from that port. TestEnvironment.Init runs first so that RepoRoot is set before the
 * store.json path is built.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using StoreStandIn;

namespace ProbeAgent.Tests.Store
{
    /// <summary>
    /// The store stand-in (stubs/StoreStandIn, its store.json) started in-process on a free
    /// 127.0.0.1 port, once for the Store tests.
    /// </summary>
    public sealed class StoreFixture : IDisposable
    {
        private readonly StoreServer _server;

        public StoreFixture()
        {
            TestEnvironment.Init();
            Root = "http://127.0.0.1:" + FreePort();
            _server = new StoreServer(Path.Combine(TestEnvironment.RepoRoot, "stubs", "StoreStandIn", "store.json"));
            _server.Start(Root + "/");
        }

        public string Root { get; }

        public string StoreUrl => Root + StoreServer.StorePath;

        public string GatewayUrl => Root + StoreServer.GatewayPath;

        public static int FreePort()
        {
            // Port 0 asks the OS for any free loopback port; the listener is stopped at once so
            // the store server can bind that port itself.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            _server.Stop();
        }
    }
}
