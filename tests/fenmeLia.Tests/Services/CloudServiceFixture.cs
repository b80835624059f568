using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using welriDor.Common;
using welriDor.Common.Models;
using welriDor.Common.Services;
using Xunit;

namespace fenmeLia.Tests.Services
{
    /// <summary>
    /// Starts the cloud service stand-in on a free port, points both service classes at it as the
    /// program does, signs in once, and stops the stand-in at the end.
    /// </summary>
    public sealed class CloudServiceFixture : IDisposable
    {
        private readonly System.Diagnostics.Process _server;

        public string Address { get; }

        public CloudServiceFixture()
        {
            var dir = Path.GetDirectoryName(typeof(CloudServiceFixture).Assembly.Location);
            (_server, Address) = Start(Path.Combine(dir, "CloudData.json"));
            FintechEhoCloudService.ConnectionApi = Address;
            FintechEhoCloudService.Logger = new Log(1);
            FintechEhoCloudDbsService.Logger = new Log(1);
            Assert.Null(FintechEhoCloudService.GetAccessToken().Result);
            Assert.Null(FintechEhoCloudService.UserMatch(new AuthUserModel { UserName = "muhasebe", Password = "gizli" }).Result);
        }

        /// <summary>Starts a stand-in on a free port over the data file and waits until it answers.</summary>
        internal static (System.Diagnostics.Process, string) Start(string data)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            var dir = Path.GetDirectoryName(typeof(CloudServiceFixture).Assembly.Location);
            var server = System.Diagnostics.Process.Start(new ProcessStartInfo("mono", $"\"{Path.Combine(dir, "CloudService.exe")}\" {port} \"{data}\"") { UseShellExecute = false });
            for (var tries = 0; ; tries++)
            {
                try { using (new TcpClient("127.0.0.1", port)) break; }
                catch (SocketException) when (tries < 300 && !server.HasExited) { Thread.Sleep(100); }
            }
            return (server, "http://127.0.0.1:" + port);
        }

        public void Dispose()
        {
            _server.Kill();
            _server.WaitForExit();
        }
    }

    [CollectionDefinition("CloudService")]
    public class CloudServiceCollection : ICollectionFixture<CloudServiceFixture>
    {
    }
}
