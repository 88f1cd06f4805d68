using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using Lextm.SharpSnmpLib.Security;
using NUnit.Framework;
using Sydefen.ComponentUtils.Snmp;
using Sydefen.ComponentUtils.Snmp.SharpSnmp;
using Sydefen.Definitions.Snmp;

namespace ComponentUtils.Tests
{
    /// <summary>
    /// The SNMP agent and trap receiver of the SNMP components (SharpSnmpLib implementation) on
    /// this machine, reached over loopback.
    /// </summary>
    [TestFixture]
    public class SnmpTests
    {
        [Test]
        public void AgentAnswersGetWithTheUpdatedValueAndRefusesAWrongCommunity()
        {
            SnmpMibNode counter = new SnmpMibNode { ObjectId = "1.3.6.1.4.1.44301.2.1", Fqn = "counter", Type = SnmpValueTypes.INTEGER };
            SnmpMibNode state = new SnmpMibNode { ObjectId = "1.3.6.1.4.1.44301.2.2", Fqn = "state", Type = SnmpValueTypes.BOOLEAN };
            SnmpMibNodeList nodes = new SnmpMibNodeList { { counter.Fqn, counter }, { state.Fqn, state } };
            Settings settings = new Settings { ManagerAdds0ToOid = true };
            SharpSnmpAgentImplementation agent = new SharpSnmpAgentImplementation(nodes, new SnmpVersionAndSecurityInfo { Version = SnmpVersion.Ver2 }, settings);
            int port = FreeUdpPort();
            try
            {
                Assert.That(agent.Init("127.0.0.1", port, "public", "private", new ProjectInfo("", "", "", ""), out string info), Is.True, info);
                agent.Update(counter, 42);
                agent.Update(state, false);

                IPEndPoint endpoint = new IPEndPoint(IPAddress.Loopback, port);
                IList<Variable> result = Messenger.Get(VersionCode.V2, endpoint, new OctetString("public"),
                    new List<Variable> { new Variable(new ObjectIdentifier(counter.ObjectId + ".0")), new Variable(new ObjectIdentifier(state.ObjectId + ".0")) }, 2000);
                Assert.That(((Integer32)result[0].Data).ToInt32(), Is.EqualTo(42));
                Assert.That(((Integer32)result[1].Data).ToInt32(), Is.EqualTo(2), "false is TruthValue 2");

                Assert.That(() => Messenger.Get(VersionCode.V2, endpoint, new OctetString("wrong"),
                    new List<Variable> { new Variable(new ObjectIdentifier(counter.ObjectId + ".0")) }, 500), Throws.Exception);
            }
            finally
            {
                agent.Close();
            }
        }

        [Test]
        public void TrapReceiverReportsAV2TrapWithItsVariables()
        {
            SharpSnmpTrapReceiverImplementation receiver = new SharpSnmpTrapReceiverImplementation("80001F8880");
            List<TrapReceivedEventArgs> traps = new List<TrapReceivedEventArgs>();
            receiver.OnTrapReceived += args => { lock (traps) { traps.Add(args); Monitor.PulseAll(traps); } };
            int port = FreeUdpPort();
            try
            {
                Assert.That(receiver.Init("127.0.0.1", port, new SnmpTrapReceiverChannelList(), out string info), Is.True, info);
                Messenger.SendTrapV2(1, VersionCode.V2, new IPEndPoint(IPAddress.Loopback, port), new OctetString("public"),
                    new ObjectIdentifier("1.3.6.1.4.1.44301.3"), 100, new List<Variable> { new Variable(new ObjectIdentifier("1.3.6.1.4.1.44301.3.1"), new OctetString("alarm")) });

                lock (traps)
                {
                    if (traps.Count == 0)
                        Monitor.Wait(traps, 2000);
                    Assert.That(traps, Has.Count.EqualTo(1));
                    Assert.That(traps[0].Version, Is.EqualTo(SnmpVersion.Ver2));
                    Assert.That(traps[0].EnterpriseOid, Is.EqualTo("1.3.6.1.4.1.44301.3"));
                    int index = traps[0].Ids.IndexOf("1.3.6.1.4.1.44301.3.1");
                    Assert.That(traps[0].Variables[index].ToString(), Is.EqualTo("alarm"));
                }
            }
            finally
            {
                receiver.Close();
            }
        }

