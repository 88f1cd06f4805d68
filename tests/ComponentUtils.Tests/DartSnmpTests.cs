using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using NUnit.Framework;
using Sydefen.ComponentUtils.Snmp;
using Sydefen.ComponentUtils.Snmp.Dart;
using Sydefen.ComponentUtils.Snmp.SharpSnmp;
using Sydefen.Definitions.Snmp;

namespace ComponentUtils.Tests
{
    /// <summary>
    /// The Dart implementation of the SNMP manager: it parses the MIB module of its nodes and reads
    /// them from an agent (the SharpSnmpLib agent of the SNMP components) on this machine.
    /// </summary>
    [TestFixture]
    public class DartSnmpTests
    {
        private const string Mib = @"TEST-MIB DEFINITIONS ::= BEGIN
IMPORTS enterprises, OBJECT-TYPE, Integer32 FROM SNMPv2-SMI;
testRoot OBJECT IDENTIFIER ::= { enterprises 44301 }
testObjects OBJECT IDENTIFIER ::= { testRoot 2 }
counter OBJECT-TYPE
    SYNTAX Integer32
    MAX-ACCESS read-write
    STATUS current
    DESCRIPTION ""A counter.""
    ::= { testObjects 1 }
label OBJECT-TYPE
    SYNTAX OCTET STRING
    MAX-ACCESS read-only
    STATUS current
    DESCRIPTION ""A label.""
    ::= { testObjects 3 }
END
";

        [Test]
        public void ManagerReadsTheMibNodesFromAnAgentAndReportsConnection()
        {
            SnmpMibNode counter = new SnmpMibNode { ObjectId = "1.3.6.1.4.1.44301.2.1", Name = "counter", Fqn = "TEST-MIB.counter", Type = SnmpValueTypes.INTEGER, Access = SnmpAccess.ReadWrite };
            SnmpMibNode label = new SnmpMibNode { ObjectId = "1.3.6.1.4.1.44301.2.3", Name = "label", Fqn = "TEST-MIB.label", Type = SnmpValueTypes.String, Access = SnmpAccess.ReadOnly };
            SnmpMibNodeList nodes = new SnmpMibNodeList { { counter.Name, counter }, { label.Name, label } };
            Settings settings = new Settings { Timeout = 2000, Retries = 1, ManagerAdds0ToOid = true };
            SnmpVersionAndSecurityInfo version = new SnmpVersionAndSecurityInfo { Version = SnmpVersion.Ver2 };
            SharpSnmpAgentImplementation agent = new SharpSnmpAgentImplementation(nodes, version, settings);
            Dictionary<string, string> channelMap = new Dictionary<string, string> { { counter.ObjectId, counter.Name }, { label.ObjectId, label.Name } };
            DartSnmpManagerImplementation manager = new DartSnmpManagerImplementation(nodes, channelMap, version, settings);
            Dictionary<string, object> values = new Dictionary<string, object>();
            bool connected = false;
            manager.OnUpdateSp += args => { lock (values) { values[args.SpName] = args.Value; Monitor.PulseAll(values); } };
            manager.OnConnection += args => connected = args.Connected;
            int port = FreeUdpPort();
            try
            {
                Assert.That(agent.Init("127.0.0.1", port, "public", "private", new ProjectInfo("", "", "", ""), out string info), Is.True, info);
                agent.Update(counter, 42);
                agent.Update(label, "boiler");

                Assert.That(manager.Init("127.0.0.1", port, "public", "private", new Dictionary<string, string> { { "TEST-MIB", Mib } }, out info), Is.True, info);
                manager.UpdateChannels(true);
                lock (values)
                {
                    for (int i = 0; i < 50 && values.Count < 2; i++)
                        Monitor.Wait(values, 200);
                    Assert.That(values["TEST-MIB.counter"], Is.EqualTo(42));
                    Assert.That(values["TEST-MIB.label"], Is.EqualTo("boiler"));
                }
                Assert.That(manager.IsConnected() && connected, Is.True);
            }
            finally
            {
                manager.Close();
                agent.Close();
            }
        }

