using System;
using System.Collections.Generic;
using System.IO.BACnet;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.BacNetClient;
using Sydefen.Definitions.BacNet;
using Sydefen.Definitions.BacNetClient;
using Sydefen.Definitions.SerializableKeyValuePairs;

namespace Component.Tests
{
    /// <summary>
    /// The BACnet client component as the runtime drives it, against a BACnet/IP device on
    /// loopback UDP that announces itself with I-Am and answers ReadProperty: the present value
    /// of the polled analog input is sent on the channel's value shared property.
    /// </summary>
    [TestFixture]
    public class BacNetClientTests
    {
        private const uint PeerDeviceId = 1234;

        private static int FreeUdpPort()
        {
            using (UdpClient probe = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                return ((IPEndPoint)probe.Client.LocalEndPoint).Port;
            }
        }

        [Test]
        public void PolledPresentValueOfTheDeviceIsSent()
        {
            int componentPort = FreeUdpPort();
            BacnetIpUdpProtocolTransport peerTransport = new BacnetIpUdpProtocolTransport(0, false, false, 1472, "127.0.0.1");
            BacnetClient peer = new BacnetClient(peerTransport, 2000, 1);
            peer.OnReadPropertyRequest += (sender, adr, invokeId, objectId, property, maxSegments) =>
            {
                if (objectId.type == BacnetObjectTypes.OBJECT_ANALOG_INPUT && objectId.instance == 3
                    && property.propertyIdentifier == (uint)BacnetPropertyIds.PROP_PRESENT_VALUE)
                    sender.ReadPropertyResponse(adr, invokeId, null, objectId, property, new[] { new BacnetValue(BacnetApplicationTags.BACNET_APPLICATION_TAG_REAL, 21.5f) });
                else if (property.propertyIdentifier == (uint)BacnetPropertyIds.PROP_OBJECT_NAME)
                    sender.ReadPropertyResponse(adr, invokeId, null, objectId, property, new[] { new BacnetValue(BacnetApplicationTags.BACNET_APPLICATION_TAG_CHARACTER_STRING, "Peer") });
                else
                    sender.ErrorResponse(adr, BacnetConfirmedServices.SERVICE_CONFIRMED_READ_PROPERTY, invokeId, BacnetErrorClasses.ERROR_CLASS_PROPERTY, BacnetErrorCodes.ERROR_CODE_OTHER);
            };
            peer.Start();

            BacNetClientChannelList channels = new BacNetClientChannelList();
            channels.Add("1", new BacNetClientChannel
            {
                ID = 1, Name = "Temp", DeviceID = PeerDeviceId, ObjectType = BacnetObjectTypes.OBJECT_ANALOG_INPUT,
                ObjectTypeId = (int)BacnetObjectTypes.OBJECT_ANALOG_INPUT, ObjectInstance = 3,
                ValueReadUpdateType = ValueUpdateTypes.Polling, PollingIntervalSeconds = 1
            });
            BacNetClientDeviceList devices = new BacNetClientDeviceList();
            devices.Add("1", new BacNetClientDevice { ID = 1, DeviceID = PeerDeviceId, ValueReadUpdateType = ValueUpdateTypes.Polling, PollingIntervalSeconds = 1 });

            RecordingFacade facade = new RecordingFacade();
            ManualResetEvent valueSent = new ManualResetEvent(false);
            facade.ValueSent += (name, value) => { if (name == "Temp_DynSpValue") valueSent.Set(); };
            BacNetClientComponent client = ComponentRun.Start(new BacNetClientComponent(), facade, configure: c =>
            {
                ComponentRun.Set(c, "PropertyIPAddress", "127.0.0.1");
                ComponentRun.Set(c, "PropertyPort", componentPort);
                ComponentRun.Set(c, "SubscripeAllObjects", true);
                ComponentRun.Set(c, "Devices", devices);
                ComponentRun.Set(c, "Channels", channels);
                ComponentRun.Set(c, "PropertyDriverOnOff", true);
            });
            try
            {
                client.SendValuesAfterAllComponentsAreTurnedOn();
                BacnetAddress component = new BacnetAddress(new IPEndPoint(IPAddress.Loopback, componentPort));
                // The device announces itself until the component has read its value.
                for (int i = 0; i < 60 && !valueSent.WaitOne(0); i++)
                {
                    peer.Iam(PeerDeviceId, BacnetSegmentations.SEGMENTATION_NONE, 260, component);
                    valueSent.WaitOne(500);
                }

                Assert.That(valueSent.WaitOne(0), Is.True, "present value sent");
                Assert.That(Convert.ToDouble(facade.SentOn("Temp_DynSpValue")[0]), Is.EqualTo(21.5).Within(1e-6));
            }
            finally
            {
                ComponentRun.Stop(client);
                peer.Dispose();
            }
        }

