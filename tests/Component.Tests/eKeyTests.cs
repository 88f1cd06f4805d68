using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.eKey;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.eKey;

namespace Component.Tests
{
    /// <summary>
    /// The eKey fingerprint component as the runtime drives it, receiving the controller's UDP
    /// telegrams (GET+ protocol): a user's finger on a scanner found by its serial number sets that
    /// user's finger output; a telegram of another scanner sets nothing.
    /// </summary>
    [TestFixture]
    public class eKeyTests
    {
        private static int FreeUdpPort()
        {
            using (UdpClient probe = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                return ((IPEndPoint)probe.Client.LocalEndPoint).Port;
            }
        }

        [Test]
        public void FingerOfAUserOnTheScannerIsReported()
        {
            int port = FreeUdpPort();
            RecordingFacade facade = new RecordingFacade();
            Semaphore initDone = new Semaphore(0, 10);
            Semaphore finger = new Semaphore(0, 10);
            Semaphore noChannel = new Semaphore(0, 10);
            facade.ValueSent += (name, value) =>
            {
                if (name == "Debug" && value.ToString().Contains("Init done.")) initDone.Release();
                if (name == "Debug" && value.ToString().Contains("No channel with the given serial number found.")) noChannel.Release();
                if (name == "Front door#User#5#SpSuffixFinger2") finger.Release();
            };
            eKeyComponent ekey = ComponentRun.Start(new eKeyComponent(), facade, configure: c =>
            {
                eKeyScannerList scanners = new eKeyScannerList();
                scanners.AddCandidate(new eKeyScanner { ID = 1, Name = "Front door", SerialNumber = "80131004140111" });
                c.SetValue("Scanner", scanners);
                c.SetValue("UdpPort", port);
                c.SetValue("DriverOnOff", true);
            });
            try
            {
                ekey.SendValuesAfterAllComponentsAreTurnedOn();
                Assert.That(initDone.WaitOne(60000), Is.True, "the component did not listen");

                using (UdpClient controller = new UdpClient())
                {
                    byte[] other = Encoding.UTF8.GetBytes("1;5;0;1;2;-;99999999999999;1;1;-");
                    controller.Send(other, other.Length, new IPEndPoint(IPAddress.Loopback, port));
                    Assert.That(noChannel.WaitOne(60000), Is.True, "a telegram of an unknown scanner was not refused");

                    byte[] telegram = Encoding.UTF8.GetBytes("1;5;0;1;2;-;80131004140111;1;1;-");
                    controller.Send(telegram, telegram.Length, new IPEndPoint(IPAddress.Loopback, port));
                }

                Assert.That(finger.WaitOne(60000), Is.True, "the user's finger was not reported");
                lock (facade.Sent)
                {
                    Assert.That(facade.Sent.FindAll(kv => kv.Key == "Front door#User#5#SpSuffixFinger2").Count, Is.EqualTo(1));
                    Assert.That(((DataPointBooleanValue)facade.Sent.Find(kv => kv.Key == "Front door#User#5#SpSuffixFinger2").Value).GetBoolean(), Is.True);
                }
            }
            finally
            {
                ComponentRun.Stop(ekey);
            }
        }
    }
}
