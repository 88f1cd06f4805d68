using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MQTTnet;
using MQTTnet.Client.Receiving;
using MQTTnet.Server;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.MqttBridge;
using Sydefen.Definitions.MqttBridge;
using Sydefen.Definitions.MqttClient;

namespace Component.Tests
{
    /// <summary>
    /// The MQTT bridge as the runtime drives it: two brokers on loopback, a bridged topic, a
    /// message published on broker A reaches broker B through the bridge's client B.
    /// </summary>
    [TestFixture]
    public class MqttBridgeTests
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
            public string Topic;
            public string Payload;

            public Task HandleApplicationMessageReceivedAsync(MqttApplicationMessageReceivedEventArgs e)
            {
                Topic = e.ApplicationMessage.Topic;
                Payload = Encoding.UTF8.GetString(e.ApplicationMessage.Payload);
                Received.Release();
                return Task.FromResult(0);
            }
        }

        private static IMqttServer StartBroker(out int port, SubscribedHandler subscriptions, ReceivedHandler received)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            IMqttServer broker = new MqttFactory().CreateMqttServer();
            broker.ClientSubscribedTopicHandler = subscriptions;
            broker.ApplicationMessageReceivedHandler = received;
            broker.StartAsync(new MqttServerOptionsBuilder().WithDefaultEndpoint()
                .WithDefaultEndpointBoundIPAddress(IPAddress.Loopback).WithDefaultEndpointPort(port).Build()).Wait();
            return broker;
        }

        [Test]
        public void MessageOnBrokerAIsPublishedOnBrokerB()
        {
            SubscribedHandler subscribedA = new SubscribedHandler(), subscribedB = new SubscribedHandler();
            ReceivedHandler receivedA = new ReceivedHandler(), receivedB = new ReceivedHandler();
            int portA, portB;
            IMqttServer brokerA = StartBroker(out portA, subscribedA, receivedA);
            IMqttServer brokerB = StartBroker(out portB, subscribedB, receivedB);

            const string topic = "house/kitchen/temperature";
            MqttBridgeChannelList channels = new MqttBridgeChannelList();
            channels.Add("1", new MqttBridgeChannel { ID = 1, Name = topic, Topic = topic });
            MqttBridgeComponent bridge = ComponentRun.Start(new MqttBridgeComponent(), new RecordingFacade(), configure: c =>
            {
                c.SetValue("Channels", channels);
                c.SetValue("ConnectionA", new MqttClientConnectionConfig { Server = "127.0.0.1", Port = portA, ClientId = "bridge-a" });
                c.SetValue("ConnectionB", new MqttClientConnectionConfig { Server = "127.0.0.1", Port = portB, ClientId = "bridge-b" });
                c.SetValue("DriverOnOff", true);
            });
            try
            {
                bridge.SendValuesAfterAllComponentsAreTurnedOn();
                Assert.That(subscribedA.Subscribed.WaitOne(15000), Is.True, "client A subscribed");
                Assert.That(subscribedB.Subscribed.WaitOne(15000), Is.True, "client B subscribed");

                brokerA.PublishAsync(new MqttApplicationMessage { Topic = topic, Payload = Encoding.UTF8.GetBytes("21.5") }).Wait();

                Assert.That(receivedB.Received.WaitOne(15000), Is.True, "published on B");
                Assert.That(receivedB.Topic, Is.EqualTo(topic));
                Assert.That(receivedB.Payload, Is.EqualTo("21.5"));
            }
            finally
            {
                ComponentRun.Stop(bridge);
                brokerA.StopAsync().Wait();
                brokerB.StopAsync().Wait();
            }
        }

        [Test]
        public void UptimesAreSentWhenBothClientsConnectTheFirstTime()
        {
            SubscribedHandler subscribedA = new SubscribedHandler(), subscribedB = new SubscribedHandler();
            int portA, portB;
            IMqttServer brokerA = StartBroker(out portA, subscribedA, new ReceivedHandler());
            IMqttServer brokerB = StartBroker(out portB, subscribedB, new ReceivedHandler());

            MqttBridgeChannelList channels = new MqttBridgeChannelList();
            channels.Add("1", new MqttBridgeChannel { ID = 1, Name = "kitchen", Topic = "house/kitchen" });
            RecordingFacade facade = new RecordingFacade();
            MqttBridgeComponent bridge = ComponentRun.Start(new MqttBridgeComponent(), facade, configure: c =>
            {
                c.SetValue("Channels", channels);
                c.SetValue("ConnectionA", new MqttClientConnectionConfig { Server = "127.0.0.1", Port = portA, ClientId = "bridge-a" });
                c.SetValue("ConnectionB", new MqttClientConnectionConfig { Server = "127.0.0.1", Port = portB, ClientId = "bridge-b" });
                c.SetValue("DriverOnOff", true);
            });
            try
            {
                bridge.SendValuesAfterAllComponentsAreTurnedOn();
                Assert.That(subscribedA.Subscribed.WaitOne(15000), Is.True, "client A subscribed");
                Assert.That(subscribedB.Subscribed.WaitOne(15000), Is.True, "client B subscribed");

                // The uptimes are sent once a second after the connect; 3 s leave room for two.
                Thread.Sleep(3000);
                Assert.That(facade.SentOn("UptimeA").FindAll(v => v is TimeSpan), Is.Not.Empty, "uptime of client A");
                Assert.That(facade.SentOn("UptimeB").FindAll(v => v is TimeSpan), Is.Not.Empty, "uptime of client B");
                Assert.That(facade.SentOn("Uptime").FindAll(v => v is TimeSpan), Is.Not.Empty, "uptime of the bridge");
            }
            finally
            {
                ComponentRun.Stop(bridge);
                brokerA.StopAsync().Wait();
                brokerB.StopAsync().Wait();
            }
        }
    }
}
