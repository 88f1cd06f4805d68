using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NUnit.Framework;
using Sydefen.ComponentUtils.OCPP.V16;
using Sydefen.ComponentUtils.OCPP;
using Sydefen.ComponentUtils.OCPP.V16.Core;
using Sydefen.ComponentUtils.OcppClient;
using Sydefen.Definitions.OCPP;
using Sydefen.Definitions.OcppClient;

namespace ComponentUtils.Tests
{
    /// <summary>
    /// OCPP 1.6 JSON frames as the central system composes them: a call and the call result that
    /// answers it.
    /// </summary>
    [TestFixture]
    public class OcppTests
    {
        [Test]
        public void CallFrameCarriesActionAndPayloadAndTheResultAnswersItsMessageId()
        {
            RemoteStartTransactionRequest request = new RemoteStartTransactionRequest
            {
                ConnectorId = 2,
                IdTag = "04A1B2C3",
                ChargingProfile = new ChargingProfile
                {
                    ChargingProfileId = 5,
                    StackLevel = 1,
                    ChargingProfilePurpose = ChargingProfilePurpose.TxProfile,
                    ChargingProfileKind = ChargingProfileKind.Relative,
                    ChargingSchedule = new ChargingSchedule { ChargingRateUnit = ChargingScheduleChargingRateUnit.A, Duration = 3600, StartSchedule = System.DateTimeOffset.UtcNow, MinChargingRate = 6 },
                },
            };
            request.ChargingProfile.ChargingSchedule.ChargingSchedulePeriod.Add(new ChargingSchedulePeriod { StartPeriod = 0, Limit = 16, NumberPhases = 3 });

            JArray call = JArray.Parse(Helpers.ComposeRequestMessage(request, out string messageId));
            Assert.That(call.Count, Is.EqualTo(4));
            Assert.That((int)call[0], Is.EqualTo((int)MessageType.CALL));
            Assert.That((string)call[1], Is.EqualTo(messageId));
            Assert.That((string)call[2], Is.EqualTo("RemoteStartTransaction"));
            Assert.That((string)call[3]["chargingProfile"]["chargingProfilePurpose"], Is.EqualTo("TxProfile"));

            RemoteStartTransactionRequest received = call[3].ToObject<RemoteStartTransactionRequest>();
            Assert.That(received.ConnectorId, Is.EqualTo(2));
            Assert.That(received.IdTag, Is.EqualTo("04A1B2C3"));
            Assert.That(received.ChargingProfile.ChargingProfileKind, Is.EqualTo(ChargingProfileKind.Relative));
            Assert.That(received.ChargingProfile.ChargingSchedule.ChargingSchedulePeriod.Single().Limit, Is.EqualTo(16));

            RemoteStartTransactionResponse response = new RemoteStartTransactionResponse(request, Result.OK())
            {
                Status = RemoteStartTransactionResponseStatus.Accepted,
            };
            JArray result = JArray.Parse(Helpers.ComposeResponseMessage(response));
            Assert.That((int)result[0], Is.EqualTo((int)MessageType.CALLRESULT));
            Assert.That((string)result[1], Is.EqualTo(messageId));
            Assert.That(result[2].ToString(Formatting.None), Is.EqualTo("{\"status\":\"Accepted\"}"));
            Assert.That(response.Name, Is.EqualTo("RemoteStartTransaction"));
            Assert.That(response.Result.ResultCode, Is.EqualTo(ResultCodes.OK));
        }
    
