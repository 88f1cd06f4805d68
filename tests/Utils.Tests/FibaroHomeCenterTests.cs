using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using NUnit.Framework;
using Sydefen.Definitions.ZWave;
using Sydefen.Utils.ZWave.FibaroHomeCenter;

namespace Utils.Tests
{
    /// <summary>
    /// The Z-Wave library against a Fibaro Home Center played by an HTTP peer on loopback: the
    /// device list is read with basic authentication, each device with its actions and properties.
    /// </summary>
    [TestFixture]
    public class FibaroHomeCenterTests
    {
        private static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private static void ServeHomeCenter(HttpListener homeCenter)
        {
            string expected = "Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes("admin:geheim"));
            while (homeCenter.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = homeCenter.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                string answer = string.Empty;
                if (context.Request.Headers["Authorization"] != expected)
                {
                    context.Response.StatusCode = 401;
                }
                else if (context.Request.Url.AbsolutePath == "/api/settings/info")
                {
                    answer = "{\"serialNumber\":\"HC2-000001\",\"softVersion\":\"4.600\"}";
                }
                else if (context.Request.Url.AbsolutePath == "/api/devices")
                {
                    answer = "[{\"id\":12,\"name\":\"Kitchen light\",\"roomID\":3,\"type\":\"com.fibaro.binarySwitch\",\"baseType\":\"com.fibaro.actor\",\"enabled\":true,\"visible\":true,"
                        + "\"properties\":{\"value\":\"true\",\"power\":\"12.5\"},\"actions\":{\"turnOn\":0,\"turnOff\":0}},"
                        + "{\"id\":14,\"name\":\"Hall sensor\",\"roomID\":4,\"type\":\"com.fibaro.motionSensor\",\"baseType\":\"com.fibaro.securitySensor\",\"enabled\":true,\"visible\":true,"
                        + "\"properties\":{\"value\":\"false\"},\"actions\":{}}]";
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
        public void TheDeviceListComesWithEachDevicesPropertiesAndActions()
        {
            int port = FreePort();
            HttpListener homeCenter = new HttpListener();
            homeCenter.Prefixes.Add("http://127.0.0.1:" + port + "/");
            homeCenter.Start();
            new Thread(() => ServeHomeCenter(homeCenter)) { IsBackground = true }.Start();
            try
            {
                ConnectionConfig connection = new ConnectionConfig { FibaroServer = "127.0.0.1:" + port, FibaroUser = "admin", FibaroPassword = "geheim", FibaroTimeout = 10000 };

                bool ok = ZWaveFunctions.GetDevices(connection, out FibaroJsonDeviceList devices, out string url, out string response, out string error, out HttpStatusCode status);

                Assert.That(ok, Is.True, error);
                Assert.That(devices.devices.Count, Is.EqualTo(2));
                Assert.That(devices.devices[0].name, Is.EqualTo("Kitchen light"));
                Assert.That(devices.devices[0].parsedPropertyList, Is.EquivalentTo(new[] { "value", "power" }));
                Assert.That(devices.devices[0].parsedActionList.Keys, Is.EquivalentTo(new[] { "turnOn", "turnOff" }));
                Assert.That(devices.devices[1].roomID, Is.EqualTo(4));

                connection.FibaroPassword = "falsch";
                Assert.That(ZWaveFunctions.GetDevices(connection, out devices, out url, out response, out error, out status), Is.False);
            }
            finally
            {
                homeCenter.Stop();
            }
        }

        [Test]
        public void TheStatesAreStillPolledAfterASecondInit()
        {
            int port = FreePort();
            HttpListener homeCenter = new HttpListener();
            homeCenter.Prefixes.Add("http://127.0.0.1:" + port + "/");
            homeCenter.Start();
            new Thread(() => ServeHomeCenter(homeCenter)) { IsBackground = true }.Start();
            ConnectionConfig connection = new ConnectionConfig { FibaroServer = "127.0.0.1:" + port, FibaroUser = "admin", FibaroPassword = "geheim", FibaroTimeout = 10000 };
            FibaroWrapper fibaro = new FibaroWrapper(connection);
            int updates = 0;
            fibaro.OnDevicesUpdate += args => Interlocked.Increment(ref updates);
            try
            {
                Assert.That(fibaro.Init(200, -1, out string response, out string error, out HttpStatusCode status), Is.True, error);
                Assert.That(fibaro.Init(200, -1, out response, out error, out status), Is.True, error);
                int afterInit = Volatile.Read(ref updates);

                Thread.Sleep(2000);

                Assert.That(Volatile.Read(ref updates) - afterInit, Is.GreaterThan(2), "state updates in 2 s at a 200 ms interval");
            }
            finally
            {
                fibaro.Close();
                homeCenter.Stop();
            }
        }
    }
}
