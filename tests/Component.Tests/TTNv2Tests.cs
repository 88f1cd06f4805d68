using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MQTTnet;
using MQTTnet.Server;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.TTNv2;
using Sydefen.Definitions;
using Sydefen.Definitions.TTN;
using Sydefen.Definitions.TTNv2;

namespace Component.Tests
{
    /// <summary>
    /// The The Things Network v2 component as the runtime drives it: an application's MQTT access
    /// (a broker on loopback in place of the network's), a device configured in the editor, an
    /// uplink published on the device's topic reaches the device's data points.
    /// </summary>
    [TestFixture]
    public class TTNv2Tests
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

        [Test]
        public void UplinkOfTheDeviceIsSentOnItsDataPoints()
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

            RecordingFacade facade = new RecordingFacade();
            Semaphore serialSent = new Semaphore(0, 100);
            facade.ValueSent += (name, value) => { if (name == "Sensor1_TTNSerial") serialSent.Release(); };
            TTNv2ChannelList devices = new TTNv2ChannelList();
            devices.Add("1", new TTNv2Channel { ID = 1, Name = "Sensor1", DeviceId = "sensor1" });
            TTNv2Component ttn = ComponentRun.Start(new TTNv2Component(), facade, configure: c =>
            {
                c.SetValue("Channels", devices);
                c.SetValue("Connection", new TTNConnectionConfig
                {
                    Server = "127.0.0.1",
                    Port = port,
                    ClientId = "sydefen-test",
                    ApplicationId = "app1",
                    ApplicationAccessKey = Crypto.EncryptStringAES("secret", "AES_KEY_PLACEHOLDER", null),
                });
                c.SetValue("DriverOnOff", true);
            });
            try
            {
                ttn.SendValuesAfterAllComponentsAreTurnedOn();
                Assert.That(subscriptions.Subscribed.WaitOne(15000), Is.True, "subscribed: " + string.Join(" | ", facade.SentOn("Debug")));

                const string uplink = "{\"app_id\":\"app1\",\"dev_id\":\"sensor1\",\"hardware_serial\":\"0011223344556677\",\"port\":2,\"counter\":7}";
                broker.PublishAsync(new MqttApplicationMessage { Topic = "app1/devices/sensor1/up", Payload = Encoding.UTF8.GetBytes(uplink) }).Wait();

                Assert.That(serialSent.WaitOne(15000), Is.True, "serial sent: " + string.Join(" | ", facade.SentOn("Debug")));
                Assert.That(facade.SentOn("Sensor1_TTNSerial"), Is.EqualTo(new object[] { "0011223344556677" }));
                Assert.That(facade.SentOn("Sensor1_Value"), Is.EqualTo(new object[] { uplink }));
            }
            finally
            {
                ComponentRun.Stop(ttn);
                broker.StopAsync().Wait();
            }
        }
    }
}