        /// <summary>
        /// The OCPP client (a charge point) connects to the local controller (the central system)
        /// over a web socket on loopback: its boot notification is accepted with the heartbeat
        /// interval of the station's channel, and a configuration change the controller asks for
        /// comes back with the charge point's answer.
        /// </summary>
        [Test]
        public void ChargePointBootsAtTheLocalControllerAndAnswersItsConfigurationChange()
        {
            int port = FreePort();
            OCPPChannel station = new OCPPChannel { Name = "Garage", StationId = "CP-0815", HeartbeatInterval = 42 };
            var controller = new OCPPLocalControllerWrapper(
                new Sydefen.Definitions.OCPP.ConnectionConfig { LocalIp = "127.0.0.1", Port = (ushort)port, BaseUrl = "/ocpp", Timeout = 10 },
                new List<OCPPChannel> { station });
            var connected = new ManualResetEventSlim();
            ChargePoint chargePoint = null;
            controller.OnConnection += args => { if (args.Connection.channel != null && args.Connection.channel.Connected) { chargePoint = args.Connection; connected.Set(); } };

            var client = new OcppClientWrapper(
                new OcppConnectionConfig { BackendIp = "127.0.0.1", Port = (ushort)port, BaseUrl = "ocpp", Timeout = 10 },
                new BootInfo { ChargePointVendor = "Vendor", ChargePointModel = "Wallbox 22", ChargeBoxSerialNumber = "SN-1" });
            var requests = new BlockingCollection<IAction>();
            client.OnMessage += args => { if (args.action is ChangeConfigurationRequest) requests.Add(args.action); };
            try
            {
                Assert.That(controller.Init(out string initError), Is.True, initError);
                Assert.That(client.Connect("CP-0815", 0, 0, 0, out string connectError), Is.True, connectError);
                Assert.That(connected.Wait(TimeSpan.FromSeconds(20)), Is.True, "the controller did not take the charge point");

                Assert.That(client.SendRequest_BootNotification(client.BootInfo, true, out BootNotificationResponse boot, out string bootInfo), Is.True, bootInfo);
                Assert.That(boot.Status, Is.EqualTo(BootNotificationResponseStatus.Accepted));
                Assert.That(boot.Interval, Is.EqualTo(42));
                Assert.That(new OcppMessage(station.BootNotification).Parse(new BootNotificationRequest()), Has.Property("ChargeBoxSerialNumber").EqualTo("SN-1"));

                // The charge point answers the request it receives, as its component does.
                var answering = new Thread(() =>
                {
                    if (requests.TryTake(out IAction request, TimeSpan.FromSeconds(20)))
                    {
                        var change = (ChangeConfigurationRequest)request;
                        client.SendResponse_ChangeConfiguration(change.MessageId,
                            change.Key == "MeterValueSampleInterval" && change.Value == "60" ? ChangeConfigurationResponseStatus.Accepted : ChangeConfigurationResponseStatus.Rejected, out _);
                    }
                });
                answering.Start();
                bool changed = controller.ChangeConfiguration(chargePoint, "MeterValueSampleInterval", "60", out ChangeConfigurationResponse response, out string info);
                answering.Join();
                Assert.That(changed, Is.True, info);
                Assert.That(response.Status, Is.EqualTo(ChangeConfigurationResponseStatus.Accepted));
            }
            finally
            {
                client.Close();
                controller.Close();
            }
        }

        /// <summary>
        /// A sampled value's measurand goes on the wire, and is read from it, by its dotted
        /// protocol name.
        /// </summary>
        [Test]
        public void SampledValueMeasurandUsesTheDottedProtocolName()
        {
            JObject written = JObject.FromObject(new SampledValue { Value = "230", Measurand = SampledValueMeasurand.Power_Active_Import });
            Assert.That((string)written["measurand"], Is.EqualTo("Power.Active.Import"));

            SampledValue read = JsonConvert.DeserializeObject<SampledValue>("{\"value\":\"16\",\"measurand\":\"Current.Import\"}");
            Assert.That(read.Measurand, Is.EqualTo(SampledValueMeasurand.Current_Import));
        }

        /// <summary>
        /// A sampled value's phase goes on the wire, and is read from it, with the protocol's
        /// hyphen.
        /// </summary>
        [Test]
        public void SampledValuePhaseUsesTheHyphenatedProtocolName()
        {
            JObject written = JObject.FromObject(new SampledValue { Value = "230", Measurand = SampledValueMeasurand.Voltage, Phase = SampledValuePhase.L1N });
            Assert.That((string)written["phase"], Is.EqualTo("L1-N"));

            SampledValue read = JsonConvert.DeserializeObject<SampledValue>("{\"value\":\"400\",\"measurand\":\"Voltage\",\"phase\":\"L2-L3\"}");
            Assert.That(read.Phase, Is.EqualTo(SampledValuePhase.L2L3));
        }

