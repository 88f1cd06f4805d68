using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using NUnit.Framework;
using Sydefen;
using Sydefen.ComponentProvider.Components.DmxConnection;
using Sydefen.Definitions.Dmx;

namespace Component.Tests
{
    /// <summary>
    /// The DMX connection as the runtime drives it, over Art-Net: a level received on an output
    /// channel goes out in an ArtDmx packet of its universe to a UDP peer on this machine.
    /// </summary>
    [TestFixture]
    public class DmxConnectionTests
    {
        [Test]
        public void SendsAReceivedLevelAsArtDmx()
        {
            using (UdpClient node = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                node.Client.ReceiveTimeout = 15000;
                RecordingFacade facade = new RecordingFacade();
                DmxConnectionComponent dmx = ComponentRun.Start(new DmxConnectionComponent(), facade, configure: c =>
                {
                    DmxChannelList channels = new DmxChannelList();
                    channels.Add("5", new DmxChannel { Name = "Dimmer", Number = 5, Direction = DmxConnectionDef.DmxDirection.Output });
                    ComponentRun.Set(c, "Channels", channels);
                    ComponentRun.Set(c, "IPAddr", "127.0.0.1");
                    ComponentRun.Set(c, "UDPPort", ((IPEndPoint)node.Client.LocalEndPoint).Port);
                    ComponentRun.Set(c, "Universe", (ushort)0x0102);
                    ComponentRun.Set(c, "CyclicSending", false);
                });
                try
                {
                    dmx.SendValuesAfterAllComponentsAreTurnedOn();
                    ComponentRun.Receive(dmx, "Dimmer", 200);

                    IPEndPoint from = null;
                    byte[] packet = node.Receive(ref from);
                    Assert.That(Encoding.ASCII.GetString(packet, 0, 8), Is.EqualTo("Art-Net\0"));
                    Assert.That(packet[8] | (packet[9] << 8), Is.EqualTo(0x5000), "ArtDmx op code");
                    Assert.That(packet[14] | (packet[15] << 8), Is.EqualTo(0x0102), "universe");
                    Assert.That((packet[16] << 8) | packet[17], Is.EqualTo(512), "length");
                    Assert.That(packet[18 + 4], Is.EqualTo(200), "channel 5");
                    Assert.That(packet[18 + 3], Is.EqualTo(0), "channel 4");
                }
                finally
                {
                    ComponentRun.Stop(dmx);
                }
            }
        }
    }
}
