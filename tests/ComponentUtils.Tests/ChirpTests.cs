using System;
using System.Net;
using System.Reflection;
using NUnit.Framework;
using Sydefen.ComponentUtils.Chirp;
using Sydefen.Definitions.Chirp;

namespace ComponentUtils.Tests
{
    /// <summary>
    /// The Chirp HTTP integration as the network server reaches it: an event posted to its local
    /// port with the event type in the query.
    /// </summary>
    [TestFixture]
    public class ChirpTests
    {
        [Test]
        public void APostedUplinkIsRaisedAsADeviceEvent()
        {
            int port = ClageTests.FreePort();

            Type type = typeof(ChirpWrapper).Assembly.GetType("Sydefen.ComponentUtils.Chirp.ChirpIntegrationHttp");
            object http = Activator.CreateInstance(type, new Connection { LocalPort = port });
            ChirpDeviceMessageEventArgs received = null;
            type.GetEvent("OnDeviceEvent").AddEventHandler(http, new ChirpDeviceMessageEventDelegate(args => received = args));
            Assert.That(type.GetMethod("Init").Invoke(http, new object[] { new ChirpDeviceList() }), Is.True);
            try
            {
                string body = "{\"deviceInfo\":{\"applicationId\":\"app-1\",\"devEui\":\"0101010101010101\"},\"fPort\":2}";
                using (WebClient client = new WebClient())
                {
                    client.UploadString("http://127.0.0.1:" + port + "/?event=up", body);
                }

                Assert.That(received, Is.Not.Null);
                Assert.That(received.topic, Is.EqualTo("application/app-1/device/0101010101010101/event/up"));
                Assert.That(received.appId, Is.EqualTo("app-1"));
                Assert.That(received.deviceId, Is.EqualTo("0101010101010101"));
                Assert.That(received.message, Is.EqualTo(body));
            }
            finally
            {
                type.GetMethod("StopListening", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(http, null);
            }
        }
    }
}