        /// <summary>
        /// A station configured with a user and password at the local controller is only taken
        /// when the charge point logs in with them.
        /// </summary>
        [Test]
        public void LocalControllerTakesAStationWithAPasswordOnlyWithItsCredentials()
        {
            int port = FreePort();
            OCPPChannel station = new OCPPChannel { Name = "Garage", StationId = "CP-0815" };
            station.ExtendedSettings.User = "garage";
            station.ExtendedSettings.PasswordStored = "secret";
            var controller = new OCPPLocalControllerWrapper(
                new Sydefen.Definitions.OCPP.ConnectionConfig { LocalIp = "127.0.0.1", Port = (ushort)port, BaseUrl = "/ocpp", Timeout = 10 },
                new List<OCPPChannel> { station });
            var connected = new ManualResetEventSlim();
            controller.OnConnection += args => { if (args.Connection.channel != null && args.Connection.channel.Connected) connected.Set(); };
            var withoutLogin = new OcppClientWrapper(
                new OcppConnectionConfig { BackendIp = "127.0.0.1", Port = (ushort)port, BaseUrl = "ocpp", Timeout = 10 },
                new BootInfo { ChargePointVendor = "Vendor", ChargePointModel = "Wallbox 22" });
            var withLogin = new OcppClientWrapper(
                new OcppConnectionConfig { BackendIp = "127.0.0.1", Port = (ushort)port, BaseUrl = "ocpp", Timeout = 10, Authentication = true, User = "garage", Password = "secret" },
                new BootInfo { ChargePointVendor = "Vendor", ChargePointModel = "Wallbox 22" });
            try
            {
                Assert.That(controller.Init(out string initError), Is.True, initError);
                withoutLogin.Connect("CP-0815", 0, 0, 0, out _);
                Assert.That(connected.Wait(TimeSpan.FromSeconds(3)), Is.False, "the controller took a charge point without its password");
                withoutLogin.Close();

                Assert.That(withLogin.Connect("CP-0815", 0, 0, 0, out string connectError), Is.True, connectError);
                Assert.That(connected.Wait(TimeSpan.FromSeconds(20)), Is.True, "the controller did not take the charge point with its password");
            }
            finally
            {
                withoutLogin.Close();
                withLogin.Close();
                controller.Close();
            }
        }

        /// <summary>
        /// The central system answers a StopTransaction without the optional idTagInfo; the
        /// charge point counts the stop as done.
        /// </summary>
        [Test]
        public void StopTransactionAnsweredWithoutIdTagInfoSucceeds()
        {
            int port = FreePort();
            OCPPChannel station = new OCPPChannel { Name = "Garage", StationId = "CP-0815" };
            var controller = new OCPPLocalControllerWrapper(
                new Sydefen.Definitions.OCPP.ConnectionConfig { LocalIp = "127.0.0.1", Port = (ushort)port, BaseUrl = "/ocpp", Timeout = 10 },
                new List<OCPPChannel> { station });
            var connected = new ManualResetEventSlim();
            controller.OnConnection += args => { if (args.Connection.channel != null && args.Connection.channel.Connected) connected.Set(); };
            // The central system answers the stop with an empty payload, which the protocol allows.
            controller.OnMessage += args =>
            {
                if (args.action is StopTransactionRequest stop)
                {
                    controller.Backend_ForwardRequest(args.connection, "[3,\"" + stop.MessageId + "\",{}]", true);
                }
            };
            var client = new OcppClientWrapper(
                new OcppConnectionConfig { BackendIp = "127.0.0.1", Port = (ushort)port, BaseUrl = "ocpp", Timeout = 10 },
                new BootInfo { ChargePointVendor = "Vendor", ChargePointModel = "Wallbox 22" });
            try
            {
                Assert.That(controller.Init(out string initError), Is.True, initError);
                Assert.That(client.Connect("CP-0815", 0, 0, 0, out string connectError), Is.True, connectError);
                Assert.That(connected.Wait(TimeSpan.FromSeconds(20)), Is.True, "the controller did not take the charge point");

                bool stopped = client.SendRequest_StopTransaction(7, 1500, StopTransactionRequestReason.Local, true, out StopTransactionResponse response, out string info);
                Assert.That(stopped, Is.True, info);
                Assert.That(response.IdTagInfo, Is.Null);
            }
            finally
            {
                client.Close();
                controller.Close();
            }
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
