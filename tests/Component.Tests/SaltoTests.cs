using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.Salto;
using ConnectionConfig = Sydefen.Definitions.Salto.ConnectionConfig;
using RequestResponse = Sydefen.ComponentUtils.Salto.SaltoDBUserListReadResponse.RequestResponse;

namespace Component.Tests
{
    /// <summary>
    /// The Salto component as the runtime drives it, against a SHIP server on loopback: it asks for
    /// the server's information (an STP frame around the request XML) and reports the protocol and
    /// version the answer names; a server that does not answer is reported as a failed init.
    /// </summary>
    [TestFixture]
    public class SaltoTests
    {
        /// <summary>
        /// A SHIP server for one connection: keeps the request names and answers GetInfo (others get
        /// an empty response) in STP frames, unless told to stay silent. Given audit trail events,
        /// it answers the first audit trail read with them and later ones with none.
        /// </summary>
        private sealed class ShipServer : IDisposable
        {
            private readonly TcpListener _Listener = new TcpListener(IPAddress.Loopback, 0);
            public readonly List<string> Requests = new List<string>();
            private string _AuditTrailEvents;

            public ShipServer(bool answer, string auditTrailEvents = null)
            {
                _AuditTrailEvents = auditTrailEvents;
                _Listener.Start();
                new Thread(() => Serve(answer)) { IsBackground = true }.Start();
            }

            public int Port
            {
                get { return ((IPEndPoint)_Listener.LocalEndpoint).Port; }
            }

            private void Serve(bool answer)
            {
                try
                {
                    using (TcpClient client = _Listener.AcceptTcpClient())
                    {
                        NetworkStream stream = client.GetStream();
                        StringBuilder pending = new StringBuilder();
                        byte[] buffer = new byte[4096];
                        int read;
                        while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            pending.Append(Encoding.UTF8.GetString(buffer, 0, read));
                            string text = pending.ToString();
                            int end = text.IndexOf("</RequestCall>", StringComparison.Ordinal);
                            if (end < 0)
                            {
                                continue;
                            }
                            pending.Remove(0, end + "</RequestCall>".Length);
                            int nameStart = text.IndexOf("<RequestName>", StringComparison.Ordinal) + "<RequestName>".Length;
                            string name = text.Substring(nameStart, text.IndexOf("</RequestName>", StringComparison.Ordinal) - nameStart);
                            lock (Requests)
                            {
                                Requests.Add(name);
                            }
                            if (!answer)
                            {
                                continue;
                            }
                            string xml = name == "GetInfo"
                                ? "<RequestResponse><RequestName>GetInfo</RequestName><Params><ProtocolID>SHIP</ProtocolID><ProtocolVersion>1.21</ProtocolVersion><DateTime>2024-06-15T10:00:00</DateTime></Params></RequestResponse>"
                                : "<RequestResponse><RequestName>" + name + "</RequestName></RequestResponse>";
                            if (name == "SaltoDBAuditTrail.Read" && _AuditTrailEvents != null)
                            {
                                xml = "<RequestResponse><RequestName>" + name + "</RequestName><Params><SaltoDBAuditTrail>" + _AuditTrailEvents + "</SaltoDBAuditTrail></Params></RequestResponse>";
                                _AuditTrailEvents = string.Empty;
                            }
                            byte[] frame = Encoding.UTF8.GetBytes("STP/00/" + xml.Length + "/" + xml);
                            stream.Write(frame, 0, frame.Length);
                        }
                    }
                }
                catch (Exception)
                {
                    // The test has ended and closed the server.
                }
            }

            public void Dispose()
            {
                _Listener.Stop();
            }
        }

        private static SaltoComponent StartSalto(ShipServer server, RecordingFacade facade, ushort eventPollInterval = 0)
        {
            return ComponentRun.Start(new SaltoComponent(), facade, configure: c =>
            {
                ConnectionConfig connection = new ConnectionConfig();
                connection.ShipServerIp = "127.0.0.1";
                connection.ShipServerPort = (ushort)server.Port;
                connection.Timeout = 2000;
                connection.EventPollInterval = eventPollInterval;
                c.SetValue("Connection", connection);
                c.SetValue("CyclicUserReadInterval", 0);
                c.SetValue("DriverOnOff", true);
            });
        }

        private static Semaphore DebugSignal(RecordingFacade facade, string text)
        {
            Semaphore seen = new Semaphore(0, 100);
            facade.ValueSent += (name, value) => { if (name == "Debug" && value != null && value.ToString().Contains(text)) seen.Release(); };
            return seen;
        }

