using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using NUnit.Framework;
using Sydefen.ComponentUtils.DigitalStrom;

namespace ComponentUtils.Tests
{
    /// <summary>
    /// The digitalSTROM wrapper against a dSS on this machine (its JSON API under /json/): the
    /// first start asks for an application token, enables it with the user's login and logs the
    /// application in; a call refused because the session ran out logs in again and is repeated
    /// with the new session token.
    /// </summary>
    [TestFixture]
    public class DigitalStromTests
    {
        private static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        [Test]
        public void ApplicationIsRegisteredAndARefusedSessionIsRenewed()
        {
            int logins = 0;
            bool expired = false;
            Func<string, string, string, Tuple<int, string>> dss = (method, path, body) =>
            {
                string ok = "{\"ok\":true}";
                if (path == "/json/system/getDSID") return Tuple.Create(200, "{\"ok\":true,\"result\":{\"dSID\":\"3504175fe000000000014b2a\"}}");
                if (path == "/json/system/requestApplicationToken?applicationName=Sydefen") return Tuple.Create(200, "{\"ok\":true,\"result\":{\"applicationToken\":\"APP1\"}}");
                if (path == "/json/system/login?user=dssadmin&password=secret") return Tuple.Create(200, "{\"ok\":true,\"result\":{\"token\":\"TEMP\"}}");
                if (path == "/json/system/enableToken?applicationToken=APP1&token=TEMP") return Tuple.Create(200, ok);
                if (path == "/json/system/logout") return Tuple.Create(200, ok);
                if (path == "/json/system/loginApplication?loginToken=APP1")
                {
                    logins++;
                    return Tuple.Create(200, "{\"ok\":true,\"result\":{\"token\":\"S" + logins + "\"}}");
                }
                if (path.StartsWith("/json/apartment/getStructure?token=S")) return Tuple.Create(200, "{\"ok\":true,\"result\":{\"apartment\":{\"zones\":[]}}}");
                if (path.StartsWith("/json/apartment/getName?token=S"))
                {
                    if (expired && path.EndsWith("=S1")) return Tuple.Create(200, "{\"ok\":false,\"message\":\"not logged in\"}");
                    return Tuple.Create(200, "{\"ok\":true,\"result\":{\"name\":\"Villa\"}}");
                }
                return Tuple.Create(404, "");
            };
            int port = FreePort();
            using (HttpPeer peer = new HttpPeer("http://127.0.0.1:" + port + "/", dss))
            {
                DigitalStromWrapper wrapper = new DigitalStromWrapper("http://127.0.0.1", port, 5000, 1000, false);
                string token = "";

                Assert.That(wrapper.Init("dssadmin", "secret", "Sydefen", false, ref token, out string response), Is.True, response);
                Assert.That(token, Is.EqualTo("APP1"));
                Assert.That(wrapper.DSID, Is.EqualTo("3504175fe000000000014b2a"));
                Assert.That(wrapper.InstallationName, Is.EqualTo("Villa"));
                Assert.That(logins, Is.EqualTo(1));

                expired = true;
                Assert.That(wrapper.Appartment_GetName(out string name, out response), Is.True, response);
                Assert.That(name, Is.EqualTo("Villa"));
                Assert.That(logins, Is.EqualTo(2));
                Assert.That(peer.Received.Last(), Does.StartWith("GET /json/apartment/getName?token=S2"));
            }
        }

        [Test]
        public void APasswordWithSpecialCharactersLogsIn()
        {
            Func<string, string, string, Tuple<int, string>> dss = (method, path, body) =>
            {
                if (path == "/json/system/login?user=dssadmin&password=a%26b%23c%20d%2B") return Tuple.Create(200, "{\"ok\":true,\"result\":{\"token\":\"S1\"}}");
                return Tuple.Create(200, "{\"ok\":false,\"message\":\"wrong login\"}");
            };
            int port = FreePort();
            using (HttpPeer peer = new HttpPeer("http://127.0.0.1:" + port + "/", dss))
            {
                DigitalStromSessionConnection session = new DigitalStromSessionConnection("http://127.0.0.1", port, 5000, false);

                Assert.That(SystemFunctions.LogIn("dssadmin", "a&b#c d+", ref session, out string response), Is.True, response);
                Assert.That(session.SessionToken, Is.EqualTo("S1"));
            }
        }

        [Test]
        public void AnOkSensorValuesReplyIsASuccess()
        {
            Func<string, string, string, Tuple<int, string>> dss = (method, path, body) =>
            {
                if (path == "/json/apartment/getSensorValues?token=S1") return Tuple.Create(200, "{\"ok\":true,\"result\":{\"zones\":[]}}");
                return Tuple.Create(404, "");
            };
            int port = FreePort();
            using (HttpPeer peer = new HttpPeer("http://127.0.0.1:" + port + "/", dss))
            {
                DigitalStromSessionConnection session = new DigitalStromSessionConnection("http://127.0.0.1", port, 5000, false) { SessionToken = "S1" };

                Assert.That(ApartmentFunctions.GetSensorValues(out var devices, session, out string response), Is.True, response);
            }
        }

        [Test]
        public void AnOkEventPollWithoutEventsGivesAnEmptyList()
        {
            Func<string, string, string, Tuple<int, string>> dss = (method, path, body) =>
            {
                if (path.StartsWith("/json/event/get?subscriptionID=7")) return Tuple.Create(200, "{\"ok\":true}");
                return Tuple.Create(404, "");
            };
            int port = FreePort();
            using (HttpPeer peer = new HttpPeer("http://127.0.0.1:" + port + "/", dss))
            {
                DigitalStromSessionConnection session = new DigitalStromSessionConnection("http://127.0.0.1", port, 5000, false) { SessionToken = "S1" };

                Assert.That(EventFunctions.GetEvent(7, 0, out var events, session, out string response, out HttpStatusCode status), Is.True, response);
                Assert.That(events, Is.Empty);
            }
        }

        [Test]
        public void AHalfDegreeSetpointIsReadAsItIs()
        {
            var status = Sydefen.ComponentUtils.DigitalStrom.ZoneHeatingControlStatus.ZoneHeatingControlStatus.FromJson("{\"ok\":true,\"result\":{\"ControlMode\":1,\"TemperatureValue\":20.7,\"NominalValue\":21.5}}");
            var values = Sydefen.ComponentUtils.DigitalStrom.ZoneHeatingControlValues.ZoneHeatingControlValues.FromJson("{\"ok\":true,\"result\":{\"Comfort\":21.5,\"Night\":17.5}}");
            var config = Sydefen.ComponentUtils.DigitalStrom.ZoneHeatingData.ZoneHeatingConfiguration.FromJson("{\"ok\":true,\"result\":{\"mode\":\"heating\",\"targetTemperatures\":{\"0\":21.5}}}");

            Assert.That(status.Result.NominalValue, Is.EqualTo(21.5));
            Assert.That(values.Result.Comfort, Is.EqualTo(21.5));
            Assert.That(values.Result.Night, Is.EqualTo(17.5));
            Assert.That(config.Result.TargetTemperatures["0"], Is.EqualTo(21.5));
        }
    }
}
