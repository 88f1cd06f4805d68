using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using NUnit.Framework;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentProvider.Components.MqttBroker;
using Sydefen.ComponentProvider.Components.MqttClient;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.MqttBroker;
using Sydefen.Definitions.MqttClient;
using BrokerCoding = Sydefen.Definitions.MqttBroker.CodingTypes;
using ClientCoding = Sydefen.Definitions.MqttClient.CodingTypes;

namespace Component.Tests
{
    /// <summary>
    /// The MQTT client and broker components as the runtime drives them: the broker component
    /// listens on loopback, the client component connects to it; a value of the client's channel
    /// is published (divided by the channel's factor) and comes out of the broker's channel, a
    /// value of the broker's channel is published to the client and comes out of its channel
    /// (multiplied by the factor).
    /// </summary>
    [TestFixture]
    public class MqttTests
    {
        private const string Topic = "house/kitchen/temperature";
        private const string ValueSp = "house#kitchen#temperature (Kitchen)_Value";

        private static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private static object WaitForValue(RecordingFacade facade, string spName, Func<object, bool> accept)
        {
            DateTime end = DateTime.Now.AddSeconds(20);
            while (DateTime.Now < end)
            {
                foreach (object value in facade.SentOn(spName))
                {
                    if (accept(value))
                    {
                        return value;
                    }
                }
                Thread.Sleep(50);
            }
            return null;
        }

        private TempConfigStore _Store;

        [SetUp]
        public void CreateStore()
        {
            _Store = new TempConfigStore();
        }

        [TearDown]
        public void RemoveStore()
        {
            _Store.Dispose();
        }

        private MqttBrokerComponent StartBroker(RecordingFacade facade, int port, bool restrict, BrokerCoding coding = BrokerCoding.Double_String)
        {
            MqttBrokerChannelList channels = new MqttBrokerChannelList();
            channels.Add("1", new MqttBrokerChannel { ID = 1, Name = "Kitchen", Topic = Topic, CodingType = coding });
            MqttUserList users = new MqttUserList();
            users.Add("1", new MqttUser { ID = 1, Name = "house", Password = "secret" });
            MqttBrokerComponent broker = ComponentRun.Start(new MqttBrokerComponent(), facade, configure: c =>
            {
                // The users and access rules are kept in the runtime configuration store.
                c.ConnectToRTConfigDataStore(_Store.Manager);
                c.SetValue("Channels", channels);
                c.SetValue("Users", users);
                c.SetValue("Connection", new MqttBrokerConnectionConfig
                {
                    UnencryptedEndpointIp = "127.0.0.1",
                    UnencryptedEndpointPort = port,
                    RestrictAuthenticationOnConnect = restrict
                });
                c.SetValue("DriverOnOff", true);
            });
            broker.SendValuesAfterAllComponentsAreTurnedOn();
            Assert.That(WaitForValue(facade, "State", v => true.Equals(v)), Is.Not.Null, "broker running");
            return broker;
        }

        private static MqttClientComponent StartClient(RecordingFacade facade, int port, string user, string password, ClientCoding coding = ClientCoding.Double_String)
        {
            MqttClientChannelList channels = new MqttClientChannelList();
            channels.Add("1", new MqttClientChannel { ID = 1, Name = "Kitchen", Topic = Topic, CodingType = coding, Factor = 10 });
            MqttClientComponent client = ComponentRun.Start(new MqttClientComponent(), facade, configure: c =>
            {
                c.SetValue("Channels", channels);
                c.SetValue("Connection", new MqttClientConnectionConfig
                {
                    Server = "127.0.0.1",
                    Port = port,
                    ClientId = "sydefen-test-client",
                    User = user,
                    Password = password
                });
                c.SetValue("DriverOnOff", true);
            });
            // The client subscribes the topics whose data points are on a net.
            client.SharedProperties.GetSharedPropertyByInternalName(ValueSp).NETID = 1;
            client.SendValuesAfterAllComponentsAreTurnedOn();
            return client;
        }