        [Test]
        public void AgentAnswersACounter64AboveTheUInt32Range()
        {
            SnmpMibNode octets = new SnmpMibNode { ObjectId = "1.3.6.1.4.1.44301.2.4", Fqn = "octets", Type = SnmpValueTypes.COUNTER64 };
            SnmpMibNodeList nodes = new SnmpMibNodeList { { octets.Fqn, octets } };
            SharpSnmpAgentImplementation agent = new SharpSnmpAgentImplementation(nodes, new SnmpVersionAndSecurityInfo { Version = SnmpVersion.Ver2 }, new Settings { ManagerAdds0ToOid = true });
            int port = FreeUdpPort();
            try
            {
                Assert.That(agent.Init("127.0.0.1", port, "public", "private", new ProjectInfo("", "", "", ""), out string info), Is.True, info);
                agent.Update(octets, 5000000000UL);

                IList<Variable> result = Messenger.Get(VersionCode.V2, new IPEndPoint(IPAddress.Loopback, port), new OctetString("public"),
                    new List<Variable> { new Variable(new ObjectIdentifier(octets.ObjectId + ".0")) }, 2000);
                Assert.That(((Counter64)result[0].Data).ToUInt64(), Is.EqualTo(5000000000UL));
            }
            finally
            {
                agent.Close();
            }
        }

        [Test]
        public void ManagerWritesAnIntegerNodeWithItsNumber()
        {
            SnmpMibNode setpoint = new SnmpMibNode { ObjectId = "1.3.6.1.4.1.44301.2.5", Fqn = "setpoint", Type = SnmpValueTypes.INTEGER, Access = SnmpAccess.ReadWrite };
            SnmpMibNodeList nodes = new SnmpMibNodeList { { setpoint.Fqn, setpoint } };
            Settings settings = new Settings { Timeout = 2000, ManagerAdds0ToOid = true };
            SnmpVersionAndSecurityInfo version = new SnmpVersionAndSecurityInfo { Version = SnmpVersion.Ver2 };
            SharpSnmpAgentImplementation agent = new SharpSnmpAgentImplementation(nodes, version, settings);
            SharpSnmpManagerImplementation manager = new SharpSnmpManagerImplementation(nodes, new Dictionary<string, string>(), version, settings);
            int port = FreeUdpPort();
            try
            {
                Assert.That(agent.Init("127.0.0.1", port, "public", "private", new ProjectInfo("", "", "", ""), out string info), Is.True, info);
                Assert.That(manager.Init("127.0.0.1", port, "public", "private", new Dictionary<string, string>(), out info), Is.True, info);

                manager.WriteNode(setpoint, 42);

                IList<Variable> result = Messenger.Get(VersionCode.V2, new IPEndPoint(IPAddress.Loopback, port), new OctetString("public"),
                    new List<Variable> { new Variable(new ObjectIdentifier(setpoint.ObjectId + ".0")) }, 2000);
                Assert.That(((Integer32)result[0].Data).ToInt32(), Is.EqualTo(42));
            }
            finally
            {
                manager.Close();
                agent.Close();
            }
        }

        [Test]
        public void ManagerEncryptsAV3ReadWithTheConfiguredAesPrivacy()
        {
            // A v3 agent on loopback: it answers the discovery with its engine id and decodes the
            // read that follows with the user's SHA-1/AES-128 keys.
            SnmpMibNode counter = new SnmpMibNode { ObjectId = "1.3.6.1.4.1.44301.2.6", Fqn = "counter", Type = SnmpValueTypes.INTEGER };
            SnmpVersionAndSecurityInfo version = new SnmpVersionAndSecurityInfo { Version = SnmpVersion.Ver3, User = "operator",
                AuthProt = AuthenticationProtocol.SHA1, AuthPass = "authpass1", PrivProt = PrivacyProtocol.AES128, PrivPass = "privpass1" };
            UserRegistry users = new UserRegistry().Add(new OctetString("operator"),
                new AESPrivacyProvider(new OctetString("privpass1"), new SHA1AuthenticationProvider(new OctetString("authpass1"))));
            string decoded = null;
            using (UdpClient agent = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                Thread thread = new Thread(() =>
                {
                    IPEndPoint from = null;
                    ISnmpMessage discovery = MessageFactory.ParseMessages(agent.Receive(ref from), users)[0];
                    OctetString engineId = new OctetString(new byte[] { 0x80, 0x00, 0x1F, 0x88, 0x80 });
                    byte[] report = new Sequence(new ISnmpData[] { new Integer32(3),
                        new Sequence(new ISnmpData[] { new Integer32(discovery.Header.MessageId), new Integer32(65507), new OctetString(new byte[] { 0 }), new Integer32(3) }),
                        new OctetString(new Sequence(new ISnmpData[] { engineId, new Integer32(1), new Integer32(100), OctetString.Empty, OctetString.Empty, OctetString.Empty }).ToBytes()),
                        new Sequence(new ISnmpData[] { engineId, OctetString.Empty, new SnmpPdu(SnmpType.ReportPdu, discovery.RequestId(), 0, 0,
                            new List<Variable> { new Variable(new ObjectIdentifier("1.3.6.1.6.3.15.1.1.4.0"), new Counter32(1)) }) }) }).ToBytes();
                    agent.Send(report, report.Length, from);
                    try
                    {
                        decoded = MessageFactory.ParseMessages(agent.Receive(ref from), users)[0].Pdu().Variables[0].Id.ToString();
                    }
                    catch (Exception e)
                    {
                        decoded = e.Message;
                    }
                }) { IsBackground = true };
                thread.Start();
                SharpSnmpManagerImplementation manager = new SharpSnmpManagerImplementation(new SnmpMibNodeList { { counter.Fqn, counter } },
                    new Dictionary<string, string>(), version, new Settings { Timeout = 1000, ManagerAdds0ToOid = true });
                Assert.That(manager.Init("127.0.0.1", ((IPEndPoint)agent.Client.LocalEndPoint).Port, "public", "private", new Dictionary<string, string>(), out string info), Is.True, info);

                manager.UpdateChannels(true);
                manager.Close();

                Assert.That(thread.Join(2000), Is.True, "the agent got no read");
                Assert.That(decoded, Is.EqualTo(counter.ObjectId + ".0"));
            }
        }

