using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.FrogBlue;
using Sydefen.Definitions.FrogBlue;

namespace Component.Tests
{
    /// <summary>
    /// The FrogBlue component as the runtime drives it. Its stick hangs on a serial port, which
    /// Mono cannot fake (it opens no pseudo terminal), so the tests follow the data points of its
    /// message and device lists and a start without a stick.
    /// </summary>
    [TestFixture]
    public class FrogBlueTests
    {
        private static FrogBlueMessage Message(int id, string name, CommandType type, string room, bool shutter)
        {
            return new FrogBlueMessage { ID = id, Name = name, Type = type, Room = room, IsShutter = shutter };
        }

        [Test]
        public void MessagesAndDevicesBecomeDataPointsAndFollowTheirChanges()
        {
            FrogBlueMessageList messages = new FrogBlueMessageList();
            messages.AddCandidate(Message(1, "licht", CommandType.Message, "", false));
            messages.AddCandidate(Message(2, "rollo", CommandType.Type, "kueche", true));
            FrogBlueDeviceList devices = new FrogBlueDeviceList();
            devices.AddCandidate(new FrogBlueDevice { ID = 1, Name = "dimmer", NetworkAddress = "0x1A2B", Type = "frogDim" });
            devices.AddCandidate(new FrogBlueDevice { ID = 2, Name = "stick", Type = "frogLink" });

            FrogBlueComponent frog = ComponentRun.Start(new FrogBlueComponent(), new RecordingFacade(), configure: c =>
            {
                ComponentRun.Set(c, "Messages", messages);
                ComponentRun.Set(c, "Devices", devices);
            });
            try
            {
                Assert.That(frog.GetSharedPropertyByInternalName("SpFolderMessages#licht#SpSuffixTrigger"), Is.Not.Null);
                Assert.That(frog.GetSharedPropertyByInternalName("SpFolderMessages#licht#SpSuffixOnOff"), Is.Not.Null);
                Assert.That(frog.GetSharedPropertyByInternalName("SpFolderTypes#SpFolderRooms#kueche#rollo#SpSuffixShutterPos"), Is.Not.Null);
                Assert.That(frog.GetSharedPropertyByInternalName("SpFolderTypes#SpFolderRooms#kueche#rollo#SpSuffixOnOff"), Is.Null);
                Assert.That(frog.GetSharedPropertyByInternalName("SpFolderDevices#dimmer#SpSuffixValue"), Is.Not.Null);
                Assert.That(frog.GetSharedPropertyByInternalName("SpFolderDevices#stick#SpSuffixOnOff"), Is.Null, "the stick itself gets no data points");

                // The message keeps its ID, takes another name and becomes a shutter.
                FrogBlueMessageList changed = new FrogBlueMessageList();
                changed.AddCandidate(Message(1, "lampe", CommandType.Message, "", true));
                changed.AddCandidate(Message(2, "rollo", CommandType.Type, "kueche", true));
                ComponentRun.Set(frog, "Messages", changed);

                Assert.That(frog.GetSharedPropertyByInternalName("SpFolderMessages#lampe#SpSuffixTrigger"), Is.Not.Null);
                Assert.That(frog.GetSharedPropertyByInternalName("SpFolderMessages#lampe#SpSuffixShutterSlats"), Is.Not.Null);
                Assert.That(frog.GetSharedPropertyByInternalName("SpFolderMessages#licht#SpSuffixTrigger"), Is.Null);
                Assert.That(frog.GetSharedPropertyByInternalName("SpFolderMessages#licht#SpSuffixOnOff"), Is.Null);
                Assert.That(frog.GetSharedPropertyByInternalName("SpFolderMessages#lampe#SpSuffixOnOff"), Is.Null);
            }
            finally
            {
                ComponentRun.Stop(frog);
            }
        }

        [Test]
        public void StartWithoutTheStickReportsTheConnectionDown()
        {
            RecordingFacade facade = new RecordingFacade();
            ManualResetEvent stateSent = new ManualResetEvent(false);
            facade.ValueSent += (name, value) => { if (name == "SpConnectionState" && value != null && value.Equals(false)) stateSent.Set(); };
            FrogBlueComponent frog = ComponentRun.Start(new FrogBlueComponent(), facade, configure: c =>
            {
                ComponentRun.Set(c, "Connection", new ConnectionConfig { Serial_ComPort = "/nonexistent/ttyFrogBlue" });
                ComponentRun.Set(c, "PropertyDriverOnOff", true);
            });
            try
            {
                frog.SendValuesAfterAllComponentsAreTurnedOn();

                Assert.That(stateSent.WaitOne(20000), Is.True, "connection state sent");
                Assert.That(facade.SentOn("SpDebug").Exists(v => ((string)v).StartsWith("Connection failed: Error opening Port")), Is.True);
            }
            finally
            {
                ComponentRun.Stop(frog);
            }
        }
    }
}
