using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using NUnit.Framework;
using Sydefen.ComponentUtils.Casambi;
using Sydefen.Definitions.Casambi;

namespace ComponentUtils.Tests
{
    /// <summary>
    /// The Casambi wrapper against the Casambi REST API played on loopback: a network session sign-in
    /// keeps each network's session token for its requests, and a request for a network's state
    /// reads the answer.
    /// </summary>
    [TestFixture]
    public class CasambiTests
    {
        [Test]
        public void NetworkSessionTokensAreKeptAndTheNetworksStateIsRead()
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
                    return Tuple.Create(200, "{\"id\":\"net1\",\"name\":\"Home\"}");
                }
                return Tuple.Create(404, "");
            };
            using (HttpPeer peer = new HttpPeer("http://127.0.0.1:" + port + "/", api))
            {
                ConnectionConfig connection = new ConnectionConfig { Server = "127.0.0.1:" + port, ApiKey = "key", User = "me@example.org", Password = "pw" };
                CasambiWrapper wrapper = new CasambiWrapper(connection, new List<string> { "net1" });

                Assert.That(wrapper.GetStructure(out string response, out object structure, out string error, out HttpStatusCode status), Is.True, error);
                Assert.That(structure, Is.InstanceOf<Dictionary<string, Sydefen.ComponentUtils.Casambi.NetworksStructure.Network>>());
                Assert.That(connection.GetSessionToken("net1"), Is.EqualTo("session-1"));
                Assert.That(peer.Received[0], Does.Contain("me@example.org"));

                Assert.That(wrapper.GetNetworkState("net1", out response, out var state, out error, out status), Is.True, error);
                Assert.That(state.Name, Is.EqualTo("Home"));
            }
        }
    }
}
