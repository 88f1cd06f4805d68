using System.Collections;
using System.Collections.Generic;
using System.Threading;
using NUnit.Framework;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentProvider.Components.ZigbeeLightLink;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.ZigbeeLightLink;
using ComponentUtils.Tests;

namespace Component.Tests
{
    /// <summary>
    /// The Zigbee Light Link component as the runtime drives it, against a gateway peer on this
    /// machine that answers the REST API (configuration, lights, groups, sensors): the lamp's state
    /// reported by the gateway is sent on the lamp's shared properties, and a lamp switched off on
    /// its data point is sent to the gateway as the lamp's new state.
    /// </summary>
    [TestFixture]
    public class ZigbeeLightLinkTests
    {
        [Test]
        public void LampStateOfTheGatewayIsSentAndASwitchReachesTheGateway()
        {
            using (HttpPeer gateway = new HttpPeer((method, path, body) =>
            {
                if (path.StartsWith("/api/key/config"))
                {
                    return HttpPeer.Answer(200, "{\"name\":\"deCONZ\",\"ipaddress\":\"127.0.0.1\"}");
                }
                if (path.StartsWith("/api/key/lights/1/state"))
                {
                    return HttpPeer.Answer(200, "[{\"success\":{\"/lights/1/state/on\":false}}]");
                }
                if (path.StartsWith("/api/key/lights"))
                {
                    return HttpPeer.Answer(200, "{\"1\":{\"name\":\"Desk\",\"type\":\"Extended color light\",\"state\":{\"on\":true,\"bri\":254,\"hue\":0,\"sat\":0,\"xy\":[0.3,0.3],\"ct\":300,\"reachable\":true,\"colormode\":\"xy\",\"alert\":\"none\",\"effect\":\"none\"}}}");
                }
                return HttpPeer.Answer(200, "{}");
            }))
            {
                RecordingFacade facade = new RecordingFacade();
                Semaphore stateSent = new Semaphore(0, 1000);
                facade.ValueSent += (name, value) => { if (name == "Desk#SpNameSuffixOnOffStatus") stateSent.Release(); };
                ZigbeeLightLinkComponent component = ComponentRun.Start(new ZigbeeLightLinkComponent(), facade, configure: c =>
                {
                    ComponentRun.Set(c, "Connection", new ConnectionConfig() { deConzServer = "127.0.0.1", deConzPort = gateway.Port, deConzUserKey = "key" });
                    ZigbeeLightLinkChannelList channels = new ZigbeeLightLinkChannelList();
                    channels.AddCandidate(new ZigbeeLightLinkChannel() { ID = 1, Number = 1, Name = "Desk" });
                    ComponentRun.Set(c, "Channels", channels);
                    // One poll at the start only: a later poll of this gateway, which always reports
                    // the lamp on, could take back the off command before it is sent.
                    c._Property_UpdateInterval = 3600;
                });
                try
                {
                    ComponentRun.Receive(component, "SpDriverOnOff", true);
                    Assert.That(stateSent.WaitOne(60000), Is.True, "lamp state sent");
                    Assert.That(facade.SentOn("Desk#SpNameSuffixOnOffStatus")[0], Is.EqualTo(true));
                    // The start's first poll (lights, groups, then sensors) ends before the off
                    // command, so that its report of the lamp on cannot overtake the command.
                    Assert.That(SpinWait.SpinUntil(() => gateway.Received.Exists(r => r.StartsWith("GET /api/key/sensors")), 60000), Is.True, "first poll");

                    ComponentRun.Receive(component, "Desk#SpNameSuffixOnOff", false);
                    Assert.That(SpinWait.SpinUntil(() => gateway.Received.Exists(r => r.StartsWith("PUT /api/key/lights/1/state") && r.Replace(" ", "").Contains("\"on\":false")), 60000), Is.True,
                        "switched off at the gateway: " + string.Join(" | ", gateway.Received));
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

        private static List<string> Names(ISharedPropertyBag bag)
        {
            List<string> names = new List<string>();
            IEnumerator e = bag.GetEnumerator();
            while (e.MoveNext())
            {
                names.Add(((SharedProperty)e.Current).Name);
            }
            return names;
        }

        private static void TrimLamps(SharedPropertyBag bag, ZigbeeLightLinkChannelList oldList, params ZigbeeLightLinkChannel[] lamps)
        {
            ZigbeeLightLinkChannelList newList = new ZigbeeLightLinkChannelList();
            foreach (ZigbeeLightLinkChannel lamp in lamps)
            {
                newList.AddCandidate(lamp);
            }
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate h = (value, timestamp, sp) => { };
            ZigbeeLightLinkChannelSharedPropertyCandidateListTrimmer.Trim(GetID, bag, h, h, h, h, h, h, h, h, h, h, h, h, newList, oldList, bag.CommunicationFacade);
        }

        private static void TrimSensors(SharedPropertyBag bag, ZigbeeLightLinkSensorList oldList, params ZigbeeLightLinkSensor[] sensors)
        {
            ZigbeeLightLinkSensorList newList = new ZigbeeLightLinkSensorList();
            foreach (ZigbeeLightLinkSensor sensor in sensors)
            {
                newList.AddCandidate(sensor);
            }
            ZigbeeLightLinkSensorSharedPropertyCandidateListTrimmer.Trim(GetID, bag, newList, oldList, bag.CommunicationFacade);
        }

        [Test]
        public void ALampWhoseColourSupportChangesKeepsItsPointsAndGetsTheColourOnes()
        {
            SharedPropertyBag bag = new SharedPropertyBag() { CommunicationFacade = new RecordingFacade() };
            ZigbeeLightLinkChannelList lamps = new ZigbeeLightLinkChannelList();
            TrimLamps(bag, lamps, new ZigbeeLightLinkChannel() { ID = 1, Number = 1, Name = "Desk", LampName = "Desk" });
            Assert.That(bag.ExistSharedProperty("Desk#SpNameSuffixHue"), Is.False);

            TrimLamps(bag, lamps, new ZigbeeLightLinkChannel() { ID = 1, Number = 1, Name = "Desk", LampName = "Desk", SupportColor = true });

            Assert.That(bag.ExistSharedProperty("Desk#SpNameSuffixOnOff"), Is.True, string.Join(", ", Names(bag)));
            Assert.That(bag.ExistSharedProperty("Desk#SpNameSuffixHue"), Is.True);
        }

        [Test]
        public void ALampRenamedToTheNameOfADeletedLampTakesItsOwnPointsAlong()
        {
            SharedPropertyBag bag = new SharedPropertyBag() { CommunicationFacade = new RecordingFacade() };
            ZigbeeLightLinkChannelList lamps = new ZigbeeLightLinkChannelList();
            TrimLamps(bag, lamps,
                new ZigbeeLightLinkChannel() { ID = 1, Number = 1, Name = "Desk", LampName = "Desk" },
                new ZigbeeLightLinkChannel() { ID = 2, Number = 2, Name = "Hall", LampName = "Hall" });
            SharedProperty hallOnOff = bag.GetSharedPropertyByInternalName("Hall#SpNameSuffixOnOff");
            int pointsOfOneLamp = Names(bag).Count / 2;

            TrimLamps(bag, lamps, new ZigbeeLightLinkChannel() { ID = 2, Number = 2, Name = "Desk", LampName = "Desk" });

            Assert.That(bag.GetSharedPropertyByInternalName("Desk#SpNameSuffixOnOff"), Is.SameAs(hallOnOff), string.Join(", ", Names(bag)));
            Assert.That(Names(bag), Has.Count.EqualTo(pointsOfOneLamp).And.All.StartsWith("Desk#"));
        }

        [Test]
        public void ARenamedTemperatureSensorTakesItsPointAlong()
        {
            SharedPropertyBag bag = new SharedPropertyBag() { CommunicationFacade = new RecordingFacade() };
            ZigbeeLightLinkSensorList sensors = new ZigbeeLightLinkSensorList();
            TrimSensors(bag, sensors, new ZigbeeLightLinkSensor() { ID = 5, Number = 5, Name = "Hall", SensorType = SensorTypes.ZHATemperature });
            SharedProperty temperature = bag.GetSharedPropertyByInternalName("Hall#SpNameSuffixSensorZhaTemperature_Temperature");
            Assert.That(temperature, Is.Not.Null);

            TrimSensors(bag, sensors, new ZigbeeLightLinkSensor() { ID = 5, Number = 5, Name = "Kitchen", SensorType = SensorTypes.ZHATemperature });

            Assert.That(bag.GetSharedPropertyByInternalName("Kitchen#SpNameSuffixSensorZhaTemperature_Temperature"), Is.SameAs(temperature), string.Join(", ", Names(bag)));
        }

        [Test]
        public void ASwitchRenamedWhileItGetsAButtonMoreHasAllItsPointsUnderTheNewName()
        {
            SharedPropertyBag bag = new SharedPropertyBag() { CommunicationFacade = new RecordingFacade() };
            ZigbeeLightLinkSensorList sensors = new ZigbeeLightLinkSensorList();
            TrimSensors(bag, sensors, new ZigbeeLightLinkSensor() { ID = 7, Number = 7, Name = "Wall", SensorType = SensorTypes.ZHASwitch, NumberOfButtons = 1, NumberOfSwitchesPerButton = 1 });
            int pointsWithOneButton = Names(bag).Count;

            ZigbeeLightLinkSensor door = new ZigbeeLightLinkSensor() { ID = 7, Number = 7, Name = "Door", SensorType = SensorTypes.ZHASwitch, NumberOfButtons = 2, NumberOfSwitchesPerButton = 1 };
            TrimSensors(bag, sensors, door);

            Assert.That(Names(bag), Has.All.StartsWith("Door#"));
            Assert.That(bag.ExistSharedProperty(HelperFunctions.GetSensorSpName(door, "SpNameSuffixSensorZhaSwitch_SwitchOn", 2, 1)), Is.True);
            Assert.That(bag.ExistSharedProperty(HelperFunctions.GetSensorSpName(door, "SpNameSuffixManufacturerName")), Is.True);
            Assert.That(Names(bag), Has.Count.EqualTo(pointsWithOneButton + 21));
        }

        [Test]
        public void ASensorWhoseTypeChangesGetsThePointsOfItsNewType()
        {
            SharedPropertyBag bag = new SharedPropertyBag() { CommunicationFacade = new RecordingFacade() };
            ZigbeeLightLinkSensorList sensors = new ZigbeeLightLinkSensorList();
            TrimSensors(bag, sensors, new ZigbeeLightLinkSensor() { ID = 3, Number = 3, Name = "Hall", SensorType = SensorTypes.ZHATemperature });

            TrimSensors(bag, sensors, new ZigbeeLightLinkSensor() { ID = 3, Number = 3, Name = "Hall", SensorType = SensorTypes.ZHAHumidity });

            Assert.That(bag.ExistSharedProperty("Hall#SpNameSuffixSensorZha_Humidity_Humidity"), Is.True, string.Join(", ", Names(bag)));
            Assert.That(bag.ExistSharedProperty("Hall#SpNameSuffixSensorZhaTemperature_Temperature"), Is.False);
            Assert.That(bag.ExistSharedProperty("Hall#SpNameSuffixManufacturerName"), Is.True);
        }
    }
}
