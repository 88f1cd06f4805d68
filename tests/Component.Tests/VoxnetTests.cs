using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.Voxnet;
using Sydefen.Definitions.Voxnet;

namespace Component.Tests
{
    /// <summary>
    /// The Voxnet audio component as the runtime drives it, against an audio server peer on
    /// loopback TCP: the server's volume slider of a room arrives on the room's volume point, and a
    /// volume written to that point goes to the server as the room's command; a room entry whose
    /// icon is the red power symbol reports the amplifier off.
    /// </summary>
    [TestFixture]
    public class VoxnetTests
    {
        private const string RoomVolume = "RoomAmplifier#Kitchen#SpNameSuffixVolumeSet";
        private const string RoomOnOff = "RoomAmplifier#Kitchen#SpNameSuffixRoomAmplifierOnOff";

        [Test]
        public void ARoomRemovedWithASourceLosesItsPointsForThatSource()
        {
            const string RoomSourceSelect = "RoomAmplifier#Kitchen#Sources#Radio#SpNameSuffixSelect";
            VoxnetResourceItemList items = new VoxnetResourceItemList();
            items.Add("1", new VoxnetResourceItem
            {
                ID = 1, Name = "Kitchen", ResourceItemName = "Kitchen", ResourceItemId = "#R1",
                ResourceItemType = ResourceItemType.Room
            });
            items.Add("2", new VoxnetResourceItem
            {
                ID = 2, Name = "Radio", ResourceItemName = "Radio", ResourceItemId = "#S1",
                ResourceItemType = ResourceItemType.Sources
            });
            RecordingFacade net = new RecordingFacade();
            // The trimmer takes removed properties off the net through the runtime's facade.
            Sydefen.Component.Definitions.Communication.ComponentCommunicationFacade.Singleton = net;
            VoxnetComponent voxnet = ComponentRun.Start(new VoxnetComponent(), net, configure: c =>
            {
                ComponentRun.Set(c, "ResourceItems", items);
            });
            try
            {
                Assert.That(voxnet.SharedProperties.GetSharedPropertyByInternalName(RoomSourceSelect), Is.Not.Null);

                ComponentRun.Set(voxnet, "ResourceItems", new VoxnetResourceItemList());

                Assert.That(voxnet.SharedProperties.GetSharedPropertyByInternalName(RoomSourceSelect), Is.Null);
            }
            finally
            {
                ComponentRun.Stop(voxnet);
                Sydefen.Component.Definitions.Communication.ComponentCommunicationFacade.Singleton = null;
            }
        }

        [Test]
        public void ARenamedRoomKeepsItsPointsUnderTheNewName()
        {
            VoxnetResourceItemList items = new VoxnetResourceItemList();
            items.Add("1", new VoxnetResourceItem
            {
                ID = 1, Name = "Kitchen", ResourceItemName = "Kitchen", ResourceItemId = "#R1",
                ResourceItemType = ResourceItemType.Room
            });
            items.Add("2", new VoxnetResourceItem
            {
                ID = 2, Name = "Radio", ResourceItemName = "Radio", ResourceItemId = "#S1",
                ResourceItemType = ResourceItemType.Sources
            });
            RecordingFacade net = new RecordingFacade();
            VoxnetComponent voxnet = ComponentRun.Start(new VoxnetComponent(), net, configure: c =>
            {
                ComponentRun.Set(c, "ResourceItems", items);
            });
            try
            {
                var volume = voxnet.SharedProperties.GetSharedPropertyByInternalName(RoomVolume).SPID;
                var select = voxnet.SharedProperties.GetSharedPropertyByInternalName("RoomAmplifier#Kitchen#Sources#Radio#SpNameSuffixSelect").SPID;

                // The room keeps its ID on the server and gets a new name.
                VoxnetResourceItemList edited = new VoxnetResourceItemList();
                edited.Add("1", new VoxnetResourceItem
                {
                    ID = 1, Name = "Dining", ResourceItemName = "Dining", ResourceItemId = "#R1",
                    ResourceItemType = ResourceItemType.Room
                });
                edited.Add("2", new VoxnetResourceItem
                {
                    ID = 2, Name = "Radio", ResourceItemName = "Radio", ResourceItemId = "#S1",
                    ResourceItemType = ResourceItemType.Sources
                });
                ComponentRun.Set(voxnet, "ResourceItems", edited);

                Assert.That(voxnet.SharedProperties.GetSharedPropertyByInternalName("RoomAmplifier#Dining#SpNameSuffixVolumeSet")?.SPID, Is.EqualTo(volume));
                Assert.That(voxnet.SharedProperties.GetSharedPropertyByInternalName("RoomAmplifier#Dining#Sources#Radio#SpNameSuffixSelect")?.SPID, Is.EqualTo(select));
                Assert.That(voxnet.SharedProperties.GetSharedPropertyByInternalName(RoomVolume), Is.Null);
            }
            finally
            {
                ComponentRun.Stop(voxnet);
            }
        }

