using System;
using System.Threading;
using NUnit.Framework;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentProvider.Components.DigitalStrom;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.DigitalStrom;
using ComponentUtils.Tests;

namespace Component.Tests
{
    /// <summary>
    /// The digitalSTROM component as the runtime drives it, against a dSS on this machine that
    /// answers its JSON API (application token, login, event polling): once connected the
    /// component reads the sensor inputs of the devices it polls and sends each value converted by
    /// its sensor type; a scene given on a group's data point is called at the dSS for the zone
    /// and group that the data point's name stands for.
    /// </summary>
    [TestFixture]
    public class DigitalStromTests
    {
        private static HttpPeer StartDss(string firstEvent = null)
        {
            int eventPolls = 0;
            return new HttpPeer((method, path, body) =>
            {
                if (firstEvent != null && path.StartsWith("/json/event/get") && Interlocked.Increment(ref eventPolls) == 1) return HttpPeer.Answer(200, "{\"ok\":true,\"result\":{\"events\":[" + firstEvent + "]}}");
                if (path.StartsWith("/json/system/getDSID")) return HttpPeer.Answer(200, "{\"ok\":true,\"result\":{\"dSID\":\"3504175fe000000000014b2a\"}}");
                if (path.StartsWith("/json/system/requestApplicationToken")) return HttpPeer.Answer(200, "{\"ok\":true,\"result\":{\"applicationToken\":\"APP1\"}}");
                if (path.StartsWith("/json/system/login?")) return HttpPeer.Answer(200, "{\"ok\":true,\"result\":{\"token\":\"TEMP\"}}");
                if (path.StartsWith("/json/system/loginApplication")) return HttpPeer.Answer(200, "{\"ok\":true,\"result\":{\"token\":\"S1\"}}");
                if (path.StartsWith("/json/apartment/getName")) return HttpPeer.Answer(200, "{\"ok\":true,\"result\":{\"name\":\"Villa\"}}");
                if (path.StartsWith("/json/event/get")) return HttpPeer.Answer(200, "{\"ok\":true,\"result\":{\"events\":[]}}");
                if (path.StartsWith("/json/device/getSensorValue?dsuid=D1&sensorIndex=0")) return HttpPeer.Answer(200, "{\"ok\":true,\"result\":{\"sensorIndex\":0,\"sensorValue\":2000}}");
                if (path.StartsWith("/json/system/") || path.StartsWith("/json/event/") || path.StartsWith("/json/zone/callScene")) return HttpPeer.Answer(200, "{\"ok\":true}");
                return HttpPeer.Answer(404, "");
            });
        }

        /// <summary>
        /// A room thermostat (device D1 in zone 3 "Kitchen", group 1) with one polled sensor input,
        /// a room temperature.
        /// </summary>
        private static DigitalStromChannel Thermostat()
        {
            DigitalStromChannel room = new DigitalStromChannel { ID = 1, Name = "Thermostat", DeviceName = "Thermostat", DeviceDSUID = "D1", ZoneId = 3, ZoneName = "Kitchen", PollSensors = true, NoOfSensors = 1 };
            room.SensorTypes.Add((byte)DeviceSensorTypes.RoomTemperature);
            room.Groups.Add(1, "Lights");
            return room;
        }

        private static DigitalStromComponent Start(HttpPeer dss, TempConfigStore store, RecordingFacade facade, DigitalStromChannel channel)
        {
            DigitalStromChannelList channels = new DigitalStromChannelList();
            channels.AddCandidate(channel);
            DigitalStromComponent component = ComponentRun.Start(new DigitalStromComponent(), facade, configure: c =>
            {
                c.ConnectToRTConfigDataStore(store.Manager);
                c.SetValue("Server", "http://127.0.0.1");
                c.SetValue("Port", dss.Port);
                c.SetValue("User", "dssadmin");
                c.SetValue("Pasword", "secret");
                c.SetValue("DriverOnOff", true);
                c.SetValue("ConsumptionUpdateIntervall", 60);
                c.SetValue("Channels", channels);
            });
            component.SendValuesAfterAllComponentsAreTurnedOn();
            return component;
        }

        [Test]
        public void SensorValueOfADeviceIsReadAndSentConverted()
        {
            using (TempConfigStore store = new TempConfigStore())
            using (HttpPeer dss = StartDss())
            {
                DigitalStromChannel room = Thermostat();
                string spName = DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(room, "_Sensor_0");
                RecordingFacade facade = new RecordingFacade();
                Semaphore sent = new Semaphore(0, 1000);
                facade.ValueSent += (name, value) => { if (name == spName) sent.Release(); };
                DigitalStromComponent component = Start(dss, store, facade, room);
                try
                {
                    Assert.That(sent.WaitOne(30000), Is.True, "sensor value sent: " + string.Join(" | ", dss.Received));
                    // Raw 2000 of a room temperature: 2000 * 0.025 + 230 K = 6.85 °C.
                    Assert.That(((DataPoint4OctetFloatValue)facade.SentOn(spName)[0]).GetOctet4FloatValue(), Is.EqualTo(6.85f).Within(0.01f));
                }
                finally
                {
                    ComponentRun.Stop(component);
                }
            }
        }

