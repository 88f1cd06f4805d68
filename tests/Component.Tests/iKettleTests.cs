using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.iKettle;

namespace Component.Tests
{
    /// <summary>
    /// The iKettle component as the runtime drives it, polling a kettle peer on loopback TCP that
    /// answers each connection with its status frame; temperature and water level are sent.
    /// </summary>
    [TestFixture]
    public class iKettleTests
    {
        [Test]
        public void StatusOfTheKettleIsSent()
        {
            TcpListener kettle = new TcpListener(IPAddress.Loopback, 0);
            kettle.Start();
            int port = ((IPEndPoint)kettle.LocalEndpoint).Port;
            Thread peer = new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        using (TcpClient client = kettle.AcceptTcpClient())
                        {
                            // status frame: heating, 90 degrees, water sensor 3072, end mark
                            byte[] frame = { 0x14, 0x01, 90, 0x0C, 0x00, 0x7E };
                            client.GetStream().Write(frame, 0, frame.Length);
                        }
                    }
                }
                catch (SocketException)
                {
                    // stopped at the end of the test
                }
                catch (ObjectDisposedException)
                {
                }
            });
            peer.IsBackground = true;
            peer.Start();

            RecordingFacade facade = new RecordingFacade();
            Semaphore levelSent = new Semaphore(0, 100);
            facade.ValueSent += (name, value) => { if (name == "WaterPercent") levelSent.Release(); };
            iKettleComponent component = ComponentRun.Start(new iKettleComponent(), facade, configure: c =>
            {
                c.SetValue("Ip", "127.0.0.1");
                c.SetValue("Port", port);
                c.SetValue("WaterSensorMin", 2048);
                c.SetValue("WaterSensorMax", 4096);
                c.SetValue("DriverOnOff", true);
            });
            try
            {
                component.SendValuesAfterAllComponentsAreTurnedOn();

                Assert.That(levelSent.WaitOne(20000), Is.True, "status sent: " + string.Join(" | ", facade.SentOn("Debug")));
                Assert.That(Convert.ToDouble(facade.SentOn("Temperature")[0]), Is.EqualTo(90));
                Assert.That(facade.SentOn("WaterSensor")[0], Is.EqualTo(3072));
                Assert.That(facade.SentOn("WaterPercent")[0], Is.EqualTo(50.0f));
            }
            finally
            {
                ComponentRun.Stop(component);
                kettle.Stop();
            }
        }
    }
}
