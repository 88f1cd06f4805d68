using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MQTTnet;
using MQTTnet.Client.Receiving;
using MQTTnet.Server;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.TTN;
using Sydefen.Definitions;
using Sydefen.Definitions.TTN;

namespace Component.Tests
{
    /// <summary>
    /// The The Things Network component as the runtime drives it: an application's MQTT access
    /// (a broker on loopback in place of the network's), a device topic configured in the
    /// editor, an uplink published on it.
    /// </summary>
    [TestFixture]
    public class TTNTests
    {
        private sealed class SubscribedHandler : IMqttServerClientSubscribedTopicHandler
        {
            public readonly Semaphore Subscribed = new Semaphore(0, 100);

            public Task HandleClientSubscribedTopicAsync(MqttServerClientSubscribedTopicEventArgs e)
            {
                Subscribed.Release();
                return Task.FromResult(0);
            }
        }

        private sealed class ReceivedHandler : IMqttApplicationMessageReceivedHandler
        {
            public readonly Semaphore Received = new Semaphore(0, 100);
            public string Payload;

            public Task HandleApplicationMessageReceivedAsync(MqttApplicationMessageReceivedEventArgs e)
            {
                Payload = Encoding.UTF8.GetString(e.ApplicationMessage.Payload);
                Received.Release();
                return Task.FromResult(0);
            }
        }

        /// <summary>
        /// Starts a broker on loopback and the component with the one channel, and waits until the
        /// component has subscribed the channel's topic.
        /// </summary>
        private static TTNComponent StartWithChannel(TTNChannel channel, RecordingFacade facade, ReceivedHandler received, out IMqttServer broker)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            broker = new MqttFactory().CreateMqttServer();
            SubscribedHandler subscriptions = new SubscribedHandler();
            broker.ClientSubscribedTopicHandler = subscriptions;
            broker.ApplicationMessageReceivedHandler = received;
            broker.StartAsync(new MqttServerOptionsBuilder().WithDefaultEndpoint()
                .WithDefaultEndpointBoundIPAddress(IPAddress.Loopback).WithDefaultEndpointPort(port).Build()).Wait();

            TTNChannelList channels = new TTNChannelList();
            channels.Add("1", channel);
            TTNComponent ttn = ComponentRun.Start(new TTNComponent(), facade, configure: c =>
            {
                c.SetValue("Channels", channels);
                c.SetValue("Connection", new TTNConnectionConfig
                {
                    Server = "127.0.0.1",
                    Port = port,
                    ClientId = "sydefen-test",
                    ApplicationId = "app1",
                    ApplicationAccessKey = Crypto.EncryptStringAES("secret", "ENCRYPTION_KEY_PLACEHOLDER", null),
                });
                c.SetValue("DriverOnOff", true);
            });
            ttn.SendValuesAfterAllComponentsAreTurnedOn();
            Assert.That(subscriptions.Subscribed.WaitOne(15000), Is.True, "subscribed: " + string.Join(" | ", facade.SentOn("Debug")));
            return ttn;
        }

        [Test]
        public void NegativeUplinkOnAnInt16ChannelIsSentAsItsValueTimesTheFactor()
        {
            const string topic = "app1/devices/sensor1/up/offset";
            RecordingFacade facade = new RecordingFacade();
            Semaphore valueSent = new Semaphore(0, 100);
            string valueSp = HelperFunctions.GetSpNameFromChannelName("Offset", topic, "_Value");
            facade.ValueSent += (name, value) => { if (name == valueSp) valueSent.Release(); };
            TTNComponent ttn = StartWithChannel(new TTNChannel { ID = 1, Name = "Offset", Topic = topic, CodingType = CodingTypes.Int16, Factor = 10 },
                facade, new ReceivedHandler(), out IMqttServer broker);
            try
            {
                broker.PublishAsync(new MqttApplicationMessage { Topic = topic, Payload = Encoding.UTF8.GetBytes("-30") }).Wait();

                Assert.That(valueSent.WaitOne(15000), Is.True, "value sent: " + string.Join(" | ", facade.SentOn("Debug")));
                Assert.That(facade.SentOn(valueSp)[0], Is.EqualTo((short)-300));
            }
            finally
            {
                ComponentRun.Stop(ttn);
                broker.StopAsync().Wait();
            }
        }