        [Test]
        public void AMultiStateValueIsShownWithTheTextOfItsState()
        {
            int componentPort = FreeUdpPort();
            BacnetClient peer = new BacnetClient(new BacnetIpUdpProtocolTransport(0, false, false, 1472, "127.0.0.1"), 2000, 1);
            peer.OnReadPropertyRequest += (sender, adr, invokeId, objectId, property, maxSegments) =>
            {
                if (objectId.type == BacnetObjectTypes.OBJECT_MULTI_STATE_INPUT && property.propertyIdentifier == (uint)BacnetPropertyIds.PROP_PRESENT_VALUE)
                    sender.ReadPropertyResponse(adr, invokeId, null, objectId, property, new[] { new BacnetValue(BacnetApplicationTags.BACNET_APPLICATION_TAG_UNSIGNED_INT, 2u) });
                else if (property.propertyIdentifier == (uint)BacnetPropertyIds.PROP_OBJECT_NAME)
                    sender.ReadPropertyResponse(adr, invokeId, null, objectId, property, new[] { new BacnetValue(BacnetApplicationTags.BACNET_APPLICATION_TAG_CHARACTER_STRING, "Peer") });
                else
                    sender.ErrorResponse(adr, BacnetConfirmedServices.SERVICE_CONFIRMED_READ_PROPERTY, invokeId, BacnetErrorClasses.ERROR_CLASS_PROPERTY, BacnetErrorCodes.ERROR_CODE_OTHER);
            };
            peer.Start();

            BacNetClientChannelList channels = new BacNetClientChannelList();
            channels.Add("1", new BacNetClientChannel
            {
                ID = 1, Name = "Fan", DeviceID = PeerDeviceId, ObjectType = BacnetObjectTypes.OBJECT_MULTI_STATE_INPUT,
                ObjectTypeId = (int)BacnetObjectTypes.OBJECT_MULTI_STATE_INPUT, ObjectInstance = 4, TextReferenceId = 7,
                ValueReadUpdateType = ValueUpdateTypes.Polling, PollingIntervalSeconds = 1
            });
            BacNetClientDeviceList devices = new BacNetClientDeviceList();
            devices.Add("1", new BacNetClientDevice { ID = 1, DeviceID = PeerDeviceId, ValueReadUpdateType = ValueUpdateTypes.Polling, PollingIntervalSeconds = 1 });
            Sydefen.Definitions.SerializableIntStringListKeyValuePairList texts = new Sydefen.Definitions.SerializableIntStringListKeyValuePairList();
            texts.Add(new SerializableIntStringListKeyValuePair(new KeyValuePair<int, List<string>>(7, new List<string> { "Off", "Low", "High" })));

            RecordingFacade facade = new RecordingFacade();
            ManualResetEvent textSent = new ManualResetEvent(false);
            facade.ValueSent += (name, value) => { if (name == "Fan_DynSpTextRepresentation") textSent.Set(); };
            BacNetClientComponent client = ComponentRun.Start(new BacNetClientComponent(), facade, configure: c =>
            {
                ComponentRun.Set(c, "PropertyIPAddress", "127.0.0.1");
                ComponentRun.Set(c, "PropertyPort", componentPort);
                ComponentRun.Set(c, "SubscripeAllObjects", true);
                ComponentRun.Set(c, "PropertyTextStrings", texts);
                ComponentRun.Set(c, "Devices", devices);
                ComponentRun.Set(c, "Channels", channels);
                ComponentRun.Set(c, "PropertyDriverOnOff", true);
            });
            try
            {
                client.SendValuesAfterAllComponentsAreTurnedOn();
                BacnetAddress component = new BacnetAddress(new IPEndPoint(IPAddress.Loopback, componentPort));
                for (int i = 0; i < 60 && !textSent.WaitOne(0); i++)
                {
                    peer.Iam(PeerDeviceId, BacnetSegmentations.SEGMENTATION_NONE, 260, component);
                    textSent.WaitOne(500);
                }

                Assert.That(textSent.WaitOne(0), Is.True, "text sent");
                // Multi-state values count from 1, so state 2 is the second text.
                Assert.That(facade.SentOn("Fan_DynSpTextRepresentation")[0], Is.EqualTo("Low"));
            }
            finally
            {
                ComponentRun.Stop(client);
                peer.Dispose();
            }
        }
    }
}
