using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MQTTnet;
using MQTTnet.Server;
using NUnit.Framework;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentProvider.Components.Chirp;
using Sydefen.Definitions.Chirp;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.DataPoint;
using ComponentUtils.Tests;

namespace Component.Tests
{
    /// <summary>
    /// The Chirp component as the runtime drives it, against a ChirpStack server played by the
    /// test: its REST API (an HTTP peer on loopback) answers the poll of organizations,
    /// applications and devices, its event system (a broker on loopback) carries a device's
    /// uplink. The component's data points show what it read from both.
    /// </summary>
    [TestFixture]
    public class ChirpTests
    {
        private const string DeviceEui = "0102030405060708";

        private sealed class SubscribedHandler : IMqttServerClientSubscribedTopicHandler
        {
            public readonly Semaphore Subscribed = new Semaphore(0, 100);

            public Task HandleClientSubscribedTopicAsync(MqttServerClientSubscribedTopicEventArgs e)
            {
                Subscribed.Release();
                return Task.FromResult(0);
            }
        }

        private static KeyValuePair<int, string> Server(string method, string path, string body)
        {
            if (path.StartsWith("/api/organizations"))
            {
                return HttpPeer.Answer(200, "{\"totalCount\":\"1\",\"result\":[{\"id\":\"3\",\"name\":\"org\",\"displayName\":\"Our farm\"}]}");
            }
            if (path.StartsWith("/api/applications?organizationID=3"))
            {
                return HttpPeer.Answer(200, "{\"totalCount\":\"1\",\"result\":[{\"id\":\"7\",\"name\":\"fields\"}]}");
            }
            if (path.StartsWith("/api/devices?applicationID=7"))
            {
                return HttpPeer.Answer(200, "{\"totalCount\":\"1\",\"result\":[{\"applicationID\":\"7\",\"devEUI\":\"" + DeviceEui + "\","
                    + "\"name\":\"soil-1\",\"description\":\"soil sensor\",\"deviceStatusBattery\":254,\"deviceStatusBatteryLevel\":87.5,"
                    + "\"deviceStatusBatteryLevelUnavailable\":false,\"deviceStatusExternalPowerSource\":false,\"deviceStatusMargin\":7}]}");
            }
            if (path.StartsWith("/api/gateways"))
            {
                return HttpPeer.Answer(200, "{\"totalCount\":\"0\",\"result\":[]}");
            }
            return HttpPeer.Answer(404, "{\"error\":\"not found\"}");
        }

        private static object WaitForValue(RecordingFacade facade, string spName)
        {
            DateTime end = DateTime.Now.AddSeconds(20);
            while (DateTime.Now < end)
            {
                List<object> values = facade.SentOn(spName);
                if (values.Count > 0 && values.Last() != null)
                {
                    return values.Last();
                }
                Thread.Sleep(50);
            }
            return null;
        }

        [Test]
        public void PollOfTheApiAndUplinkOfTheEventSystemReachTheDevicesDataPoints()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int mqttPort = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            SubscribedHandler subscriptions = new SubscribedHandler();
            IMqttServer broker = new MqttFactory().CreateMqttServer();
            broker.ClientSubscribedTopicHandler = subscriptions;
            broker.StartAsync(new MqttServerOptionsBuilder().WithDefaultEndpoint()
                .WithDefaultEndpointBoundIPAddress(IPAddress.Loopback).WithDefaultEndpointPort(mqttPort).Build()).Wait();

