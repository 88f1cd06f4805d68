using System;
using System.Collections.Generic;
using System.IO;
using System.IO.BACnet;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using NUnit.Framework;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentModel.Facade;
using Sydefen.ComponentProvider.Components.BacNetServer;
using Sydefen.Definitions.BacNet;
using Sydefen.Definitions.BacNetServer;
using Sydefen.Definitions.Info;

namespace Component.Tests
{
    /// <summary>
    /// The BACnet server component as the runtime drives it, asked by a BACnet/IP client on
    /// loopback UDP: a data point's value received on a channel's value shared property is the
    /// present value the server answers a ReadProperty of the channel's object with.
    /// </summary>
    [TestFixture]
    public class BacNetServerTests
    {
        private static int FreeUdpPort()
        {
            using (UdpClient probe = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                return ((IPEndPoint)probe.Client.LocalEndPoint).Port;
            }
        }

        private readonly string _Folder = Path.Combine(Path.GetTempPath(), "BacNetServerTests_" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// The server names the running solution in its device description: one is loaded, as
        /// in the runtime.
        /// </summary>
        [SetUp]
        public void SetUp()
        {
            SolutionInfo si = new SolutionInfo { Name = "Plant", CurrentVersion = "1.0.0.0" };
            si.Projects.Add(new ProjectInfo { Name = "Building" });
            Assert.That(ComponentModelFacade.Singleton.CreateSolution(_Folder, si), Is.Not.Null);
        }

        [TearDown]
        public void TearDown()
        {
            ComponentModelFacade.Singleton.UnloadSolution(false);
            try
            {
                Directory.Delete(_Folder, true);
            }
            catch (IOException)
            {
                // Cleaned with the temp folder later.
            }
        }

        [Test]
        public void ReadPropertyAnswersTheDataPointsValue()
        {
            int serverPort = FreeUdpPort();
            BacNetServerChannel channel = new BacNetServerChannel
            {
                ID = 1, Name = "Temp", ObjectType = BacnetObjectTypes.OBJECT_ANALOG_VALUE, ObjectInstanceNumber = 7, BacNetObjectName = "Temp"
            };
            BacNetServerChannelList channels = new BacNetServerChannelList();
            channels.Add(channel.ID.ToString(), channel);

            RecordingFacade facade = new RecordingFacade();
            TempConfigStore config = new TempConfigStore();
            BacNetServerComponent server = ComponentRun.Start(new BacNetServerComponent(), facade, configure: c =>
            {
                c.ConnectToRTConfigDataStore(config.Manager);
                ComponentRun.Set(c, "PropertyIPAddress", "127.0.0.1");
                ComponentRun.Set(c, "PropertyPort", serverPort);
                ComponentRun.Set(c, "DeviceInstanceId", (uint)4711);
                ComponentRun.Set(c, "Channels", channels);
                ComponentRun.Set(c, "PropertyDriverOnOff", true);
            });
            BacnetClient client = new BacnetClient(new BacnetIpUdpProtocolTransport(0, false, false, 1472, "127.0.0.1"), 1000, 1);
            try
            {
                server.SendValuesAfterAllComponentsAreTurnedOn();
                client.Start();
                BacnetAddress serverAddress = new BacnetAddress(new IPEndPoint(IPAddress.Loopback, serverPort));
                BacnetObjectId objectId = new BacnetObjectId(BacnetObjectTypes.OBJECT_ANALOG_VALUE, 7);
                object presentValue = null;
                // The server starts in the background; the value goes in until it is read back.
                for (int i = 0; i < 60 && !Equals(presentValue, 21.5f); i++)
                {
                    ComponentRun.Receive(server, "Temp_DynSpValue", 21.5);
                    Thread.Sleep(250);
                    if (client.ReadPropertyRequest(serverAddress, objectId, BacnetPropertyIds.PROP_PRESENT_VALUE, out IList<BacnetValue> values) && values.Count == 1)
                        presentValue = values[0].Value;
                }

                Assert.That(presentValue, Is.EqualTo(21.5f));
            }
            finally
            {
                client.Dispose();
                ComponentRun.Stop(server);
                config.Dispose();
            }
        }

        [Test]
        public void ReadPropertyAnswersTheDevicesLocalDate()
        {
            int serverPort = FreeUdpPort();
            RecordingFacade facade = new RecordingFacade();
            TempConfigStore config = new TempConfigStore();
            BacNetServerComponent server = ComponentRun.Start(new BacNetServerComponent(), facade, configure: c =>
            {
                c.ConnectToRTConfigDataStore(config.Manager);
                ComponentRun.Set(c, "PropertyIPAddress", "127.0.0.1");
                ComponentRun.Set(c, "PropertyPort", serverPort);
                ComponentRun.Set(c, "DeviceInstanceId", (uint)4711);
                ComponentRun.Set(c, "Channels", new BacNetServerChannelList());
                ComponentRun.Set(c, "PropertyDriverOnOff", true);
            });
            BacnetClient client = new BacnetClient(new BacnetIpUdpProtocolTransport(0, false, false, 1472, "127.0.0.1"), 1000, 1);
            try
            {
                server.SendValuesAfterAllComponentsAreTurnedOn();
                client.Start();
                BacnetAddress serverAddress = new BacnetAddress(new IPEndPoint(IPAddress.Loopback, serverPort));
                BacnetObjectId deviceId = new BacnetObjectId(BacnetObjectTypes.OBJECT_DEVICE, 4711);
                object localDate = null;
                // The server starts in the background; the date is asked for until it answers.
                for (int i = 0; i < 60 && localDate == null; i++)
                {
                    Thread.Sleep(250);
                    if (client.ReadPropertyRequest(serverAddress, deviceId, BacnetPropertyIds.PROP_LOCAL_DATE, out IList<BacnetValue> values) && values.Count == 1)
                        localDate = values[0].Value;
                }

                Assert.That(localDate, Is.InstanceOf<DateTime>());
                Assert.That(((DateTime)localDate).Date, Is.EqualTo(DateTime.Today));
            }
            finally
            {
                client.Dispose();
                ComponentRun.Stop(server);
                config.Dispose();
            }
        }

        [Test]
        public void ReadFileAnswersTheDataWithItsStartPosition()
        {
            int serverPort = FreeUdpPort();
            Directory.CreateDirectory(_Folder);
            string served = Path.Combine(_Folder, "served.txt");
            File.WriteAllText(served, "HelloWorld");
            BacNetServerChannel channel = new BacNetServerChannel
            {
                ID = 1, Name = "Log", ObjectType = BacnetObjectTypes.OBJECT_FILE, ObjectInstanceNumber = 3, BacNetObjectName = "Log", Description = served
            };
            BacNetServerChannelList channels = new BacNetServerChannelList();
            channels.Add(channel.ID.ToString(), channel);

            RecordingFacade facade = new RecordingFacade();
            TempConfigStore config = new TempConfigStore();
            BacNetServerComponent server = ComponentRun.Start(new BacNetServerComponent(), facade, configure: c =>
            {
                c.ConnectToRTConfigDataStore(config.Manager);
                ComponentRun.Set(c, "PropertyIPAddress", "127.0.0.1");
                ComponentRun.Set(c, "PropertyPort", serverPort);
                ComponentRun.Set(c, "DeviceInstanceId", (uint)4711);
                ComponentRun.Set(c, "Channels", channels);
                ComponentRun.Set(c, "PropertyDriverOnOff", true);
            });
            BacnetClient client = new BacnetClient(new BacnetIpUdpProtocolTransport(0, false, false, 1472, "127.0.0.1"), 1000, 1);
            try
            {
                server.SendValuesAfterAllComponentsAreTurnedOn();
                client.Start();
                BacnetAddress serverAddress = new BacnetAddress(new IPEndPoint(IPAddress.Loopback, serverPort));
                BacnetObjectId fileId = new BacnetObjectId(BacnetObjectTypes.OBJECT_FILE, 3);
                bool answered = false;
                int position = 5;
                byte[] data = null;
                // The server starts in the background; the second half of the file is asked for
                // until it answers.
                for (int i = 0; i < 60 && !answered; i++)
                {
                    Thread.Sleep(250);
                    position = 5;
                    uint count = 5;
                    bool endOfFile = false;
                    int offset = 0;
                    answered = client.ReadFileRequest(serverAddress, fileId, ref position, ref count, ref endOfFile, ref data, ref offset);
                }

                Assert.That(answered, Is.True);
                Assert.That(System.Text.Encoding.ASCII.GetString(data), Is.EqualTo("World"));
                Assert.That(position, Is.EqualTo(5));
            }
            finally
            {
                client.Dispose();
                ComponentRun.Stop(server);
                config.Dispose();
            }
        }

        [Test]
        public void ARemovedPropertyTakesItsValueDataPointAlong()
        {
            SharedPropertyBag bag = new SharedPropertyBag();
            RecordingFacade net = new RecordingFacade();
            bag.CommunicationFacade = net;
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate h = (value, timestamp, sp) => { };
            BacNetServerPropertyList current = new BacNetServerPropertyList();
            BacNetServerPropertyList edited = new BacNetServerPropertyList();
            edited.Add("Setpoint", new BacNetServerProperty { Name = "Setpoint" });
            BacNetServerChannelSharedPropertyCandidateListTrimmer_Properties.Trim(() => new Sydefen.Definitions.IDs.PPCID(1, 2, 3), bag, h, edited, current, net);
            Assert.That(bag.GetEnumerator().MoveNext(), Is.True);

            BacNetServerChannelSharedPropertyCandidateListTrimmer_Properties.Trim(() => new Sydefen.Definitions.IDs.PPCID(1, 2, 3), bag, h, new BacNetServerPropertyList(), current, net);
            Assert.That(current.Count, Is.EqualTo(0));
            Assert.That(bag.GetEnumerator().MoveNext(), Is.False);
            Assert.That(net.DeletedFromNet.Count, Is.EqualTo(1));
        }
    }
}