        [Test]
        public void AgentAnswersTheVariablesAfterSysUpTimeInOneGet()
        {
            SnmpMibNode counter = new SnmpMibNode { ObjectId = "1.3.6.1.4.1.44301.2.1", Fqn = "counter", Type = SnmpValueTypes.INTEGER };
            SnmpMibNodeList nodes = new SnmpMibNodeList { { counter.Fqn, counter } };
            DartSnmpAgentImplementation agent = new DartSnmpAgentImplementation(nodes, new SnmpVersionAndSecurityInfo { Version = SnmpVersion.Ver2 }, new Settings { ManagerAdds0ToOid = true });
            int port = FreeUdpPort();
            try
            {
                Assert.That(agent.Init("127.0.0.1", port, "public", "private", new ProjectInfo("", "", "", ""), out string info), Is.True, info);
                agent.Update(counter, 42);

                IList<Variable> result = Messenger.Get(VersionCode.V2, new IPEndPoint(IPAddress.Loopback, port), new OctetString("public"),
                    new List<Variable> { new Variable(new ObjectIdentifier("1.3.6.1.2.1.1.3.0")), new Variable(new ObjectIdentifier(counter.ObjectId + ".0")) }, 2000);
                Assert.That(result[1].Data.ToString(), Is.EqualTo("42"));
            }
            finally
            {
                agent.Close();
            }
        }

        [Test]
        public void TrapSenderSendsItsTrapsWithTheConfiguredCommunity()
        {
            List<string> communities = new List<string>();
            global::Dart.Snmp.Manager manager = new global::Dart.Snmp.Manager();
            int managerPort = FreeUdpPort();
            manager.Start((m, message, state) => { lock (communities) { communities.Add(message.Community); Monitor.PulseAll(communities); } },
                new global::Dart.Snmp.IPEndPoint("127.0.0.1", managerPort));
            DartSnmpTrapSenderImplementation sender = new DartSnmpTrapSenderImplementation("1.3.6.1.4.1.44301", new ProjectInfo("", "", "", ""), new SnmpVersionAndSecurityInfo { Version = SnmpVersion.Ver2 });
            try
            {
                sender.Init("127.0.0.1", FreeUdpPort(), "127.0.0.1", managerPort, "plant7", out string info);
                sender.SendTrap(TrapTypes.ColdStart);

                lock (communities)
                {
                    if (communities.Count == 0)
                        Monitor.Wait(communities, 2000);
                    Assert.That(communities, Is.EqualTo(new[] { "plant7" }), info);
                }
            }
            finally
            {
                sender.Close();
                manager.Close();
            }
        }

        [Test]
        public void TrapReceiverReportsNoTrapAfterClose()
        {
            int port = FreeUdpPort();
            DartSnmpTrapReceiverImplementation receiver = new DartSnmpTrapReceiverImplementation("80001F8880");
            List<TrapReceivedEventArgs> traps = new List<TrapReceivedEventArgs>();
            receiver.OnTrapReceived += args => { lock (traps) { traps.Add(args); Monitor.PulseAll(traps); } };
            receiver.Init("127.0.0.1", port, new SnmpTrapReceiverChannelList(), out string info);
            IPEndPoint endpoint = new IPEndPoint(IPAddress.Loopback, port);
            Messenger.SendTrapV2(1, VersionCode.V2, endpoint, new OctetString("public"), new ObjectIdentifier("1.3.6.1.4.1.44301.3"), 100, new List<Variable>());
            lock (traps)
            {
                if (traps.Count == 0)
                    Monitor.Wait(traps, 2000);
                Assert.That(traps, Has.Count.EqualTo(1), info);
            }

            receiver.Close();
            Messenger.SendTrapV2(2, VersionCode.V2, endpoint, new OctetString("public"), new ObjectIdentifier("1.3.6.1.4.1.44301.3"), 200, new List<Variable>());
            Thread.Sleep(1500);
            lock (traps)
            {
                Assert.That(traps, Has.Count.EqualTo(1), "a trap was reported after Close");
            }
        }

        private static int FreeUdpPort()
        {
            using (UdpClient client = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
                return ((IPEndPoint)client.Client.LocalEndPoint).Port;
        }
    }
}