        [Test]
        public void ARoomRenamedToTheNameOfARemovedRoomKeepsItsPoints()
        {
            VoxnetResourceItemList items = new VoxnetResourceItemList();
            items.Add("1", new VoxnetResourceItem
            {
                ID = 1, Name = "Kitchen", ResourceItemName = "Kitchen", ResourceItemId = "#R1",
                ResourceItemType = ResourceItemType.Room
            });
            items.Add("2", new VoxnetResourceItem
            {
                ID = 2, Name = "Hall", ResourceItemName = "Hall", ResourceItemId = "#R2",
                ResourceItemType = ResourceItemType.Room
            });
            RecordingFacade net = new RecordingFacade();
            // The trimmer takes removed properties off the net through the runtime's facade.
            Sydefen.Component.Definitions.Communication.ComponentCommunicationFacade.Singleton = net;
            VoxnetComponent voxnet = ComponentRun.Start(new VoxnetComponent(), net, configure: c =>
            {
                ComponentRun.Set(c, "ResourceItems", items);
            });
            try
            {
                var volume = voxnet.SharedProperties.GetSharedPropertyByInternalName("RoomAmplifier#Hall#SpNameSuffixVolumeSet").SPID;

                // Kitchen is removed and Hall takes its name in the same edit.
                VoxnetResourceItemList edited = new VoxnetResourceItemList();
                edited.Add("2", new VoxnetResourceItem
                {
                    ID = 2, Name = "Kitchen", ResourceItemName = "Kitchen", ResourceItemId = "#R2",
                    ResourceItemType = ResourceItemType.Room
                });
                ComponentRun.Set(voxnet, "ResourceItems", edited);

                Assert.That(voxnet.SharedProperties.GetSharedPropertyByInternalName(RoomVolume)?.SPID, Is.EqualTo(volume));
                Assert.That(voxnet.SharedProperties.GetSharedPropertyByInternalName("RoomAmplifier#Hall#SpNameSuffixVolumeSet"), Is.Null);
            }
            finally
            {
                ComponentRun.Stop(voxnet);
                Sydefen.Component.Definitions.Communication.ComponentCommunicationFacade.Singleton = null;
            }
        }

        [Test]
        public void ARenamedZoneKeepsItsPointsUnderTheNewName()
        {
            VoxnetResourceItemList items = new VoxnetResourceItemList();
            items.Add("1", new VoxnetResourceItem
            {
                ID = 1, Name = "Kitchen", ResourceItemName = "Kitchen", ResourceItemId = "#R1",
                ResourceItemType = ResourceItemType.Room
            });
            VoxnetZoneList zones = new VoxnetZoneList();
            zones.Add("1", new VoxnetZone { ID = 1, Name = "Ground", ZoneNumber = 1 });
            VoxnetComponent voxnet = ComponentRun.Start(new VoxnetComponent(), new RecordingFacade(), configure: c =>
            {
                ComponentRun.Set(c, "ResourceItems", items);
                ComponentRun.Set(c, "Zones", zones);
            });
            try
            {
                var volume = voxnet.SharedProperties.GetSharedPropertyByInternalName("Zones#Ground#SpNameSuffixVolumeSet").SPID;
                var referRoom = voxnet.SharedProperties.GetSharedPropertyByInternalName("Zones#Ground#ReferRooms#Kitchen#SpNameSuffixReferToRoom").SPID;

                VoxnetZoneList edited = new VoxnetZoneList();
                edited.Add("1", new VoxnetZone { ID = 1, Name = "Floor", ZoneNumber = 1 });
                ComponentRun.Set(voxnet, "Zones", edited);

                Assert.That(voxnet.SharedProperties.GetSharedPropertyByInternalName("Zones#Floor#SpNameSuffixVolumeSet")?.SPID, Is.EqualTo(volume));
                Assert.That(voxnet.SharedProperties.GetSharedPropertyByInternalName("Zones#Floor#ReferRooms#Kitchen#SpNameSuffixReferToRoom")?.SPID, Is.EqualTo(referRoom));
                Assert.That(voxnet.SharedProperties.GetSharedPropertyByInternalName("Zones#Ground#SpNameSuffixVolumeSet"), Is.Null);
            }
            finally
            {
                ComponentRun.Stop(voxnet);
            }
        }

