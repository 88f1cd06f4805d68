using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Cyteza.Falcon.Configuration;
using Cyteza.Falcon.KnxnetIp;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.CYTEZAFalcon;
using Sydefen.Definitions.CYTEZAFalcon;

namespace Component.Tests
{
    /// <summary>
    /// The Falcon bus component as the runtime drives it, over KNXnet/IP tunnelling to a gateway
    /// peer on loopback: it connects when the runtime starts its connection, and a group write the
    /// gateway passes on from the bus appears on its monitor output.
    /// </summary>
    [TestFixture]
    public class CYTEZAFalconTests
    {
        [Test]
        public void GroupWriteFromTheBusIsShownOnTheMonitor()
        {
            UdpClient gateway = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            int gatewayPort = ((IPEndPoint)gateway.Client.LocalEndPoint).Port;
            Thread peer = new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                        byte[] frame = gateway.Receive(ref from);
                        if (frame.Length >= 4 && frame[2] == 0x02 && frame[3] == 0x05)
                        {
                            // CONNECT_RESPONSE: channel 7, no error, data endpoint, tunnel with address 1.1.250.
                            byte[] response = { 0x06, 0x10, 0x02, 0x06, 0x00, 0x14, 0x07, 0x00,
                                0x08, 0x01, 127, 0, 0, 1, (byte)(gatewayPort >> 8), (byte)gatewayPort,
                                0x04, 0x04, 0x11, 0xFA };
                            gateway.Send(response, response.Length, from);
                            // TUNNELING_REQUEST, sequence 0: L_Data.ind from 1.1.5 to 1/2/3, A_GroupValue_Write 1.
                            byte[] indication = { 0x06, 0x10, 0x04, 0x20, 0x00, 0x15, 0x04, 0x07, 0x00, 0x00,
                                0x29, 0x00, 0xBC, 0xE0, 0x11, 0x05, 0x0A, 0x03, 0x01, 0x00, 0x81 };
                            gateway.Send(indication, indication.Length, from);
                        }
                    }
                }
                catch (SocketException)
                {
                    // closed at the end of the test
                }
                catch (ObjectDisposedException)
                {
                }
            });
            peer.IsBackground = true;
            peer.Start();

            RecordingFacade facade = new RecordingFacade();
            Semaphore monitored = new Semaphore(0, 100);
            Semaphore connected = new Semaphore(0, 100);
            facade.ValueSent += (name, value) =>
            {
                if (name == "SpMonitor") monitored.Release();
                if (name == "SpConnectionState" && Equals(value, true)) connected.Release();
            };
            CYTEZAFalconComponent falcon = ComponentRun.Start(new CYTEZAFalconComponent(), facade, configure: c =>
            {
                CYTEZAInterfaceConfiguration config = new CYTEZAInterfaceConfiguration();
                config.SelectedConfigType = CYTEZAFalconConfigType.IpTunneling;
                config.ConnectorString = new IpTunnelingConnectorParameters("127.0.0.1", gatewayPort, IpProtocol.Udp, true).ToConnectionString();
                c.SetValue("CYTEZAInterfaceConfiguration", config);
            });
            try
            {
                falcon.SendValuesAfterAllComponentsAreTurnedOn();
                falcon.StartConnection();

                Assert.That(monitored.WaitOne(60000), Is.True, "no telegram on the monitor");
                string line = (string)facade.SentOn("SpMonitor")[0];
                Assert.That(line, Does.Contain("1.1.5").And.Contain("1/2/3").And.Contain("write"));
                Assert.That(connected.WaitOne(60000), Is.True, "the connection state never went to true");
            }
            finally
            {
                ComponentRun.Stop(falcon);
                gateway.Close();
            }
        }
    }
}
