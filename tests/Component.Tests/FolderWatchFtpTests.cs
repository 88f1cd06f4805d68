using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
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
    /// and current file outputs, which follow a rename and go with a removed folder; a file put in
    /// a watched folder reaches the FTP server (a local peer), packed in the folder's archive.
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
            [Test]
        public void AChangedFileReachesTheFtpServerInItsFoldersArchive()
        {
            string folder = Path.Combine(Path.GetTempPath(), "FolderWatchFtpTest_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "door.txt"), "opened 07:12");
            using (FtpPeer peer = new FtpPeer())
            {
                RecordingFacade net = new RecordingFacade();
                FolderWatchFtpComponent component = ComponentRun.Start(new FolderWatchFtpComponent(), net, configure: c =>
                {
                    FolderWatchFtpChannelList folders = new FolderWatchFtpChannelList();
                    folders.AddCandidate(new FolderWatchFtpChannel { ID = 1, Name = "Cam", Folder = folder });
                    ComponentRun.Set(c, "FoldersToWatch", folders);
                    ComponentRun.Set(c, "FtpConnection", new FolderWatchFtpConnection { Server = "127.0.0.1", Port = peer.Port, UserName = "u", Password = "p", SubFolder = "/in" });
                });
                try
                {
                    ComponentRun.Receive(component, "SPUpdate", true);
                    Assert.That(SpinWait.SpinUntil(() => net.SentOn("SPDone").Contains(true), TimeSpan.FromSeconds(60)), Is.True, "sync not done");

                    KeyValuePair<string, byte[]> upload = peer.Stored.Single();
                    StringAssert.StartsWith("/in/Cam/Cam_", upload.Key);
                    using (ZipArchive zip = new ZipArchive(new MemoryStream(upload.Value)))
                    using (StreamReader reader = new StreamReader(zip.GetEntry("door.txt").Open()))
                    {
                        Assert.That(reader.ReadToEnd(), Is.EqualTo("opened 07:12"));
                    }
                    Assert.That(net.SentOn("CamChangedFiles"), Has.Member("door.txt"));
                    Assert.That(net.SentOn("LastSyncFileCount").Last(), Is.EqualTo(1));

                    // Nothing changed since: the next sync sends nothing.
                    int done = net.SentOn("SPDone").Count(v => true.Equals(v));
                    ComponentRun.Receive(component, "SPUpdate", true);
                    Assert.That(SpinWait.SpinUntil(() => net.SentOn("SPDone").Count(v => true.Equals(v)) > done, TimeSpan.FromSeconds(60)), Is.True);
                    Assert.That(peer.Stored.Count, Is.EqualTo(1));
                }
                finally
                {
                    ComponentRun.Stop(component);
                    Directory.Delete(folder, true);
                }
            }
        }

        [Test]
        public void AFileNotSentForAnUnreachableServerIsSentWithTheNextSync()
        {
            string folder = Path.Combine(Path.GetTempPath(), "FolderWatchFtpTest_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "meter.csv"), "1;2");
            TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            int closedPort = ((IPEndPoint)closed.LocalEndpoint).Port;
            closed.Stop();
            using (FtpPeer peer = new FtpPeer())
            {
                RecordingFacade net = new RecordingFacade();
                FolderWatchFtpComponent component = ComponentRun.Start(new FolderWatchFtpComponent(), net, configure: c =>
                {
                    FolderWatchFtpChannelList folders = new FolderWatchFtpChannelList();
                    folders.AddCandidate(new FolderWatchFtpChannel { ID = 1, Name = "Meter", Folder = folder });
                    ComponentRun.Set(c, "FoldersToWatch", folders);
                    ComponentRun.Set(c, "FtpConnection", new FolderWatchFtpConnection { Server = "127.0.0.1", Port = closedPort });
                });
                try
                {
                    ComponentRun.Receive(component, "SPUpdate", true);
                    Assert.That(SpinWait.SpinUntil(() => net.SentOn("SPDone").Contains(true), TimeSpan.FromSeconds(60)), Is.True);
                    Assert.That(net.SentOn("SPError"), Has.Member(true));
                    Assert.That(net.SentOn("ConnectionState").Last(), Is.EqualTo(false));

                    ComponentRun.Set(component, "FtpConnection", new FolderWatchFtpConnection { Server = "127.0.0.1", Port = peer.Port });
                    int done = net.SentOn("SPDone").Count(v => true.Equals(v));
                    ComponentRun.Receive(component, "SPUpdate", true);
                    Assert.That(SpinWait.SpinUntil(() => net.SentOn("SPDone").Count(v => true.Equals(v)) > done, TimeSpan.FromSeconds(60)), Is.True);
                    Assert.That(peer.Stored.Single().Key, Does.StartWith("/Meter/Meter_"));
                }
                finally
                {
                    ComponentRun.Stop(component);
                    Directory.Delete(folder, true);
                }
            }
        }
    }
}
