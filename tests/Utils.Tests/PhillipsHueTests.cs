using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using ComponentUtils.Tests;
using NUnit.Framework;
using Sydefen.Utils.PhillipsHue;

namespace Utils.Tests
{
    /// <summary>
    /// The Hue wrapper against a bridge on this machine (its REST API under /api/&lt;user&gt;): the
    /// lights are read with their state in the API's units, and a changed lamp is written as the
    /// changed values only; an error answer of the bridge fails the write.
    /// </summary>
    [TestFixture]
    public class PhillipsHueTests
    {
        private static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private const string Lights = "{\"3\":{\"state\":{\"on\":true,\"bri\":128,\"hue\":16384,\"sat\":64,\"ct\":370,\"xy\":[0.4,0.5]," +
            "\"alert\":\"none\",\"effect\":\"none\",\"colormode\":\"xy\",\"reachable\":true}," +
            "\"type\":\"Extended color light\",\"name\":\"Desk\",\"modelid\":\"LCT015\",\"manufacturername\":\"Signify\"," +
            "\"uniqueid\":\"00:17:88:01:02:03:04:05-0b\",\"swversion\":\"1.50.2\"}}";

        [Test]
        public void LightsAreReadAndAChangedLampIsWrittenAsItsChangedValues()
        {
            int port = FreePort();
            List<string> written = new List<string>();
            bool refuse = false;
            Func<string, string, string, Tuple<int, string>> bridge = (method, path, body) =>
            {
                if (method == "GET" && path == "/api/sydefenuser/lights")
                {
                    return Tuple.Create(200, Lights);
                }
                if (method == "PUT" && path == "/api/sydefenuser/lights/3/state")
                {
                    written.Add(body);
                    return Tuple.Create(200, refuse
                        ? "[{\"error\":{\"type\":201,\"address\":\"/lights/3/state/bri\",\"description\":\"parameter, bri, is not modifiable. Device is set to off.\"}}]"
                        : "[{\"success\":{\"/lights/3/state/bri\":128}}]");
                }
                return Tuple.Create(200, "[{\"error\":{\"type\":1,\"address\":\"/\",\"description\":\"unauthorized user\"}}]");
            };
            using (new HttpPeer("http://127.0.0.1:" + port + "/", bridge))
            {
                PhillipsHueWrapper hue = new PhillipsHueWrapper("127.0.0.1:" + port, 5000, "sydefenuser");

                Assert.That(hue.GetAllLights(out List<Lamp> lamps, out string response), Is.True, response);
                Lamp desk = lamps.Single();
                Assert.That(desk.GetLampNumber(), Is.EqualTo(3));
                Assert.That(desk.Name, Is.EqualTo("Desk"));
                Assert.That(desk.State, Is.True);
                Assert.That(desk.Brightness, Is.EqualTo(0.5));
                Assert.That(desk.Hue, Is.EqualTo(90.0));
                Assert.That(desk.CIEx, Is.EqualTo(0.4));
                Assert.That(desk.ModelId, Is.EqualTo("LCT015"));
                Assert.That(desk.Reachable, Is.True);

                desk.SetBrightness(0.25);
                Assert.That(hue.SetLight(desk, out response), Is.True, response);
                // A lamp read from the bridge still carries its on state as changed.
                Assert.That(written[0], Is.EqualTo("{\"on\": true, \"bri\": 64}"));

                refuse = true;
                desk.SetOn(false);
                Assert.That(hue.SetLight(desk, out response), Is.False);
                Assert.That(written[1], Is.EqualTo("{\"on\": false}"));
            }
        }
    }
}
