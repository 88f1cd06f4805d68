using NUnit.Framework;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentProvider.Components.FolderWatchFtp;
using Sydefen.Definitions.FolderWatchFtp;
using Sydefen.Definitions.IDs;

namespace Component.Tests
{
    /// <summary>
    /// The FTP folder watch's folders as its editor changes them: each folder has its changed files
    /// and current file outputs, which follow a rename and go with a removed folder.
    /// </summary>
    [TestFixture]
    public class FolderWatchFtpTests
    {
        private static PPCID GetID()
        {
            return new PPCID(1, 2, 3);
        }

        [Test]
        public void AFoldersOutputsFollowItsRenameAndGoWithIt()
        {
            SharedPropertyBag bag = new SharedPropertyBag();
            RecordingFacade net = new RecordingFacade();
            FolderWatchFtpChannelList current = new FolderWatchFtpChannelList();

            FolderWatchFtpChannelList edited = new FolderWatchFtpChannelList();
            edited.AddCandidate(new FolderWatchFtpChannel { ID = 1, Name = "Cam", Folder = "/pictures" });
            ChannelSharedPropertyCandidateListTrimmer.Trim(GetID, bag, edited, current, net);
            Assert.That(bag.GetSharedPropertyByInternalName("CamChangedFiles"), Is.Not.Null);
            Assert.That(bag.GetSharedPropertyByInternalName("CamCurrentFile"), Is.Not.Null);
            Assert.That(current.ContainsKey(1), Is.True);

            edited = new FolderWatchFtpChannelList();
            edited.AddCandidate(new FolderWatchFtpChannel { ID = 1, Name = "Door", Folder = "/pictures" });
            ChannelSharedPropertyCandidateListTrimmer.Trim(GetID, bag, edited, current, net);
            Assert.That(bag.GetSharedPropertyByInternalName("DoorChangedFiles"), Is.Not.Null);
            Assert.That(bag.GetSharedPropertyByInternalName("CamChangedFiles"), Is.Null);
            Assert.That(current[1].Name, Is.EqualTo("Door"));

            ChannelSharedPropertyCandidateListTrimmer.Trim(GetID, bag, new FolderWatchFtpChannelList(), current, net);
            Assert.That(bag.GetSharedPropertyByInternalName("DoorChangedFiles"), Is.Null);
            Assert.That(bag.GetSharedPropertyByInternalName("DoorCurrentFile"), Is.Null);
            Assert.That(current.Count, Is.EqualTo(0));
        }
    }
}
