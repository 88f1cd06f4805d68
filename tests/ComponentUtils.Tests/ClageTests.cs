using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using NUnit.Framework;
using Sydefen.ComponentUtils.Clage;
using Sydefen.Definitions.Clage;

namespace ComponentUtils.Tests
{
    /// <summary>
    /// The Clage wrapper against a CLAGE home server peer on loopback HTTP: its start reads the
    /// server's name, the device list and the known heater's state, and a set point is sent as
    /// the server takes it.
    /// </summary>
    [TestFixture]
    public class ClageTests
    {
        internal static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        [Test]
        public void StartReadsTheHeaterAndASetPointIsSent()
        {
            int port = FreePort();
            Func<string, string, string, Tuple<int, string>> homeServer = (method, path, body) =>
            {
                if (path == "/") return Tuple.Create(200, "{\"success\":true,\"server\":{\"id\":\"hs1\",\"name\":\"Bathroom server\"}}");
                if (path == "/devices") return Tuple.Create(200, "{\"success\":true,\"rev\":7,\"devices\":[{\"id\":\"heater1\",\"connected\":true,\"info\":{\"flags\":0}}]}");
                if (path == "/devices/status/heater1") return Tuple.Create(200, "{\"success\":true,\"devices\":[{\"id\":\"heater1\",\"status\":{\"setpoint\":420,\"tIn\":118}}]}");
                if (path == "/devices/setpoint/heater1") return Tuple.Create(200, "{\"success\":true}");
                if (path == "/devices/setup/heater1") return Tuple.Create(200, "{\"success\":false,\"error\":3}");
                return Tuple.Create(200, "{\"success\":false,\"error\":1}");
            };
            using (HttpPeer peer = new HttpPeer("http://127.0.0.1:" + port + "/", homeServer))
            {
                ConnectionConfig connection = new ConnectionConfig { Ip = "127.0.0.1:" + port, UseHttps = false, Password = "smart", Timeout = 20000 };
                ClageWrapper clage = new ClageWrapper(connection, false, new List<string> { "heater1" });
                List<object> states = new List<object>();
                bool setupReported = false;
                clage.OnState = args => states.Add(args.state);
                clage.OnSetup = args => setupReported = true;
                try
                {
                    string response;
                    string name;
                    Assert.That(clage.Init(0, 0, out response, out name), Is.True, response);
                    Assert.That(name, Is.EqualTo("Bathroom server"));

                    Sydefen.ComponentUtils.Clage.DeviceStateResponse.DeviceStateResponse state =
                        (Sydefen.ComponentUtils.Clage.DeviceStateResponse.DeviceStateResponse)states.Find(s => s is Sydefen.ComponentUtils.Clage.DeviceStateResponse.DeviceStateResponse);
                    Assert.That(state.Devices[0].Status["setpoint"], Is.EqualTo(420));
                    Assert.That(states.Exists(s => s is Sydefen.ComponentUtils.Clage.DevicesResponse.DevicesResponse), Is.True, "device list reported");
                    Assert.That(setupReported, Is.False, "a setup the server refuses is not reported");

                    HttpStatusCode status;
                    Assert.That(clage.SetSetpoint("heater1", 450, 1, out response, out status), Is.True, response);
                    Assert.That(peer.Received, Does.Contain("PUT /devices/setpoint/heater1 data=450&cid=1"));
                }
                finally
                {
                    clage.Close();
                }
            }
        }
    }
}
