using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.Lutron;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Lutron;

namespace Component.Tests
{
    /// <summary>
    /// The Lutron component as the runtime drives it, against a processor on this machine (a TCP
    /// peer speaking the integration protocol's lines): the LED's state is asked for at the start
    /// and its answer reaches the LED's data point; monitoring is switched on; a flash written to
    /// the data point goes out as the LED state command.
    /// </summary>
    [TestFixture]
    public class LutronTests
    {
        [Test]
        public void LedStateIsReadAndWrittenOverTheIntegrationProtocol()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            List<string> lines = new List<string>();
            Semaphore lineReceived = new Semaphore(0, 1000);
            Thread peer = new Thread(() =>
            {
                try
                {
                    using (TcpClient client = listener.AcceptTcpClient())
                    using (StreamReader reader = new StreamReader(client.GetStream(), Encoding.ASCII))
                    {
                        StreamWriter writer = new StreamWriter(client.GetStream(), Encoding.ASCII) { AutoFlush = true };
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            lock (lines) lines.Add(line);
                            lineReceived.Release();
                            if (line == "?DEVICE,5,2,9")
                            {
                                writer.Write("~DEVICE,5,2,9,1\r\n");
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // listener stopped
                }
            }) { IsBackground = true };
            peer.Start();

            RecordingFacade facade = new RecordingFacade();
            Semaphore ledState = new Semaphore(0, 100);
            facade.ValueSent += (name, value) => { if (name == "LedSpSuffixLedOnOff") ledState.Release(); };
            LutronDeviceComponentList devices = new LutronDeviceComponentList();
            devices.Add("0", new LutronDeviceComponent { ID = 0, Name = "Led", DeviceId = 5, ComponentNumber = 2, ComponentType = ComponentTypes.LED });
            LutronComponent lutron = ComponentRun.Start(new LutronComponent(), facade, configure: c =>
            {
                ComponentRun.Set(c, "Connection", new ConnectionConfig { TcpServer = "127.0.0.1", TcpPort = port, TcpTimeout = 2000 });
                ComponentRun.Set(c, "Devices", devices);
                ComponentRun.Set(c, "PropertyDriverOnOff", true);
            });
            try
            {
                lutron.SendValuesAfterAllComponentsAreTurnedOn();
                Assert.That(ledState.WaitOne(15000), Is.True, "LED state read: " + string.Join(" | ", facade.SentOn("SpDebug")));
                Assert.That(((DataPointBooleanValue)facade.SentOn("LedSpSuffixLedOnOff")[0]).GetBoolean(), Is.True);
                Assert.That(WaitFor(lines, lineReceived, "#MONITORING,3,1"), Is.True, "button monitoring on");

                ComponentRun.Receive(lutron, "LedSpSuffixLedFlash", new DataPointBooleanValue(true));

                Assert.That(WaitFor(lines, lineReceived, "#DEVICE,5,2,9,2"), Is.True, "flash sent: " + string.Join(",", lines));
            }
            finally
            {
                ComponentRun.Stop(lutron);
                listener.Stop();
            }
        }

        private static bool WaitFor(List<string> lines, Semaphore received, string line)
        {
            DateTime end = DateTime.Now.AddSeconds(60);
            while (true)
            {
                lock (lines)
                {
                    if (lines.Contains(line))
                    {
                        return true;
                    }
                }
                int left = (int)(end - DateTime.Now).TotalMilliseconds;
                if (left <= 0 || !received.WaitOne(left))
                {
                    return false;
                }
            }
        }
    }
}