        [Test]
        public void TrapSenderSendsV1StandardTrapsWithTheirOwnGenericCodes()
        {
            using (UdpClient receiver = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                receiver.Client.ReceiveTimeout = 2000;
                SharpSnmpTrapSenderImplementation sender = new SharpSnmpTrapSenderImplementation("1.3.6.1.4.1.44301", new ProjectInfo("", "", "", ""), new SnmpVersionAndSecurityInfo { Version = SnmpVersion.Ver1 });
                sender.Init("127.0.0.1", 161, "127.0.0.1", ((IPEndPoint)receiver.Client.LocalEndPoint).Port, "public", out string info);
                List<GenericCode> received = new List<GenericCode>();
                foreach (TrapTypes type in new[] { TrapTypes.ColdStart, TrapTypes.WarmStart, TrapTypes.LinkDown, TrapTypes.AuthenticationFailure })
                {
                    sender.SendTrap(type);
                    IPEndPoint from = null;
                    received.Add(((TrapV1Message)MessageFactory.ParseMessages(receiver.Receive(ref from), null)[0]).Generic);
                }

                Assert.That(received, Is.EqualTo(new[] { GenericCode.ColdStart, GenericCode.WarmStart, GenericCode.LinkDown, GenericCode.AuthenticationFailure }), info);
            }
        }

        [Test]
        public void ManagerNamesTableRowsAlikeInSequentialAndBatchReads()
        {
            // The agent holds the two rows of a table column; the manager reads that column with
            // FirstTableIndex 1.
            SnmpMibNode row1 = new SnmpMibNode { ObjectId = "1.3.6.1.4.1.44301.4.1", Fqn = "row1", Type = SnmpValueTypes.INTEGER };
            SnmpMibNode row2 = new SnmpMibNode { ObjectId = "1.3.6.1.4.1.44301.4.2", Fqn = "row2", Type = SnmpValueTypes.INTEGER };
            SnmpMibNode column = new SnmpMibNode { ObjectId = "1.3.6.1.4.1.44301.4", Fqn = "column", Type = SnmpValueTypes.INTEGER, ObjectType = SnmpObjectType.TableEntryColumnScalar, NoOfEntries = 2, Access = SnmpAccess.ReadOnly };
            SnmpVersionAndSecurityInfo version = new SnmpVersionAndSecurityInfo { Version = SnmpVersion.Ver2 };
            SharpSnmpAgentImplementation agent = new SharpSnmpAgentImplementation(new SnmpMibNodeList { { row1.Fqn, row1 }, { row2.Fqn, row2 } }, version, new Settings { ManagerAdds0ToOid = false });
            int port = FreeUdpPort();
            try
            {
                Assert.That(agent.Init("127.0.0.1", port, "public", "private", new ProjectInfo("", "", "", ""), out string info), Is.True, info);
                agent.Update(row1, 10);
                agent.Update(row2, 20);

                foreach (bool sequential in new[] { false, true })
                {
                    Settings settings = new Settings { Timeout = 2000, FirstTableIndex = 1, SequentialUpdate = sequential };
                    SharpSnmpManagerImplementation manager = new SharpSnmpManagerImplementation(new SnmpMibNodeList { { column.Fqn, column } }, new Dictionary<string, string>(), version, settings);
                    Dictionary<string, object> values = new Dictionary<string, object>();
                    manager.OnUpdateSp += args => values[args.SpName] = args.Value;
                    Assert.That(manager.Init("127.0.0.1", port, "public", "private", new Dictionary<string, string>(), out info), Is.True, info);
                    manager.UpdateChannels(true);
                    manager.Close();

                    Assert.That(values, Is.EquivalentTo(new Dictionary<string, object> { { "column#0", 10 }, { "column#1", 20 } }), sequential ? "sequential" : "batch");
                }
            }
            finally
            {
                agent.Close();
            }
        }

        private static int FreeUdpPort()
        {
            using (UdpClient client = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
                return ((IPEndPoint)client.Client.LocalEndPoint).Port;
        }
    }
}
