using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.SnmpManager;
using Sydefen.ComponentUtils.Snmp;
using Sydefen.ComponentUtils.Snmp.SharpSnmp;
using Sydefen.Definitions.Snmp;

namespace Component.Tests
{
    /// <summary>
    /// The SNMP manager component as the runtime drives it (Dart implementation, the nodes of its
    /// MIB module), against an SNMP agent on this machine: the nodes' values reach their points.
    /// </summary>
    [TestFixture]
    public class SnmpManagerTests
    {
        private const string Mib = @"TEST-MIB DEFINITIONS ::= BEGIN
IMPORTS enterprises, OBJECT-TYPE, Integer32 FROM SNMPv2-SMI;
testRoot OBJECT IDENTIFIER ::= { enterprises 44301 }
testObjects OBJECT IDENTIFIER ::= { testRoot 2 }
temperature OBJECT-TYPE
    SYNTAX Integer32
    MAX-ACCESS read-only
    STATUS current
    DESCRIPTION ""Temperature.""
    ::= { testObjects 1 }
location OBJECT-TYPE
    SYNTAX OCTET STRING
    MAX-ACCESS read-only
    STATUS current
    DESCRIPTION ""Location.""
    ::= { testObjects 2 }
END
";

        [Test]
        public void ReadsTheNodesOfItsMibFromTheAgent()
        {
            SnmpMibNode temperature = new SnmpMibNode { ID = 1, ObjectId = "1.3.6.1.4.1.44301.2.1", Name = "temperature", Fqn = "TEST-MIB.temperature", Type = SnmpValueTypes.Integer, ObjectType = SnmpObjectType.SCALAR, Access = SnmpAccess.ReadOnly };
            SnmpMibNode location = new SnmpMibNode { ID = 2, ObjectId = "1.3.6.1.4.1.44301.2.2", Name = "location", Fqn = "TEST-MIB.location", Type = SnmpValueTypes.OctetString, ObjectType = SnmpObjectType.SCALAR, Access = SnmpAccess.ReadOnly };
            SnmpMibNodeList agentNodes = new SnmpMibNodeList { { "1", temperature }, { "2", location } };
            SharpSnmpAgentImplementation agent = new SharpSnmpAgentImplementation(agentNodes, new SnmpVersionAndSecurityInfo { Version = SnmpVersion.Ver2 }, new Settings { ManagerAdds0ToOid = true });
            int port;
            using (UdpClient probe = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
                port = ((IPEndPoint)probe.Client.LocalEndPoint).Port;
            Assert.That(agent.Init("127.0.0.1", port, "public", "private", new ProjectInfo("", "", "", ""), out string info), Is.True, info);
            agent.Update(temperature, 21);
            agent.Update(location, "cellar");

            RecordingFacade facade = new RecordingFacade();
            Dictionary<string, object> values = new Dictionary<string, object>();
            facade.ValueSent += (name, value) => { lock (values) { values[name] = value; Monitor.PulseAll(values); } };
            SnmpManagerComponent manager = ComponentRun.Start(new SnmpManagerComponent(), facade, configure: c =>
            {
                SnmpMibNodeList nodes = new SnmpMibNodeList { { "1", (SnmpMibNode)temperature.Clone() }, { "2", (SnmpMibNode)location.Clone() } };
                nodes.Mibs = new Dictionary<string, string> { { "TEST-MIB", Mib } };
                ComponentRun.Set(c, "Channels", nodes);
                ComponentRun.Set(c, "AgentIp", "127.0.0.1");
                ComponentRun.Set(c, "AgentPort", port);
                ComponentRun.Set(c, "SnmpVersionAndSecurity", new SnmpVersionAndSecurityInfo { Version = SnmpVersion.Ver2 });
                ComponentRun.Set(c, "OnlyReadUsedNodes", false);
                ComponentRun.Set(c, "Timeout", 2000);
            });
            try
            {
                manager.SendValuesAfterAllComponentsAreTurnedOn();
                lock (values)
                {
                    DateTime end = DateTime.Now.AddSeconds(20);
                    while (!(values.ContainsKey("TEST-MIB.temperature") && values.ContainsKey("TEST-MIB.location")) && DateTime.Now < end)
                        Monitor.Wait(values, 500);
                    Assert.That(values["TEST-MIB.temperature"], Is.EqualTo(21));
                    Assert.That(values["TEST-MIB.location"], Is.EqualTo("cellar"));
                }
            }
            finally
            {
                ComponentRun.Stop(manager);
                agent.Close();
            }
        }
    }
}
