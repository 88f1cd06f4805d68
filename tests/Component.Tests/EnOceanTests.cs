using System;
using System.Collections.Generic;
using System.Threading;
using NUnit.Framework;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentProvider.Components.EnOcean;
using Sydefen.Definitions.EnOcean;
using Sydefen.Definitions.EnOcean.DigitalConcepts;
using ComponentUtils.Tests;

namespace Component.Tests
{
    /// <summary>
    /// The EnOcean component as the runtime drives it, against a Digital Concepts gateway peer on
    /// loopback HTTP: the connection check (system information), a telegram of the gateway's
    /// stream sent on the function's data point, and a command sent as the device's new state.
    /// </summary>
    [TestFixture]
    public class EnOceanTests
    {
        private static FunctionGroup Group(string direction, string key)
        {
            FunctionGroup group = new FunctionGroup { direction = direction };
            group.functions.Add(new Function { key = key });
            return group;
        }

        [Test]
        public void TelegramOfTheGatewayIsSentAndACommandSetsTheDeviceState()
        {
            using (HttpPeer gateway = new HttpPeer((method, path, body) =>
            {
                if (path == "/system/info")
                {
                    return HttpPeer.Answer(200, "{\"header\":{\"httpStatus\":200,\"content\":\"systemInfo\"},\"systemInfo\":{\"version\":\"2.0\"}}");
                }
                if (path == "/devices/stream")
                {
                    return HttpPeer.Answer(200, "{\"header\":{\"httpStatus\":200,\"content\":\"telegram\"},\"telegram\":{\"deviceId\":\"0181A2B3\",\"functions\":[{\"key\":\"temperature\",\"value\":21.5}]}}\n");
                }
                if (method == "PUT" && path == "/devices/0181A2B3/state")
                {
                    return HttpPeer.Answer(200, "{\"header\":{\"httpStatus\":200,\"content\":\"state\"}}");
                }
                return HttpPeer.Answer(404, "");
            }))
            {
                EnOceanDevice device = new EnOceanDevice { ID = 1, Name = "sensor", EnOceanDeviceId = "0181A2B3", Eep = "A5-38-08" };
                device.FunctionGroups.Add(Group("from", "temperature"));
                device.FunctionGroups.Add(Group("to", "switch"));
                EnOceanDeviceList devices = new EnOceanDeviceList();
                devices.AddCandidate(device);

                RecordingFacade facade = new RecordingFacade();
                ManualResetEvent temperatureSent = new ManualResetEvent(false);
                ManualResetEvent commandAnswered = new ManualResetEvent(false);
                facade.ValueSent += (name, value) =>
                {
                    if (name == "sensor#FunctionGroup 1#temperature") temperatureSent.Set();
                    if (name == "SpSendResults") commandAnswered.Set();
                };
                EnOceanComponent enocean = ComponentRun.Start(new EnOceanComponent(), facade, configure: c =>
                {
                    ComponentRun.Set(c, "Connection", new ConnectionConfig { Driver = Driver.DigitalConcepts, DigitalConceptsServer = "127.0.0.1", DigitalConceptsPort = gateway.Port, DigitalConceptsTimeout = 10000 });
                    ComponentRun.Set(c, "Devices", devices);
                    ComponentRun.Set(c, "PropertyDriverOnOff", true);
                });
                try
                {
                    enocean.SendValuesAfterAllComponentsAreTurnedOn();

                    Assert.That(temperatureSent.WaitOne(30000), Is.True, "temperature sent");
                    Assert.That(facade.SentOn("sensor#FunctionGroup 1#temperature")[0], Is.EqualTo(21.5));
                    Assert.That(facade.SentOn("SpConnectionState"), Does.Contain(true));

                    ComponentRun.Receive(enocean, "sensor#FunctionGroup 2#switch", true);

                    Assert.That(commandAnswered.WaitOne(30000), Is.True, "command answered");
                    Assert.That(gateway.Received, Does.Contain("PUT /devices/0181A2B3/state {\"state\":{\"functions\":[{\"key\":\"switch\",\"value\":\"1\"}]}}"));
                }
                finally
                {
                    ComponentRun.Stop(enocean);
                }
            }
        }