        [Test]
        public void ClientAndBrokerComponentsExchangeChannelValues()
        {
            RecordingFacade brokerFacade = new RecordingFacade(), clientFacade = new RecordingFacade();
            int port = FreePort();
            MqttBrokerComponent broker = StartBroker(brokerFacade, port, false);
            MqttClientComponent client = null;
            try
            {
                client = StartClient(clientFacade, port, "", "");
                Assert.That(WaitForValue(clientFacade, "State", v => true.Equals(v)), Is.Not.Null, "client connected");
                string valueSp = ValueSp;

                // 215 divided by the client's factor 10 is published as "21.5".
                ComponentRun.Receive(client, valueSp, 215.0);
                Assert.That(WaitForValue(brokerFacade, valueSp, v => 21.5.Equals(v)), Is.Not.Null, "broker channel got 21.5");

                // The broker publishes 4.2 on the topic; the client multiplies it by its factor.
                ComponentRun.Receive(broker, valueSp, 4.2);
                Assert.That(WaitForValue(clientFacade, valueSp, v => v is double && Math.Abs((double)v - 42.0) < 1e-9), Is.Not.Null, "client channel got 42");
            }
            finally
            {
                if (client != null)
                {
                    ComponentRun.Stop(client);
                }
                ComponentRun.Stop(broker);
            }
        }

        [Test]
        public void RestrictedBrokerRefusesAnUnknownUserAndTakesAKnownOne()
        {
            RecordingFacade brokerFacade = new RecordingFacade();
            int port = FreePort();
            MqttBrokerComponent broker = StartBroker(brokerFacade, port, true);
            try
            {
                RecordingFacade refusedFacade = new RecordingFacade();
                MqttClientComponent refused = StartClient(refusedFacade, port, "house", "wrong");
                try
                {
                    Assert.That(WaitForValue(refusedFacade, "State", v => false.Equals(v)), Is.Not.Null, "wrong password refused");
                    Assert.That(refusedFacade.SentOn("State"), Has.No.Member(true));
                }
                finally
                {
                    ComponentRun.Stop(refused);
                }

                RecordingFacade acceptedFacade = new RecordingFacade();
                MqttClientComponent accepted = StartClient(acceptedFacade, port, "house", "secret");
                try
                {
                    Assert.That(WaitForValue(acceptedFacade, "State", v => true.Equals(v)), Is.Not.Null, "known user connected");
                }
                finally
                {
                    ComponentRun.Stop(accepted);
                }
            }
            finally
            {
                ComponentRun.Stop(broker);
            }
        }

        [Test]
        public void BinaryBrokerChannelIsPublishedAsTheBytesOfItsValue()
        {
            RecordingFacade brokerFacade = new RecordingFacade(), clientFacade = new RecordingFacade();
            int port = FreePort();
            MqttBrokerComponent broker = StartBroker(brokerFacade, port, false, BrokerCoding.Double_BitConverter);
            MqttClientComponent client = null;
            try
            {
                client = StartClient(clientFacade, port, "", "", ClientCoding.Double_BitConverter);
                Assert.That(WaitForValue(clientFacade, "State", v => true.Equals(v)), Is.Not.Null, "client connected");

                // The broker publishes the eight bytes of 4.2; the client reads them and multiplies
                // by its factor.
                ComponentRun.Receive(broker, ValueSp, 4.2);
                Assert.That(WaitForValue(clientFacade, ValueSp, v => v is double && Math.Abs((double)v - 42.0) < 1e-9), Is.Not.Null, "client channel got 42");
            }
            finally
            {
                if (client != null)
                {
                    ComponentRun.Stop(client);
                }
                ComponentRun.Stop(broker);
            }
        }

        [Test]
        public void JsonFloatKeepsItsDecimalPointAndABinaryByteIsOneByte()
        {
            System.Globalization.CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // A host whose culture writes a decimal comma.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                Sydefen.ComponentUtils.Mqtt.Helper.EncodeValue(new MqttClientChannel { Topic = Topic, CodingType = ClientCoding.FloatJSON, Factor = 1 }, 21.5, out byte[] json, out string text);
                Assert.That(text, Is.EqualTo("21.5"));
                Assert.That(System.Text.Encoding.UTF8.GetString(json), Is.EqualTo("21.5"));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }

