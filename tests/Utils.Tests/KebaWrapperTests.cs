using System.Net;
using System.Net.Sockets;
using NUnit.Framework;
using Sydefen.Utils.Keba;

namespace Utils.Tests
{
    /// <summary>
    /// 027's Keba charger wrapper (UDP): Init opens the receiver on the local port and the send
    /// socket to the charger.
    /// </summary>
    [TestFixture]
    public class KebaWrapperTests
    {
        [Test]
        public void InitFailsWhenTheChargerAddressCannotBeResolved()
        {
            int localPort;
            using (var probe = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                localPort = ((IPEndPoint)probe.Client.LocalEndPoint).Port;
            }
            KebaWrapper keba = new KebaWrapper("127.0.0.1", localPort, "charger.invalid", 7090, 0, 0, 0, 1, 10);
            try
            {
                string error = "";
                bool ok = keba.Init(ref error);

                Assert.IsFalse(ok, "no send socket to the charger was set up");
                Assert.That(error, Is.Not.Empty);
            }
            finally
            {
                keba.Close();
            }
        }
    }
}
