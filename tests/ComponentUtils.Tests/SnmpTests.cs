using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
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

        private static int FreeUdpPort()
        {
            using (UdpClient client = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
                return ((IPEndPoint)client.Client.LocalEndPoint).Port;
        }
    }
}