            Sydefen.ComponentUtils.Mqtt.Helper.EncodeValue(new MqttClientChannel { Topic = Topic, CodingType = ClientCoding.ByteBinary, Factor = 1 }, 200, out byte[] raw, out _);
            Assert.That(raw, Is.EqualTo(new byte[] { 200 }));
        }

        [Test]
        public void ChannelSwitchedToRawKeepsOnlyValueAndPayload()
        {
            RecordingFacade facade = new RecordingFacade();
            SharedPropertyBag bag = new SharedPropertyBag();
            bag.CommunicationFacade = facade;
            MqttClientChannelList channels = new MqttClientChannelList();
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate h = (value, timestamp, sp) => { };
            MqttClientChannelList doubleChannel = new MqttClientChannelList();
            doubleChannel.Add("1", new MqttClientChannel { ID = 1, Name = "Kitchen", Topic = Topic, CodingType = ClientCoding.Double_String });
            MqttClientChannelSharedPropertyCandidateListTrimmer.Trim(() => new PPCID(1, 2, 3), bag, h, h, h, h, doubleChannel, channels, new DeviceProfileList(), facade);
            Assert.That(bag.GetSharedPropertyByInternalName("house#kitchen#temperature (Kitchen)_Timestamp"), Is.Not.Null);

            MqttClientChannelList rawChannel = new MqttClientChannelList();
            rawChannel.Add("1", new MqttClientChannel { ID = 1, Name = "Kitchen", Topic = Topic, CodingType = ClientCoding.Raw });
            MqttClientChannelSharedPropertyCandidateListTrimmer.Trim(() => new PPCID(1, 2, 3), bag, h, h, h, h, rawChannel, channels, new DeviceProfileList(), facade);

            List<string> names = new List<string>();
            IEnumerator e = bag.GetEnumerator();
            while (e.MoveNext())
            {
                names.Add(((SharedProperty)e.Current).Name);
            }
            Assert.That(names, Is.EquivalentTo(new[] { "house#kitchen#temperature (Kitchen)_Value", "house#kitchen#temperature (Kitchen)_Payload" }));
        }

        [Test]
        public void ChannelGivenAProfileGetsTriggerAndJsonAndKeepsItsPoints()
        {
            RecordingFacade facade = new RecordingFacade();
            SharedPropertyBag bag = new SharedPropertyBag();
            bag.CommunicationFacade = facade;
            MqttClientChannelList channels = new MqttClientChannelList();
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate h = (value, timestamp, sp) => { };
            DeviceProfileList profiles = new DeviceProfileList();
            profiles.Add("1", new DeviceProfile { ID = 1, ProfileId = "sensor", Name = "humidity" });
            MqttClientChannelList plain = new MqttClientChannelList();
            plain.Add("1", new MqttClientChannel { ID = 1, Name = "Kitchen", Topic = Topic, CodingType = ClientCoding.Double_String });
            MqttClientChannelSharedPropertyCandidateListTrimmer.Trim(() => new PPCID(1, 2, 3), bag, h, h, h, h, plain, channels, profiles, facade);

            MqttClientChannelList withProfile = new MqttClientChannelList();
            withProfile.Add("1", new MqttClientChannel { ID = 1, Name = "Kitchen", Topic = Topic, CodingType = ClientCoding.Double_String, ProfileId = "sensor" });
            MqttClientChannelSharedPropertyCandidateListTrimmer.Trim(() => new PPCID(1, 2, 3), bag, h, h, h, h, withProfile, channels, profiles, facade);

            Assert.That(bag.GetSharedPropertyByInternalName("house#kitchen#temperature (Kitchen)_TriggerPayloadFileds"), Is.Not.Null);
            Assert.That(bag.GetSharedPropertyByInternalName("house#kitchen#temperature (Kitchen)_FieldsCurrentJson"), Is.Not.Null);
            // The channel's own points stay on their nets.
            Assert.That(facade.DeletedFromNet, Is.Empty);
        }

