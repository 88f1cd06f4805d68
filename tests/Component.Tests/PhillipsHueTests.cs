using System.Threading;
using NUnit.Framework;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentProvider.Components.PhillipsHue;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.PhillipsHue;
using ComponentUtils.Tests;

namespace Component.Tests
{
    /// <summary>
    /// The Hue component as the runtime drives it, against a bridge peer on this machine that
    /// answers the REST API: the lamp's state reported by the bridge is sent on the lamp's status
    /// data point, and a lamp switched off on its data point is sent to the bridge.
    /// </summary>
    [TestFixture]
    public class PhillipsHueTests
    {
        [Test]
        public void LampStateOfTheBridgeIsSentAndASwitchReachesTheBridge()
        {
            using (HttpPeer bridge = new HttpPeer((method, path, body) =>
            {
                if (path.StartsWith("/api/user/lights/1/state"))
                {
                    return HttpPeer.Answer(200, "[{\"success\":{\"/lights/1/state/on\":false}}]");
                }
                if (path.StartsWith("/api/user/lights"))
                {
                    return HttpPeer.Answer(200, "{\"1\":{\"name\":\"Desk\",\"type\":\"Extended color light\",\"modelid\":\"LCT001\",\"state\":{\"on\":true,\"bri\":254,\"hue\":0,\"sat\":0,\"xy\":[0.3,0.3],\"ct\":300,\"reachable\":true,\"colormode\":\"xy\",\"alert\":\"none\",\"effect\":\"none\"}}}");
                }
                if (path.StartsWith("/api/user/config"))
                {
                    return HttpPeer.Answer(200, "{\"name\":\"Hue bridge\"}");
                }
                return HttpPeer.Answer(200, "{}");
            }))
            {
                RecordingFacade facade = new RecordingFacade();
                Semaphore stateSent = new Semaphore(0, 1000);
                facade.ValueSent += (name, value) => { if (name == "Desk#SP_NAME_SUFFIX_ONOFF_STATUS") stateSent.Release(); };
                PhillipsHueComponent component = ComponentRun.Start(new PhillipsHueComponent(), facade, configure: c =>
                {
                    ComponentRun.Set(c, "Server", "127.0.0.1:" + bridge.Port);
                    ComponentRun.Set(c, "User", "user");
                    // The editor hands the list on with the bridge it was read from.
                    PhillipsHueChannelList channels = new PhillipsHueChannelList() { ServerData = new PhillipsHueServerData("127.0.0.1:" + bridge.Port, 3000, "user") };
                    channels.AddCandidate(new PhillipsHueChannel() { ID = 1, Number = 1, Name = "Desk", SupportColor = true });
                    ComponentRun.Set(c, "Channels", channels);
                });
                try
                {
                    ComponentRun.Receive(component, "DriverOnOff", true);
                    Assert.That(stateSent.WaitOne(20000), Is.True, "lamp state sent: " + string.Join(" | ", bridge.Received));
                    Assert.That(facade.SentOn("Desk#SP_NAME_SUFFIX_ONOFF_STATUS")[0], Is.EqualTo(true));

                    ComponentRun.Receive(component, "Desk#ONOFF", false);
                    Assert.That(SpinWait.SpinUntil(() => bridge.Received.Exists(r => r.StartsWith("PUT /api/user/lights/1/state") && r.Replace(" ", "").Contains("\"on\":false")), 20000), Is.True,
                        "switched off at the bridge: " + string.Join(" | ", bridge.Received));
                }
                finally
                {
                    ComponentRun.Stop(component);
                }
            }
        }

        private static PPCID GetID()
        {
            return new PPCID(1, 2, 3);
        }

        private static PhillipsHueSensorList Thermometer(string name)
        {
            PhillipsHueSensorList sensors = new PhillipsHueSensorList();
            sensors.AddCandidate(new PhillipsHueSensor() { ID = 5, Number = 5, Name = name, SensorType = SensorTypes.ZLLTemperature });
            return sensors;
        }

        [Test]
        public void RenamedSensorTakesItsCommonPointsAlong()
        {
            RecordingFacade facade = new RecordingFacade();
            SharedPropertyBag bag = new SharedPropertyBag();
            bag.CommunicationFacade = facade;
            PhillipsHueSensorList sensors = new PhillipsHueSensorList();
            PhillipsHueSensorSharedPropertyCandidateListTrimmer.Trim(GetID, bag, Thermometer("Hall"), sensors, facade);
            Assert.That(bag.ExistSharedProperty("Hall#SpNameSuffixSensorCommonModelId"), Is.True);

            PhillipsHueSensorSharedPropertyCandidateListTrimmer.Trim(GetID, bag, Thermometer("Floor"), sensors, facade);

            Assert.That(bag.ExistSharedProperty("Floor#SpNameSuffixSensorCommonModelId"), Is.True);
            Assert.That(bag.ExistSharedProperty("Hall#SpNameSuffixSensorCommonModelId"), Is.False);
        }
    }
}
