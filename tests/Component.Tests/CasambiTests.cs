using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.Casambi;
using Sydefen.Definitions.Casambi;
using WebSocketSharp.Server;

namespace Component.Tests
{
    /// <summary>
    /// The Casambi component as the runtime drives it, against the Casambi REST API played on
    /// loopback: after the network session sign-in it reads the network's state and sends the
    /// network's and the unit's dim level (a fraction) as percent, and the unit's on, online and
    /// status on the unit's data points. Commands go over the web socket on the network's wire,
    /// and a unit's change reported there is sent on its data points.
    /// </summary>
    [TestFixture]
    public class CasambiTests
    {
        private const string State = "{\"id\":\"net1\",\"name\":\"Home\",\"dimLevel\":0.5,\"units\":{\"7\":{\"id\":7,\"address\":\"a7\",\"name\":\"Lamp\"," +
            "\"type\":\"Luminaire\",\"status\":\"ok\",\"activeSceneId\":0,\"dimLevel\":0.75,\"online\":true,\"on\":true," +
            "\"controls\":[[{\"type\":\"Dimmer\",\"value\":0.75}]]}}}";

        [Test]
        public void TheNetworksStateIsSentOnTheUnitsDataPoints()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Func<string, string, string, Tuple<int, string>> api = (method, path, body) =>
            {
                if (method == "POST" && path == "/networks/session")
                {
                    return Tuple.Create(200, "{\"net1\":{\"id\":\"net1\",\"sessionId\":\"session-1\",\"name\":\"Home\"}}");
                }
                if (method == "GET" && path == "/networks/net1/state")
                {
                    return Tuple.Create(200, State);
                }
                return Tuple.Create(404, "");
            };
            RecordingFacade facade = new RecordingFacade();
            Semaphore status = new Semaphore(0, 100);
            const string Unit = "Home (net1)#Lamp (7)";
            facade.ValueSent += (name, value) => { if (name == Unit + "#SpNameSuffixDimLevel") status.Release(); };
            using (new ComponentUtils.Tests.HttpPeer("http://127.0.0.1:" + port + "/", api))
            {
                CasambiComponent casambi = ComponentRun.Start(new CasambiComponent(), facade, configure: c =>
                {
                    c._Property_Connection = new ConnectionConfig { Server = "127.0.0.1:" + port, ApiKey = "key", User = "me@example.org", Password = "pw", Timeout = 5 };
                    CasambiChannelList channels = new CasambiChannelList();
                    channels.Add("1", new CasambiChannel { ID = 1, Name = "Home", CasambiId = "net1", CasambiNetworkId = "net1", ChannelType = ChannelType.Network, HierarchicalName = "Home (net1)" });
                    channels.Add("2", new CasambiChannel { ID = 2, ParentId = 1, Name = "Lamp", CasambiId = "7", CasambiNetworkId = "net1", CasambiUnitAddress = "a7",
                        CasambiType = "Luminaire", ChannelType = ChannelType.Unit, HierarchicalName = Unit });
                    c._Property_Channels = channels;
                    c._Property_DriverOnOff = true;
                });
                try
                {
                    casambi.SendValuesAfterAllComponentsAreTurnedOn();
                    Assert.That(status.WaitOne(60000), Is.True, "unit state sent");
                    Assert.That(() => new[] { Unit + "#SpNameSuffixDimLevel", Unit + "#SpNameSuffixIsOn", Unit + "#SpNameSuffixOnline", "Home (net1)#SpNameSuffixDimLevel" }
                        .All(name => facade.SentOn(name).Any()), Is.True.After(60000, 50), "unit and network values sent");
                    Assert.That(facade.SentOn(Unit + "#SpNameSuffixStatus"), Is.EqualTo(new object[] { "ok" }));
                    Assert.That(Convert.ToInt32(facade.SentOn(Unit + "#SpNameSuffixDimLevel").Single()), Is.EqualTo(75));
                    Assert.That(facade.SentOn(Unit + "#SpNameSuffixIsOn").Single(), Is.EqualTo(true));
                    Assert.That(facade.SentOn(Unit + "#SpNameSuffixOnline").Single(), Is.EqualTo(true));
                    Assert.That(Convert.ToInt32(facade.SentOn("Home (net1)#SpNameSuffixDimLevel").Single()), Is.EqualTo(50));
                }
                finally
                {
                    ComponentRun.Stop(casambi);
                }
            }
        }
    
