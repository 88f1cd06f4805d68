using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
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

        private static int FreeUdpPort()
        {
            using (UdpClient client = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
                return ((IPEndPoint)client.Client.LocalEndPoint).Port;
        }
    }
}