        [Test]
        public void ProtocolOfTheShipServerIsReported()
        {
            using (ShipServer server = new ShipServer(true))
            {
                RecordingFacade facade = new RecordingFacade();
                Semaphore initDone = DebugSignal(facade, "Init done. , Protocol=SHIP, ProtocolVersion=1.21");
                SaltoComponent salto = StartSalto(server, facade);
                try
                {
                    salto.SendValuesAfterAllComponentsAreTurnedOn();

                    Assert.That(initDone.WaitOne(15000), Is.True, "the server's information was not reported");
                    lock (server.Requests)
                    {
                        Assert.That(server.Requests[0], Is.EqualTo("GetInfo"));
                    }
                }
                finally
                {
                    ComponentRun.Stop(salto);
                }
            }
        }

        [Test]
        public void SilentServerFailsTheInit()
        {
            using (ShipServer server = new ShipServer(false))
            {
                RecordingFacade facade = new RecordingFacade();
                Semaphore failed = DebugSignal(facade, "Init failed");
                SaltoComponent salto = StartSalto(server, facade);
                try
                {
                    salto.SendValuesAfterAllComponentsAreTurnedOn();

                    Assert.That(failed.WaitOne(15000), Is.True, "the missing answer was not reported");
                }
                finally
                {
                    ComponentRun.Stop(salto);
                }
            }
        }

        [Test]
        public void PolledEventWithoutDoorDoesNotStopTheRestOfTheBatch()
        {
            string events =
                "<SaltoDBAuditTrailEvent><EventID>1</EventID><EventDateTime>2024-06-15T10:00:00</EventDateTime><Operation>17</Operation><IsExit>0</IsExit><SubjectType>0</SubjectType><SubjectID>U1</SubjectID></SaltoDBAuditTrailEvent>" +
                "<SaltoDBAuditTrailEvent><EventID>2</EventID><EventDateTime>2024-06-15T10:00:05</EventDateTime><Operation>17</Operation><IsExit>0</IsExit><DoorID>D1</DoorID><SubjectType>0</SubjectType><SubjectID>U1</SubjectID></SaltoDBAuditTrailEvent>";
            using (ShipServer server = new ShipServer(true, events))
            {
                RecordingFacade facade = new RecordingFacade();
                Semaphore second = new Semaphore(0, 100);
                facade.ValueSent += (name, value) => { if (name == "Events" && value != null && value.ToString().StartsWith("PollEvent #2 ")) second.Release(); };
                SaltoComponent salto = StartSalto(server, facade, 60);
                try
                {
                    salto.SendValuesAfterAllComponentsAreTurnedOn();

                    Assert.That(second.WaitOne(15000), Is.True, "the event after the one without a door was not reported");
                }
                finally
                {
                    ComponentRun.Stop(salto);
                }
            }
        }

        [Test]
        public void UserListAnswerWithGroupMembershipsIsRead()
        {
            string xml = "<RequestResponse><RequestName>SaltoDBUserList.Read</RequestName><Params><SaltoDBUserList><SaltoDBUser><ExtUserID>U1</ExtUserID>"
                + "<SaltoDB.MembershipList.User_Group><SaltoDB.Membership.User_Group><ExtUserID>U1</ExtUserID><ExtGroupID>G1</ExtGroupID></SaltoDB.Membership.User_Group>"
                + "</SaltoDB.MembershipList.User_Group></SaltoDBUser></SaltoDBUserList><EOF>1</EOF></Params></RequestResponse>";
            RequestResponse response = (RequestResponse)new XmlSerializer(typeof(RequestResponse)).Deserialize(new StringReader(xml));

            Assert.That(response.Params.SaltoDBUserList.SaltoDBUser[0].ExtUserID, Is.EqualTo("U1"));
            Assert.That(response.Params.EOF, Is.EqualTo("1"));
        }

        [Test]
        public void UnreadableAuditTrailAnswerIsReportedAndNotAskedForAgain()
        {
            using (ShipServer server = new ShipServer(true))
            {
                RecordingFacade facade = new RecordingFacade();
                Semaphore failed = DebugSignal(facade, "Error polling events");
                SaltoComponent salto = StartSalto(server, facade, 60);
                try
                {
                    salto.SendValuesAfterAllComponentsAreTurnedOn();

                    Assert.That(failed.WaitOne(15000), Is.True, "the audit trail answer without events was not reported");
                    lock (server.Requests)
                    {
                        Assert.That(server.Requests.FindAll(name => name == "SaltoDBAuditTrail.Read"), Has.Count.EqualTo(1));
                    }
                }
                finally
                {
                    ComponentRun.Stop(salto);
                }
            }
        }
    }
}