            using (HttpPeer api = new HttpPeer(Server))
            {
                ChirpDeviceList devices = new ChirpDeviceList();
                devices.Add("1", new ChirpDevice { ID = 1, Name = "Soil", DeviceEuid = DeviceEui, ApplicationId = "7" });
                RecordingFacade facade = new RecordingFacade();
                ChirpComponent chirp = ComponentRun.Start(new ChirpComponent(), facade, configure: c =>
                {
                    c.SetValue("Channels", devices);
                    c.SetValue("Connection", new Connection { Server = "127.0.0.1", Port = api.Port, PortMqtt = mqttPort, UseApiKey = true, Token = "api-key" });
                    c.SetValue("DriverOnOff", true);
                });
                try
                {
                    chirp.SendValuesAfterAllComponentsAreTurnedOn();

                    Assert.That(WaitForValue(facade, "Soil_SpNameSuffixDeviceInfoBatteryLevel"), Is.EqualTo(87.5f));
                    Assert.That(WaitForValue(facade, "Soil_SpNameSuffixDeviceInfoApplication"), Is.EqualTo("fields"));
                    Assert.That(WaitForValue(facade, "Soil_SpNameSuffixDeviceInfoName"), Is.EqualTo("soil-1"));
                    Assert.That(api.Received, Has.Some.Contains("/api/devices?applicationID=7"));

                    Assert.That(subscriptions.Subscribed.WaitOne(20000), Is.True, "event system subscribed");
                    broker.PublishAsync(new MqttApplicationMessage
                    {
                        Topic = "application/7/device/" + DeviceEui + "/event/up",
                        Payload = Encoding.UTF8.GetBytes("{\"fCnt\":12,\"fPort\":2,\"data\":\"AQI=\",\"txInfo\":{\"dr\":5}}")
                    }).Wait();

                    Assert.That(Convert.ToInt32(WaitForValue(facade, "Soil_SpNameSuffixFrameCounter")), Is.EqualTo(12));
                    // DR5 (SF7, 125 kHz) sends with the rate 4/5, as DR4 does.
                    Assert.That(Convert.ToInt32(WaitForValue(facade, "Soil_SpNameSuffixTxInfoCodeRate")), Is.EqualTo(5));
                    DataPointByteArrayValue raw = (DataPointByteArrayValue)WaitForValue(facade, "Soil_SpNameSuffixDataRaw");
                    Assert.That(raw, Is.Not.Null);
                    Assert.That(raw.Data, Is.EqualTo(new byte[] { 0, 1, 2 }));
                }
                finally
                {
                    ComponentRun.Stop(chirp);
                    broker.StopAsync().Wait();
                }
            }
        }

        private static DeviceProfileList Profile(string fieldName, int elements)
        {
            DeviceProfileList profiles = new DeviceProfileList();
            profiles.Add("1", new DeviceProfile { ID = 1, ProfileId = "env", Name = "Env", IsContainer = true });
            profiles.Add("2", new DeviceProfile { ID = 2, ParentId = 1, ProfileId = "env", Name = fieldName, IsArray = true, NumberOfElements = elements });
            return profiles;
        }

        [Test]
        public void AnArrayFieldRenamedAndShortenedKeepsOnlyItsNewDataPoints()
        {
            SharedPropertyBag bag = new SharedPropertyBag();
            RecordingFacade net = new RecordingFacade();
            bag.CommunicationFacade = net;
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate h = (value, timestamp, sp) => { };
            ChirpDeviceList devices = new ChirpDeviceList();
            ChirpDevice device = new ChirpDevice { ID = 1, Name = "Soil" };
            device.ProfileIds.Add("env");
            devices.Add("1", device);
            DeviceProfileList current = new DeviceProfileList();

            DeviceProfilesSharedPropertyCandidateListTrimmer.Trim(() => new PPCID(1, 2, 3), bag, h, h, Profile("Temp", 3), current, devices, net);
            Assert.That(bag.ExistSharedProperty("Soil_env_Temp[2]"), Is.True);

            DeviceProfilesSharedPropertyCandidateListTrimmer.Trim(() => new PPCID(1, 2, 3), bag, h, h, Profile("Heat", 2), current, devices, net);
            Assert.That(bag.ExistSharedProperty("Soil_env_Heat[0]"), Is.True);
            Assert.That(bag.ExistSharedProperty("Soil_env_Heat[1]"), Is.True);
            Assert.That(bag.ExistSharedProperty("Soil_env_Temp[2]"), Is.False);
            Assert.That(bag.ExistSharedProperty("Soil_env_Heat[2]"), Is.False);
        }
    }
}
