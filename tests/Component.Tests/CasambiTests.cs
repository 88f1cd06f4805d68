using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.Casambi;
using Sydefen.Definitions.Casambi;

namespace Component.Tests
{
    /// <summary>
    /// The Casambi component as the runtime drives it, against the Casambi REST API played on
    /// loopback: after the network session sign-in it reads the network's state and sends the
    /// network's and the unit's dim level (a fraction) as percent, and the unit's on, online and
    /// status on the unit's data points.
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
    }
}
