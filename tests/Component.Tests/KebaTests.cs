using System;
using System.IO;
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

        // A charger on a free loopback port: it answers each command the component sends with what
        // answer gives for it (nothing for null) until the client is closed.
        private static UdpClient StartCharger(int componentPort, Func<string, string> answer)
        {
            UdpClient charger = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            IPEndPoint replyTo = new IPEndPoint(IPAddress.Loopback, componentPort);
            Thread peer = new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                        string reply = answer(Encoding.ASCII.GetString(charger.Receive(ref from)));
                        if (reply != null)
                        {
                            byte[] bytes = Encoding.ASCII.GetBytes(reply);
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
            return charger;
        }

        [Test]
        public void StatusReportOfTheChargerIsSent()
        {
            int componentPort = FreeUdpPort();
            UdpClient charger = StartCharger(componentPort, command =>
            {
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
                return answer;
            });
            int chargerPort = ((IPEndPoint)charger.Client.LocalEndPoint).Port;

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

        [Test]
        public void AWrittenHistorySessionClearsTheExportError()
        {
            int componentPort = FreeUdpPort();
            string historyFile = Path.Combine(Path.GetTempPath(), "KebaHistory" + Guid.NewGuid().ToString("N") + ".csv");
            UdpClient charger = StartCharger(componentPort, command =>
            {
                string answer = "TCH-OK :done";
                if (command == "i")
                {
                    answer = "\"Firmware\":\"P30 v 3.10.16 (test)\"";
                }
                else if (command == "report 2")
                {
                    answer = "{\"ID\": \"2\",\"State\": 2,\"Error1\": 0,\"Error2\": 0,\"Plug\": 7,\"AuthON\": 0,\"Authreq\": 0,\"Enable sys\": 1,\"Enable user\": 1,\"Max curr\": 16000,\"Max curr %\": 266}";
                }
                else if (command == "report 101")
                {
                    // the last finished session
                    answer = "{\"ID\": \"101\",\"Session ID\": 7,\"Curr HW\": 16000,\"E start\": 100000,\"E pres\": 50000,\"started[s]\": 1000,\"ended[s]\": 4600,\"started\": \"2024-06-15 10:00:00.000\",\"ended\": \"2024-06-15 11:00:00.000\",\"reason\": 1,\"timeQ\": 3,\"RFID tag\": \"e3f76b8d00000000\",\"RFID class\": \"01010400000000000000\",\"Serial\": \"12345678\",\"Sec\": 5000}";
                }
                else if (command == "report 100")
                {
                    // the session running now, which is not written yet
                    answer = "{\"ID\": \"100\",\"Session ID\": 8,\"Curr HW\": 16000,\"E start\": 150000,\"E pres\": 0,\"started[s]\": 5000,\"ended[s]\": 0,\"started\": \"2024-06-15 12:00:00.000\",\"ended\": \"1970-01-01 00:00:00.000\",\"reason\": 0,\"timeQ\": 3,\"RFID tag\": \"e3f76b8d00000000\",\"RFID class\": \"01010400000000000000\",\"Serial\": \"12345678\",\"Sec\": 6000}";
                }
                return answer;
            });
            int chargerPort = ((IPEndPoint)charger.Client.LocalEndPoint).Port;

            RecordingFacade facade = new RecordingFacade();
            Semaphore reportSent = new Semaphore(0, 100);
            Semaphore lastSessionRead = new Semaphore(0, 100);
            facade.ValueSent += (name, value) =>
            {
                if (name == "Report2EnableSys") reportSent.Release();
                // The reports are handled one after the other: the last one's first point comes
                // after the export of the one before.
                if (name == "History#History 0#ReportHistorySessionId") lastSessionRead.Release();
            };
            KebaComponent keba = ComponentRun.Start(new KebaComponent(), facade, configure: c =>
            {
                ComponentRun.Set(c, "LocalIpAddress", "127.0.0.1");
                ComponentRun.Set(c, "RemoteIpAddress", "127.0.0.1");
                ComponentRun.Set(c, "LocalPort", componentPort);
                ComponentRun.Set(c, "RemotePort", chargerPort);
                ComponentRun.Set(c, "HistoryExortFile", historyFile);
            });
            try
            {
                keba.SendValuesAfterAllComponentsAreTurnedOn();
                ComponentRun.Receive(keba, "SpDriverOnOff", true);
                Assert.That(reportSent.WaitOne(20000), Is.True, "report 2 sent");

                ComponentRun.Receive(keba, "SpUpdateReportHistory", true);

                Assert.That(lastSessionRead.WaitOne(30000), Is.True, "the history was read");
                Assert.That(File.ReadAllLines(historyFile)[1], Does.StartWith("7;"));
                Assert.That(facade.SentOn("HistoryExportError"), Is.EqualTo(new object[] { false }));
            }
            finally
            {
                ComponentRun.Stop(keba);
                charger.Close();
                File.Delete(historyFile);
            }
        }
    }
}