        [Test]
        public void BrokerChannelRenamedOntoAnotherProfileKeepsItsTriggerAndJsonPoints()
        {
            RecordingFacade net = new RecordingFacade();
            // The trimmer takes removed field points off the net through the runtime's facade.
            ComponentCommunicationFacade.Singleton = net;
            DeviceProfileList profiles = new DeviceProfileList();
            profiles.Add("1", new DeviceProfile { ID = 1, ProfileId = "sensor", Name = "humidity" });
            profiles.Add("2", new DeviceProfile { ID = 2, ProfileId = "meter", Name = "power" });
            profiles.Add("3", new DeviceProfile { ID = 3, ProfileId = "meter", Name = "energy" });
            MqttBrokerChannelList channels = new MqttBrokerChannelList();
            channels.Add("1", new MqttBrokerChannel { ID = 1, Name = "Kitchen", Topic = Topic, CodingType = BrokerCoding.Json, ProfileId = "sensor" });
            MqttBrokerComponent broker = ComponentRun.Start(new MqttBrokerComponent(), net, configure: c =>
            {
                c.ConnectToRTConfigDataStore(_Store.Manager);
                c.SetValue("PayloadProfiles", profiles);
                c.SetValue("Channels", channels);
            });
            try
            {
                var trigger = broker.SharedProperties.GetSharedPropertyByInternalName("house#kitchen#temperature (Kitchen)_TriggerPayloadFileds").SPID;
                var json = broker.SharedProperties.GetSharedPropertyByInternalName("house#kitchen#temperature (Kitchen)_FieldsCurrentJson").SPID;

                // The channel is renamed and gets a profile of two fields in the same edit.
                MqttBrokerChannelList edited = new MqttBrokerChannelList();
                edited.Add("1", new MqttBrokerChannel { ID = 1, Name = "Hall", Topic = Topic, CodingType = BrokerCoding.Json, ProfileId = "meter" });
                ComponentRun.Set(broker, "Channels", edited);

                Assert.That(broker.SharedProperties.GetSharedPropertyByInternalName("house#kitchen#temperature (Hall)_TriggerPayloadFileds")?.SPID, Is.EqualTo(trigger));
                Assert.That(broker.SharedProperties.GetSharedPropertyByInternalName("house#kitchen#temperature (Hall)_FieldsCurrentJson")?.SPID, Is.EqualTo(json));
            }
            finally
            {
                ComponentRun.Stop(broker);
                ComponentCommunicationFacade.Singleton = null;
            }
        }

        [Test]
        public void BrokerChannelGivenAProfileGetsTriggerAndJson()
        {
            RecordingFacade net = new RecordingFacade();
            DeviceProfileList profiles = new DeviceProfileList();
            profiles.Add("1", new DeviceProfile { ID = 1, ProfileId = "sensor", Name = "humidity" });
            MqttBrokerChannelList channels = new MqttBrokerChannelList();
            channels.Add("1", new MqttBrokerChannel { ID = 1, Name = "Kitchen", Topic = Topic, CodingType = BrokerCoding.Json });
            MqttBrokerComponent broker = ComponentRun.Start(new MqttBrokerComponent(), net, configure: c =>
            {
                c.ConnectToRTConfigDataStore(_Store.Manager);
                c.SetValue("PayloadProfiles", profiles);
                c.SetValue("Channels", channels);
            });
            try
            {
                MqttBrokerChannelList edited = new MqttBrokerChannelList();
                edited.Add("1", new MqttBrokerChannel { ID = 1, Name = "Kitchen", Topic = Topic, CodingType = BrokerCoding.Json, ProfileId = "sensor" });
                ComponentRun.Set(broker, "Channels", edited);

                Assert.That(broker.SharedProperties.GetSharedPropertyByInternalName("house#kitchen#temperature (Kitchen)_TriggerPayloadFileds"), Is.Not.Null);
                Assert.That(broker.SharedProperties.GetSharedPropertyByInternalName("house#kitchen#temperature (Kitchen)_FieldsCurrentJson"), Is.Not.Null);
            }
            finally
            {
                ComponentRun.Stop(broker);
            }
        }
    }
}
