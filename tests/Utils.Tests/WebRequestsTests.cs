using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using NUnit.Framework;
using Sydefen.Definitions;
using Sydefen.Utils.NetworkAndWebClasses;

namespace Utils.Tests
{
    /// <summary>
    /// The web requests of the drivers against a peer on loopback that drops each TLS handshake.
    /// </summary>
    [TestFixture]
    public class WebRequestsTests
    {
        [Test]
        public void AFailedHandshakeIsNotRetriedBelowTls12()
        {
            TcpListener peer = new TcpListener(IPAddress.Loopback, 0);
            peer.Start();
            List<int> versions = new List<int>();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        using (TcpClient client = peer.AcceptTcpClient())
                        {
                            // The client version of the ClientHello follows the 5 byte record and 4 byte handshake header.
                            byte[] hello = new byte[11];
                            int read = 0, got;
                            while (read < hello.Length && (got = client.GetStream().Read(hello, read, hello.Length - read)) > 0)
                            {
                                read += got;
                            }
                            lock (versions)
                            {
                                versions.Add(hello[9] << 8 | hello[10]);
                            }
                        }
                    }
                }
                catch (SocketException)
                {
                }
            }) { IsBackground = true }.Start();
            try
            {
                string response, error;
                Assert.That(WebRequests.Request("https://127.0.0.1:" + ((IPEndPoint)peer.LocalEndpoint).Port + "/", null, null, string.Empty, 5000, WebRequestTypes.GET, QueryFormat.PlainText, out response, out error), Is.False);
            }
            finally
            {
                peer.Stop();
            }
            lock (versions)
            {
                Assert.That(versions, Is.Not.Empty);
                Assert.That(versions, Is.All.GreaterThanOrEqualTo(0x0303));
            }
        }
    }
}
