using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.Serial;
using Sydefen.Definitions.Serial;

namespace Component.Tests
{
    /// <summary>
    /// The serial component as the runtime drives it, on the serial connector of a Global Cache
    /// gateway played by an HTTP peer on loopback: it finds its connector, then a triggered hex
    /// command reaches the gateway's serial port as those bytes with CR and LF.
    /// </summary>
    [TestFixture]
    public class SerialTests
    {
        private static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private static void ServeGateway(HttpListener gateway, List<string> serialSent, Semaphore sent, Func<bool> serialConnectorPresent)
        {
            while (gateway.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = gateway.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                string body;
                using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }
                string answer = string.Empty;
                string path = context.Request.Url.AbsolutePath;
                if (path == "/api/v1/connectors")
                {
                    answer = serialConnectorPresent()
                        ? "[{\"address\":\"1:1\",\"type\":\"IR\"},{\"address\":\"1:2\",\"type\":\"Serial\"}]"
                        : "[{\"address\":\"1:1\",\"type\":\"IR\"}]";
                }
                else if (path == "/api/v1/1:2/sendserial" && context.Request.HttpMethod == "POST")
                {
                    lock (serialSent)
                    {
                        serialSent.Add(body);
                    }
                    sent.Release();
                }
                else
                {
                    context.Response.StatusCode = 404;
                }
                byte[] bytes = Encoding.UTF8.GetBytes(answer);
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        [Test]
        public void ATriggeredHexCommandReachesTheGatewaysSerialConnector()
        {
            int port = FreePort();
            HttpListener gateway = new HttpListener();
            gateway.Prefixes.Add("http://127.0.0.1:" + port + "/");
            gateway.Start();
            List<string> serialSent = new List<string>();
            Semaphore sent = new Semaphore(0, 100);
            new Thread(() => ServeGateway(gateway, serialSent, sent, () => true)) { IsBackground = true }.Start();

            RecordingFacade facade = new RecordingFacade();
            Semaphore driverUp = new Semaphore(0, 100);
            facade.ValueSent += (name, value) =>
            {
                if (name == "DriverState" && value is bool state && state) driverUp.Release();
            };
            SerialCommandList commands = new SerialCommandList();
            commands.Add("1", new SerialCommand { ID = 1, Name = "Power", Command = "50 57 52 20 4F 4E", CommandType = SerialCommandType.hex });
            SerialComponent component = ComponentRun.Start(new SerialComponent(), facade, configure: c =>
            {
                c.SetValue("Commands", commands);
                c.SetValue("Driver", new DriverAndDeviceConfig { Driver = Driver.GlobalCache, GlobalCacheIp = "127.0.0.1:" + port, GlobalCacheConnectorAddress = "1:2" });
                c.SetValue("DriverOnOff", true);
            });
            try
            {
                component.SendValuesAfterAllComponentsAreTurnedOn();
                Assert.That(driverUp.WaitOne(60000), Is.True, "connector found");

                ComponentRun.Receive(component, HelperFunctions.GetCommandSpNameFromChannelName("Power", true, ""), true);

                Assert.That(sent.WaitOne(60000), Is.True, "command sent");
                lock (serialSent)
                {
                    Assert.That(serialSent[0], Is.EqualTo("PWR ON\r\n"));
                }
            }
            finally
            {
                ComponentRun.Stop(component);
                gateway.Stop();
            }
        }

        [Test]
        public void DriverStateFollowsTheConnectorThroughAnOutageAndItsReturn()
        {
            int port = FreePort();
            HttpListener gateway = new HttpListener();
            gateway.Prefixes.Add("http://127.0.0.1:" + port + "/");
            gateway.Start();
            bool present = true;
            new Thread(() => ServeGateway(gateway, new List<string>(), new Semaphore(0, 100), () => Volatile.Read(ref present))) { IsBackground = true }.Start();

            RecordingFacade facade = new RecordingFacade();
            Semaphore up = new Semaphore(0, 100);
            Semaphore down = new Semaphore(0, 100);
            facade.ValueSent += (name, value) =>
            {
                if (name == "DriverState" && value is bool state) (state ? up : down).Release();
            };
            SerialComponent component = ComponentRun.Start(new SerialComponent(), facade, configure: c =>
            {
                c.SetValue("Driver", new DriverAndDeviceConfig { Driver = Driver.GlobalCache, GlobalCacheIp = "127.0.0.1:" + port, GlobalCacheConnectorAddress = "1:2" });
                c.SetValue("DriverOnOff", true);
            });
            try
            {
                component.SendValuesAfterAllComponentsAreTurnedOn();
                Assert.That(up.WaitOne(60000), Is.True, "connector found");

                // The connector is gone for two connection checks: each of them reports it lost.
                Volatile.Write(ref present, false);
                Assert.That(down.WaitOne(30000), Is.True, "loss reported");
                Assert.That(down.WaitOne(30000), Is.True, "loss reported again by the next check");

                Volatile.Write(ref present, true);
                Assert.That(up.WaitOne(30000), Is.True, "return reported");
                Assert.That(facade.SentOn("DriverState").FindLast(v => v != null), Is.EqualTo(true));
            }
            finally
            {
                ComponentRun.Stop(component);
                gateway.Stop();
            }
        }
    }
}
