using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.Keba;

namespace Component.Tests
{
    /// <summary>
    /// The Keba charging station component as the runtime drives it, against a charger peer on
    /// loopback UDP that answers the identification and the status report; the report's values are
    /// sent on the component's shared properties.
    /// </summary>
    [TestFixture]
    public class KebaTests
    {
        private static int FreeUdpPort()
        {
            using (UdpClient probe = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                return ((IPEndPoint)probe.Client.LocalEndPoint).Port;
            }
        }

        [Test]
        public void StatusReportOfTheChargerIsSent()
        {
            int componentPort = FreeUdpPort();
            UdpClient charger = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            int chargerPort = ((IPEndPoint)charger.Client.LocalEndPoint).Port;
            IPEndPoint replyTo = new IPEndPoint(IPAddress.Loopback, componentPort);
            Thread peer = new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                        string command = Encoding.ASCII.GetString(charger.Receive(ref from));
                        string answer = null;
                        if (command == "i")
                        {
                            answer = "\"Firmware\":\"P30 v 3.10.16 (test)\"";
                        }
                        else if (command == "report 2")
                        {
                            answer = "{\"ID\": \"2\",\"State\": 3,\"Error1\": 0,\"Error2\": 0,\"Plug\": 7,\"AuthON\": 0,\"Authreq\": 0,\"Enable sys\": 1,\"Enable user\": 1,\"Max curr\": 16000,\"Max curr %\": 266}";
                        }
                        else if (command.StartsWith("report"))
                        {
                            answer = "TCH-OK :done";
                        }
                        if (answer != null)
                        {
                            byte[] bytes = Encoding.ASCII.GetBytes(answer);
                            charger.Send(bytes, bytes.Length, replyTo);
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
            Semaphore reportSent = new Semaphore(0, 100);
            // The report handler sends the maximum current before the system enable state.
            facade.ValueSent += (name, value) => { if (name == "Report2EnableSys") reportSent.Release(); };
            KebaComponent keba = ComponentRun.Start(new KebaComponent(), facade, configure: c =>
            {
                ComponentRun.Set(c, "LocalIpAddress", "127.0.0.1");
                ComponentRun.Set(c, "RemoteIpAddress", "127.0.0.1");
                ComponentRun.Set(c, "LocalPort", componentPort);
                ComponentRun.Set(c, "RemotePort", chargerPort);
            });
            try
            {
                keba.SendValuesAfterAllComponentsAreTurnedOn();
                ComponentRun.Receive(keba, "SpDriverOnOff", true);

                Assert.That(reportSent.WaitOne(20000), Is.True, "report 2 sent");
                Assert.That(facade.SentOn("Report2MaxCurrent")[0], Is.EqualTo(16.0f));
                Assert.That(facade.SentOn("Report2EnableSys")[0], Is.EqualTo(true));
            }
            finally
            {
                ComponentRun.Stop(keba);
                charger.Close();
            }
        }
    }
}
