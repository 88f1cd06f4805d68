using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using NUnit.Framework;
using Sydefen.ComponentUtils.Feig;

namespace ComponentUtils.Tests
{
    /// <summary>
    /// The FEIG wrapper through the FEDM stand-in: each configured reader is contacted by its own
    /// thread at the reader's address and the communication port.
    /// </summary>
    [TestFixture]
    public class FeigTests
    {
        [Test]
        public void ReaderIsContactedAtItsAddressAndTheCommunicationPort()
        {
            TcpListener reader = new TcpListener(IPAddress.Loopback, 0);
            reader.Start();
            Feig_Wrapper feig = new Feig_Wrapper();
            try
            {
                List<ReaderData> readers = new List<ReaderData> { new ReaderData { Name = "Door1", ip = "127.0.0.1", notificationPort = 0 } };
                string error;
                List<ReaderData> failed;
                bool started = feig.Init(readers, 1000, 10, true, false, (uint)((IPEndPoint)reader.LocalEndpoint).Port, out error, out failed, 0);

                Assert.That(started, Is.True, error);
                Assert.That(failed, Is.Empty);
                Assert.That(reader.Server.Poll(20000000, SelectMode.SelectRead), Is.True, "the reader was not contacted");
                reader.AcceptTcpClient().Close();
            }
            finally
            {
                feig.Close();
                reader.Stop();
            }
        }
    }
}