        [Test]
        public void FloatWrittenOnAMachineWithACommaCultureIsPublishedWithADot()
        {
            const string topic = "app1/devices/heater1/down/setpoint";
            ReceivedHandler received = new ReceivedHandler();
            RecordingFacade facade = new RecordingFacade();
            TTNComponent ttn = StartWithChannel(new TTNChannel { ID = 1, Name = "Setpoint", Topic = topic, CodingType = CodingTypes.Float, Factor = 10 },
                facade, received, out IMqttServer broker);
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                ComponentRun.Receive(ttn, HelperFunctions.GetSpNameFromChannelName("Setpoint", topic, "_Value"), 21.5f);
                Thread.CurrentThread.CurrentCulture = culture;

                Assert.That(received.Received.WaitOne(15000), Is.True, "published: " + string.Join(" | ", facade.SentOn("Debug")));
                Assert.That(received.Payload, Is.EqualTo("2.15"));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
                ComponentRun.Stop(ttn);
                broker.StopAsync().Wait();
            }
        }

        [Test]
        public void UplinkOnTheDevicesTopicIsSentAsItsValueTimesTheFactor()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            IMqttServer broker = new MqttFactory().CreateMqttServer();
            SubscribedHandler subscriptions = new SubscribedHandler();
            broker.ClientSubscribedTopicHandler = subscriptions;
            broker.StartAsync(new MqttServerOptionsBuilder().WithDefaultEndpoint()
                .WithDefaultEndpointBoundIPAddress(IPAddress.Loopback).WithDefaultEndpointPort(port).Build()).Wait();

            const string topic = "app1/devices/sensor1/up/temperature";
            RecordingFacade facade = new RecordingFacade();
            Semaphore valueSent = new Semaphore(0, 100);
            string valueSp = HelperFunctions.GetSpNameFromChannelName("Temperature", topic, "_Value");
            facade.ValueSent += (name, value) => { if (name == valueSp) valueSent.Release(); };
            TTNChannelList channels = new TTNChannelList();
            channels.Add("1", new TTNChannel { ID = 1, Name = "Temperature", Topic = topic, CodingType = CodingTypes.Double, Factor = 0.1 });
            TTNComponent ttn = ComponentRun.Start(new TTNComponent(), facade, configure: c =>
            {
                c.SetValue("Channels", channels);
                c.SetValue("Connection", new TTNConnectionConfig
                {
                    Server = "127.0.0.1",
                    Port = port,
                    ClientId = "sydefen-test",
                    ApplicationId = "app1",
                    ApplicationAccessKey = Crypto.EncryptStringAES("secret", "ENCRYPTION_KEY_PLACEHOLDER", null),
                });
                c.SetValue("DriverOnOff", true);
            });
            try
            {
                ttn.SendValuesAfterAllComponentsAreTurnedOn();
                Assert.That(subscriptions.Subscribed.WaitOne(15000), Is.True, "subscribed: " + string.Join(" | ", facade.SentOn("Debug")));

                broker.PublishAsync(new MqttApplicationMessage { Topic = topic, Payload = Encoding.UTF8.GetBytes("215") }).Wait();

                Assert.That(valueSent.WaitOne(15000), Is.True, "value sent: " + string.Join(" | ", facade.SentOn("Debug")));
                Assert.That((double)facade.SentOn(valueSp)[0], Is.EqualTo(21.5).Within(1e-9));
            }
            finally
            {
                ComponentRun.Stop(ttn);
                broker.StopAsync().Wait();
            }
        }
    }
}