        /// <summary>
        /// The bridge's web socket played by the test: keeps the messages it receives and
        /// answers a unit command with that unit's change.
        /// </summary>
        private class Bridge : WebSocketBehavior
        {
            public static readonly List<string> Received = new List<string>();
            public static readonly Semaphore Commands = new Semaphore(0, 100);

            public Bridge()
            {
                Protocol = "key";
            }

            protected override void OnMessage(WebSocketSharp.MessageEventArgs e)
            {
                lock (Received)
                {
                    Received.Add(e.Data);
                }
                if (e.Data.Contains("\"method\":\"controlUnit\""))
                {
                    Commands.Release();
                    Send("{\"method\":\"unitChanged\",\"wire\":1,\"id\":7,\"name\":\"Lamp\",\"on\":false,\"online\":true,\"status\":\"ok\"," +
                        "\"dimLevel\":0.0,\"activeSceneId\":0,\"controls\":[{\"type\":\"Dimmer\",\"value\":0.0}]}");
                }
            }
        }

        [Test]
        public void AnOnOffCommandGoesOverTheWebSocketAndTheUnitsChangeIsSent()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            HttpServer api = new HttpServer(IPAddress.Loopback, port);
            api.OnPost += (sender, e) =>
            {
                byte[] body = System.Text.Encoding.UTF8.GetBytes("{\"net1\":{\"id\":\"net1\",\"sessionId\":\"session-1\",\"name\":\"Home\"}}");
                e.Response.ContentType = "application/json";
                e.Response.ContentLength64 = body.Length;
                e.Response.OutputStream.Write(body, 0, body.Length);
            };
            api.OnGet += (sender, e) =>
            {
                byte[] body = System.Text.Encoding.UTF8.GetBytes(State);
                e.Response.ContentType = "application/json";
                e.Response.ContentLength64 = body.Length;
                e.Response.OutputStream.Write(body, 0, body.Length);
            };
            api.AddWebSocketService<Bridge>("/bridge");
            api.Start();
            RecordingFacade facade = new RecordingFacade();
            Semaphore polled = new Semaphore(0, 100);
            Semaphore changed = new Semaphore(0, 100);
            Semaphore socket = new Semaphore(0, 100);
            const string Unit = "Home (net1)#Lamp (7)";
            facade.ValueSent += (name, value) =>
            {
                if (name == "WebsocketState" && true.Equals(value)) socket.Release();
                if (name == Unit + "#SpNameSuffixDimLevel") (Convert.ToInt32(value) == 0 ? changed : polled).Release();
            };
            CasambiComponent casambi = ComponentRun.Start(new CasambiComponent(), facade, configure: c =>
            {
                c._Property_Connection = new ConnectionConfig { Server = "127.0.0.1:" + port, ApiKey = "key", User = "me@example.org", Password = "pw", Timeout = 5 };
                CasambiChannelList channels = new CasambiChannelList();
                channels.Add("1", new CasambiChannel { ID = 1, Name = "Home", CasambiId = "net1", CasambiNetworkId = "net1", ChannelType = ChannelType.Network, HierarchicalName = "Home (net1)" });
                channels.Add("2", new CasambiChannel { ID = 2, ParentId = 1, Name = "Lamp", CasambiId = "7", CasambiNetworkId = "net1", CasambiUnitAddress = "a7",
                    CasambiType = "Luminaire", ChannelType = ChannelType.Unit, HierarchicalName = Unit });
                c._Property_Channels = channels;
                c._Property_DriverOnOff = true;
            });
            try
            {
                casambi.SendValuesAfterAllComponentsAreTurnedOn();
                Assert.That(socket.WaitOne(60000), Is.True, "web socket open");
                Assert.That(polled.WaitOne(60000), Is.True, "state read");

                ComponentRun.Receive(casambi, Unit + "#SpNameSuffixCommandOnOff", false);
                Assert.That(Bridge.Commands.WaitOne(60000), Is.True, "command sent");
                string command;
                lock (Bridge.Received)
                {
                    command = Bridge.Received.Last(m => m.Contains("controlUnit"));
                }
                Assert.That(command, Does.Contain("\"wire\":1").And.Contain("\"id\":7").And.Contain("\"Dimmer\":{\"value\": 0.00}"));
                Assert.That(changed.WaitOne(60000), Is.True, "unit change sent");
                Assert.That(facade.SentOn(Unit + "#SpNameSuffixIsOn").Last(), Is.EqualTo(false));
            }
            finally
            {
                ComponentRun.Stop(casambi);
                api.Stop();
            }
        }
    }
}
