using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using JalroDor.Service;
using Xunit;

// The services keep static state (server address, store file), so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace JalroDor.Tests
{
    /// <summary>
    /// Starts the stand-in server in-process on a free loopback port, points the client at it,
    /// and gives the parameter store an empty file of its own.
    /// </summary>
    public class PosServerFixture : IDisposable
    {
        public readonly PosServer.Server Server;

        public PosServerFixture()
        {
            string url = FreeUrl();
            Server = new PosServer.Server(url);
            Server.Start();
            ClientSynRequest.ServerUrl = url;
            BaseService.StoreFile = Path.GetTempFileName();
        }

        /// <summary>
        /// An address on this machine that nothing listens on.
        /// </summary>
        public static string FreeUrl()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return "http://localhost:" + port + "/";
        }

        public void Dispose()
        {
            Server.Stop();
            File.Delete(BaseService.StoreFile);
        }
    }
}