        [Test]
        public void SceneOnAGroupsDataPointIsCalledForItsZoneAndGroup()
        {
            using (TempConfigStore store = new TempConfigStore())
            using (HttpPeer dss = StartDss())
            {
                DigitalStromChannel room = Thermostat();
                RecordingFacade facade = new RecordingFacade();
                ManualResetEvent connected = new ManualResetEvent(false);
                facade.ValueSent += (name, value) => { if (name == "ConnectionState" && true.Equals(value)) connected.Set(); };
                DigitalStromComponent component = Start(dss, store, facade, room);
                try
                {
                    Assert.That(connected.WaitOne(30000), Is.True, "connected: " + string.Join(" | ", dss.Received));
                    ComponentRun.Receive(component, DigitalStromSPNameHelper.GetGroupSpNameFromChannelName("Kitchen", 3, "Lights", 1, "_CALL_SCENE"), (byte)5);
                    Assert.That(SpinWait.SpinUntil(() => dss.Received.Exists(r => r.StartsWith("GET /json/zone/callScene?id=3&sceneNumber=5&groupID=1")), 30000), Is.True,
                        "scene called: " + string.Join(" | ", dss.Received));
                }
                finally
                {
                    ComponentRun.Stop(component);
                }
            }
        }

        [Test]
        public void SceneCallOfTheApartmentWithoutGroupReachesTheZones()
        {
            // A scene called for the whole apartment (zone 0) without a group ID.
            string apartmentScene = "{\"name\":\"callScene\",\"properties\":{\"zoneID\":\"0\",\"sceneID\":\"5\"},\"source\":{\"set\":\".zone(0)\",\"groupID\":0,\"zoneID\":0,\"isApartment\":true,\"isGroup\":false,\"isDevice\":false}}";
            using (TempConfigStore store = new TempConfigStore())
            using (HttpPeer dss = StartDss(apartmentScene))
            {
                DigitalStromChannel room = Thermostat();
                string zoneSceneOut = DigitalStromSPNameHelper.GetZoneSpNameFromChannelName("Kitchen", 3, "_CALL_SCENE_OUT");
                RecordingFacade facade = new RecordingFacade();
                ManualResetEvent zoneSceneSent = new ManualResetEvent(false);
                facade.ValueSent += (name, value) => { if (name == zoneSceneOut) zoneSceneSent.Set(); };
                DigitalStromComponent component = Start(dss, store, facade, room);
                try
                {
                    Assert.That(zoneSceneSent.WaitOne(30000), Is.True, "zone scene sent: " + string.Join(" | ", dss.Received));
                    Assert.That(facade.SentOn(zoneSceneOut)[0], Is.EqualTo(5));
                }
                finally
                {
                    ComponentRun.Stop(component);
                }
            }
        }

        [Test]
        public void AUserDefinedStatesDataPointsFollowItsNewDisplayName()
        {
            SharedPropertyBag bag = new SharedPropertyBag();
            RecordingFacade net = new RecordingFacade();
            bag.CommunicationFacade = net;
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate h = (value, timestamp, sp) => { };
            DigitalStromUserDefinedStateList current = new DigitalStromUserDefinedStateList();
            DigitalStromUserDefinedStateList edited = new DigitalStromUserDefinedStateList();
            edited.Add("s1", new DigitalStromUserDefinedState { Name = "s1", UdsName = "door.state", UdsDisplayName = "Door" });
            DigitalStromUserDefinedStatesSharedPropertyCandidateListTrimmer.Trim(() => new Sydefen.Definitions.IDs.PPCID(1, 2, 3), h, bag, edited, current, net);
            SharedProperty state = bag.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetUserDefinedStateSpName("door.state", "Door", null));
            Assert.That(state, Is.Not.Null);

            edited = new DigitalStromUserDefinedStateList();
            edited.Add("s1", new DigitalStromUserDefinedState { Name = "s1", UdsName = "door.state", UdsDisplayName = "Gate" });
            DigitalStromUserDefinedStatesSharedPropertyCandidateListTrimmer.Trim(() => new Sydefen.Definitions.IDs.PPCID(1, 2, 3), h, bag, edited, current, net);
            Assert.That(bag.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetUserDefinedStateSpName("door.state", "Gate", null)), Is.SameAs(state));
            Assert.That(bag.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetUserDefinedStateSpName("door.state", "Gate", "Text")), Is.Not.Null);
            Assert.That(bag.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetUserDefinedStateSpName("door.state", "Door", "Text")), Is.Null);
        }

        [Test]
        public void AStateRemovedAndAddedBackGetsItsDataPointAgain()
        {
            SharedPropertyBag bag = new SharedPropertyBag();
            RecordingFacade net = new RecordingFacade();
            bag.CommunicationFacade = net;
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate h = (value, timestamp, sp) => { };
            DigitalStromStateList current = new DigitalStromStateList();
            DigitalStromStateList edited = new DigitalStromStateList();
            edited.AddCandidate(new DigitalStromState { Name = "presence" });
            DigitalStromStatesSharedPropertyCandidateListTrimmer.Trim(() => new Sydefen.Definitions.IDs.PPCID(1, 2, 3), h, bag, edited, current, net);
            DigitalStromStatesSharedPropertyCandidateListTrimmer.Trim(() => new Sydefen.Definitions.IDs.PPCID(1, 2, 3), h, bag, new DigitalStromStateList(), current, net);
            Assert.That(bag.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetStateSpName("presence", "Value")), Is.Null);

            DigitalStromStatesSharedPropertyCandidateListTrimmer.Trim(() => new Sydefen.Definitions.IDs.PPCID(1, 2, 3), h, bag, edited, current, net);
            Assert.That(bag.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetStateSpName("presence", "Value")), Is.Not.Null);
        }
    }
}
