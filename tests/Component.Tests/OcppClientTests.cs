using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using NUnit.Framework;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentProvider.Components.OcppClient;
using Sydefen.ComponentUtils.OCPP;
using Sydefen.ComponentUtils.OCPP.V16.Core;
using Sydefen.ComponentUtils.OCPP.V16.RemoteTrigger;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.OCPP;
using Sydefen.Definitions.OcppClient;

namespace Component.Tests
{
    /// <summary>
    /// The OCPP client component (a charge point) as the runtime drives it, without its Modbus
    /// charger, against the OCPP local controller on loopback playing the central system: it
    /// connects, takes a new heartbeat interval, refuses one that is no number and reports the
    /// interval it took when asked for its configuration.
    /// </summary>
    [TestFixture]
    public class OcppClientTests
    {
        [Test]
        public void ChargePointTakesTheHeartbeatIntervalTheCentralSystemSets()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            OCPPChannel station = new OCPPChannel { Name = "Garage", StationId = "CP-4711", HeartbeatInterval = 300 };
            OCPPLocalControllerWrapper centralSystem = new OCPPLocalControllerWrapper(
                new Sydefen.Definitions.OCPP.ConnectionConfig { LocalIp = "127.0.0.1", Port = (ushort)port, BaseUrl = "/ocpp", Timeout = 10 },
                new List<OCPPChannel> { station });
            ManualResetEventSlim connected = new ManualResetEventSlim();
            ChargePoint chargePoint = null;
            centralSystem.OnConnection += args =>
            {
                if (args.Connection.channel != null && args.Connection.channel.Connected)
                {
                    chargePoint = args.Connection;
                    connected.Set();
                }
            };
            Assert.That(centralSystem.Init(out string initError), Is.True, initError);

            RecordingFacade facade = new RecordingFacade();
            OcppClientComponent client = ComponentRun.Start(new OcppClientComponent(), facade, configure: c =>
            {
                ComponentRun.Set(c, "UseModbus", false);
                ComponentRun.Set(c, "StationId", "CP-4711");
                ComponentRun.Set(c, "OcppConnection", new OcppConnectionConfig { BackendIp = "127.0.0.1", Port = (ushort)port, BaseUrl = "ocpp", Timeout = 10 });
            });
            try
            {
                client.SendValuesAfterAllComponentsAreTurnedOn();
                Assert.That(connected.Wait(TimeSpan.FromSeconds(30)), Is.True, "the charge point did not connect");

                Assert.That(centralSystem.ChangeConfiguration(chargePoint, "HeartbeatInterval", "77", out ChangeConfigurationResponse accepted, out string info), Is.True, info);
                Assert.That(accepted.Status, Is.EqualTo(ChangeConfigurationResponseStatus.Accepted));

                centralSystem.ChangeConfiguration(chargePoint, "HeartbeatInterval", "often", out ChangeConfigurationResponse refused, out info);
                Assert.That(refused.Status, Is.EqualTo(ChangeConfigurationResponseStatus.Rejected));

                Assert.That(centralSystem.GetConfiguration(chargePoint, new List<string> { "HeartbeatInterval", "NoSuchKey" }, out GetConfigurationResponse configuration, out info), Is.True, info);
                Assert.That(configuration.ConfigurationKey.Single(k => k.Key == "HeartbeatInterval").Value, Is.EqualTo("77"));
                Assert.That(configuration.UnknownKey, Is.EqualTo(new[] { "NoSuchKey" }));
            }
            finally
            {
                ComponentRun.Stop(client);
                centralSystem.Close();
            }
        }

        [Test]
        public void StatusTriggerForAnUnknownConnectorIsRejected()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            OCPPChannel station = new OCPPChannel { Name = "Garage", StationId = "CP-4712", HeartbeatInterval = 300 };
            OCPPLocalControllerWrapper centralSystem = new OCPPLocalControllerWrapper(
                new Sydefen.Definitions.OCPP.ConnectionConfig { LocalIp = "127.0.0.1", Port = (ushort)port, BaseUrl = "/ocpp", Timeout = 10 },
                new List<OCPPChannel> { station });
            ManualResetEventSlim connected = new ManualResetEventSlim();
            ChargePoint chargePoint = null;
            centralSystem.OnConnection += args =>
            {
                if (args.Connection.channel != null && args.Connection.channel.Connected)
                {
                    chargePoint = args.Connection;
                    connected.Set();
                }
            };
            Assert.That(centralSystem.Init(out string initError), Is.True, initError);

            OcppClientComponent client = ComponentRun.Start(new OcppClientComponent(), new RecordingFacade(), configure: c =>
            {
                ComponentRun.Set(c, "UseModbus", false);
                ComponentRun.Set(c, "StationId", "CP-4712");
                ComponentRun.Set(c, "OcppConnection", new OcppConnectionConfig { BackendIp = "127.0.0.1", Port = (ushort)port, BaseUrl = "ocpp", Timeout = 10 });
            });
            try
            {
                client.SendValuesAfterAllComponentsAreTurnedOn();
                Assert.That(connected.Wait(TimeSpan.FromSeconds(30)), Is.True, "the charge point did not connect");

                centralSystem.TriggerMessage(chargePoint, 9, TriggerMessageRequestRequestedMessage.StatusNotification, out TriggerMessageResponse response, out string info, true);

                Assert.That(response, Is.Not.Null, info);
                Assert.That(response.Status, Is.EqualTo(TriggerMessageResponseStatus.Rejected));
            }
            finally
            {
                ComponentRun.Stop(client);
                centralSystem.Close();
            }
        }

        private static PPCID GetID()
        {
            return new PPCID(1, 2, 3);
        }

        private static ChannelList ConnectorWithRegister(string connectorName)
        {
            ChannelList channels = new ChannelList();
            channels.AddCandidate(new Channel { ID = 1, Name = connectorName });
            channels.AddCandidate(new Channel { ID = 2, ParentId = 1, Name = "Power", UserRegister = true, Address = 10 });
            return channels;
        }

        [Test]
        public void RenamedConnectorRenamesItsOwnAndItsRegistersProperties()
        {
            RecordingFacade facade = new RecordingFacade();
            SharedPropertyBag bag = new SharedPropertyBag();
            bag.CommunicationFacade = facade;
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate h = (value, timestamp, sp) => { };
            ChannelList channels = new ChannelList();
            ChannelSharedPropertyCandidateListTrimmer.Trim(GetID, bag, h, h, ConnectorWithRegister("Connector 1"), channels, facade);
            Assert.That(bag.ExistSharedProperty("Connector 1#Power"), Is.True);

            ChannelSharedPropertyCandidateListTrimmer.Trim(GetID, bag, h, h, ConnectorWithRegister("Connector 2"), channels, facade);

            Assert.That(bag.ExistSharedProperty("Connector 2#SpNameSuffixCurrentState"), Is.True);
            Assert.That(bag.ExistSharedProperty("Connector 2#Power"), Is.True);
            Assert.That(bag.ExistSharedProperty("Connector 1#Power"), Is.False);
        }
    }
}