        [Test]
        public void AFunctionWithoutValueDoesNotStopTheOthersOfItsTelegram()
        {
            using (HttpPeer gateway = new HttpPeer((method, path, body) =>
            {
                if (path == "/system/info")
                {
                    return HttpPeer.Answer(200, "{\"header\":{\"httpStatus\":200,\"content\":\"systemInfo\"},\"systemInfo\":{\"version\":\"2.0\"}}");
                }
                if (path == "/devices/stream")
                {
                    return HttpPeer.Answer(200, "{\"header\":{\"httpStatus\":200,\"content\":\"telegram\"},\"telegram\":{\"deviceId\":\"0181A2B3\",\"functions\":[{\"key\":\"temperature\",\"value\":null},{\"key\":\"humidity\",\"value\":40.5}]}}\n");
                }
                return HttpPeer.Answer(404, "");
            }))
            {
                EnOceanDevice device = new EnOceanDevice { ID = 1, Name = "sensor", EnOceanDeviceId = "0181A2B3", Eep = "A5-38-08" };
                FunctionGroup group = Group("from", "temperature");
                group.functions.Add(new Function { key = "humidity" });
                device.FunctionGroups.Add(group);
                EnOceanDeviceList devices = new EnOceanDeviceList();
                devices.AddCandidate(device);

                RecordingFacade facade = new RecordingFacade();
                ManualResetEvent humiditySent = new ManualResetEvent(false);
                facade.ValueSent += (name, value) =>
                {
                    if (name == "sensor#FunctionGroup 1#humidity") humiditySent.Set();
                };
                EnOceanComponent enocean = ComponentRun.Start(new EnOceanComponent(), facade, configure: c =>
                {
                    ComponentRun.Set(c, "Connection", new ConnectionConfig { Driver = Driver.DigitalConcepts, DigitalConceptsServer = "127.0.0.1", DigitalConceptsPort = gateway.Port, DigitalConceptsTimeout = 10000 });
                    ComponentRun.Set(c, "Devices", devices);
                    ComponentRun.Set(c, "PropertyDriverOnOff", true);
                });
                try
                {
                    enocean.SendValuesAfterAllComponentsAreTurnedOn();

                    // The temperature comes without a value; the humidity after it in the same
                    // telegram is still sent.
                    Assert.That(humiditySent.WaitOne(30000), Is.True, "humidity sent");
                    Assert.That(facade.SentOn("sensor#FunctionGroup 1#humidity")[0], Is.EqualTo(40.5));
                }
                finally
                {
                    ComponentRun.Stop(enocean);
                }
            }
        }

        [Test]
        public void ASwitchRenamedAndChangedToAnotherProfileKeepsItsFunctionDataPoint()
        {
            SharedPropertyBag bag = new SharedPropertyBag();
            RecordingFacade net = new RecordingFacade();
            bag.CommunicationFacade = net;
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate h = (value, timestamp, sp) => { };
            EnOceanDeviceList current = new EnOceanDeviceList();
            EnOceanDeviceList edited = new EnOceanDeviceList();
            EnOceanDevice device = new EnOceanDevice { ID = 1, Name = "Switch", Eep = "F6-02-01" };
            device.FunctionGroups.Add(Group("from", "R1"));
            edited.Add("1", device);
            EnOceanDevicesSharedPropertyCandidateListTrimmer.Trim(() => new Sydefen.Definitions.IDs.PPCID(1, 2, 3), bag, Sydefen.Definitions.EnOcean.Driver.ATTEMS, h, edited, current, net);
            SharedProperty function = bag.GetSharedPropertyByInternalName("Switch#FunctionGroup 1#R1");
            Assert.That(function, Is.Not.Null);

            edited = new EnOceanDeviceList();
            device = new EnOceanDevice { ID = 1, Name = "Light", Eep = "A5-02-05" };
            device.FunctionGroups.Add(Group("from", "R1"));
            edited.Add("1", device);
            EnOceanDevicesSharedPropertyCandidateListTrimmer.Trim(() => new Sydefen.Definitions.IDs.PPCID(1, 2, 3), bag, Sydefen.Definitions.EnOcean.Driver.ATTEMS, h, edited, current, net);
            Assert.That(bag.GetSharedPropertyByInternalName("Light#FunctionGroup 1#R1"), Is.SameAs(function));
            Assert.That(bag.GetSharedPropertyByInternalName("Light#FunctionGroup 1#R1_ValueDescription"), Is.Not.Null);
        }

        [Test]
        public void ADeviceRenamedToADeletedDevicesNameKeepsItsOwnFunctionDataPoint()
        {
            SharedPropertyBag bag = new SharedPropertyBag();
            RecordingFacade net = new RecordingFacade();
            bag.CommunicationFacade = net;
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate h = (value, timestamp, sp) => { };
            EnOceanDeviceList current = new EnOceanDeviceList();
            EnOceanDeviceList edited = new EnOceanDeviceList();
            EnOceanDevice hall = new EnOceanDevice { ID = 1, Name = "Hall", Eep = "A5-02-05" };
            hall.FunctionGroups.Add(Group("from", "R1"));
            edited.Add("1", hall);
            EnOceanDevice light = new EnOceanDevice { ID = 2, Name = "Light", Eep = "A5-02-05" };
            light.FunctionGroups.Add(Group("from", "R1"));
            edited.Add("2", light);
            EnOceanDevicesSharedPropertyCandidateListTrimmer.Trim(() => new Sydefen.Definitions.IDs.PPCID(1, 2, 3), bag, Sydefen.Definitions.EnOcean.Driver.ATTEMS, h, edited, current, net);
            SharedProperty function = bag.GetSharedPropertyByInternalName("Light#FunctionGroup 1#R1");
            Assert.That(function, Is.Not.Null);

            // The hall device is deleted and the light takes its name in the same edit.
            edited = new EnOceanDeviceList();
            light = new EnOceanDevice { ID = 2, Name = "Hall", Eep = "A5-02-05" };
            light.FunctionGroups.Add(Group("from", "R1"));
            edited.Add("2", light);
            EnOceanDevicesSharedPropertyCandidateListTrimmer.Trim(() => new Sydefen.Definitions.IDs.PPCID(1, 2, 3), bag, Sydefen.Definitions.EnOcean.Driver.ATTEMS, h, edited, current, net);
            Assert.That(bag.GetSharedPropertyByInternalName("Hall#FunctionGroup 1#R1"), Is.SameAs(function));
            Assert.That(bag.GetSharedPropertyByInternalName("Light#FunctionGroup 1#R1"), Is.Null);
        }
    }
}