        [Test]
        public void RoomVolumeComesFromTheServerAndGoesBack()
        {
            // The server answers a bare line (sign-in, refresh) with the room's menu entry, which
            // gives the client its menu id.
            using (LoopbackPeer server = new LoopbackPeer(0, line => line.Length == 0
                ? "{\"window\":\"1\",\"opcode\":\"action\",\"action\":\"#M7:menu:room:#R1\",\"text\":\"Kitchen\"}\r\n"
                : null, '\r'))
            {
                RecordingFacade facade = new RecordingFacade();
                Semaphore initDone = new Semaphore(0, 100);
                Semaphore cleanedUp = new Semaphore(0, 100);
                Semaphore volumeSent = new Semaphore(0, 100);
                Semaphore onOffSent = new Semaphore(0, 100);
                facade.ValueSent += (name, value) =>
                {
                    if (name == "Debug" && "Init ok.".Equals(value)) initDone.Release();
                    if (name == "Debug" && "Clean up done.".Equals(value)) cleanedUp.Release();
                    if (name == RoomVolume) volumeSent.Release();
                    if (name == RoomOnOff) onOffSent.Release();
                };

                VoxnetResourceItemList items = new VoxnetResourceItemList();
                items.Add("1", new VoxnetResourceItem
                {
                    ID = 1, Name = "Kitchen", ResourceItemName = "Kitchen", ResourceItemId = "#R1",
                    ResourceItemType = ResourceItemType.Room
                });
                VoxnetComponent voxnet = ComponentRun.Start(new VoxnetComponent(), facade, configure: c =>
                {
                    ComponentRun.Set(c, "Server", "127.0.0.1");
                    ComponentRun.Set(c, "Port", server.Port);
                    ComponentRun.Set(c, "ResourceItems", items);
                    ComponentRun.Set(c, "DriverOnOff", true);
                });
                try
                {
                    voxnet.SendValuesAfterAllComponentsAreTurnedOn();
                    Assert.That(initDone.WaitOne(20000), Is.True, "connected to the server");

                    server.Send("{\"window\":\"2\",\"opcode\":\"slider\",\"action\":\"#R1:x:volume\",\"min\":\"0\",\"max\":\"100\",\"pos\":\"42\",\"unit\":\"%\"}\r\n");
                    Assert.That(volumeSent.WaitOne(20000), Is.True, "room volume sent");
                    Assert.That(facade.SentOn(RoomVolume)[0], Is.EqualTo(42));

                    server.Send("{\"window\":\"1\",\"opcode\":\"action\",\"action\":\"#M7:menu:room:#R1\",\"text\":\"Kitchen\",\"icon\":\"power_red.png\"}\r\n");
                    Assert.That(onOffSent.WaitOne(20000), Is.True, "amplifier state sent");
                    Assert.That(facade.SentOn(RoomOnOff)[0], Is.EqualTo(false));

                    ComponentRun.Receive(voxnet, RoomVolume, (byte)30);
                    int deadline = System.Environment.TickCount + 20000;
                    while (!server.Received.Contains("#R1:room:volume:set:30") && System.Environment.TickCount < deadline)
                    {
                        server.WaitForLines(1, 1000);
                    }
                    Assert.That(server.Received, Does.Contain("#R1:room:volume:set:30"));
                }
                finally
                {
                    ComponentRun.Stop(voxnet);
                    cleanedUp.WaitOne(20000);
                }
            }
        }
    }
}
