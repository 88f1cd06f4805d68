using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;
using NUnit.Framework;
using Sydefen.ComponentModel.Facade;
using Sydefen.DataPackets;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.Rights;
using Sydefen.Definitions.WCF;
using Sydefen.Editor.UI.ServerDiscovery;
using Sydefen.Utils.Settings;
using Sydefen.Utils.UserManagement;
using Sydefen.Utils.ZipTools;
using Sydefen.WcfService.ServiceContracts;
using SydeFenServerConsole;

namespace Server.Tests
{
    /// <summary>
    /// The server's download and REST services as the editor and web clients reach them: a
    /// running ServerRuntime, the editor's proxy (UploadDownloadProxyCreator, one proxy a call:
    /// Mono's streamed net.tcp takes one call a channel) and plain HTTP.
    /// </summary>
    [TestFixture]
    public class DownloadServiceTests
    {
        private string _Folder;
        private ServerRuntime _Runtime;
        private int _DownloadPort;
        private int _RestPort;

        [SetUp]
        public void SetUp()
        {
            _Folder = Path.Combine(Path.GetTempPath(), "ServerDownloadTests_" + Guid.NewGuid().ToString("N"));
            _Runtime = new ServerRuntime();
            ServerRuntime.ReadSettings(_Folder + ".config");
            ServerStartTests.SaveSolutionWithTextEdit(_Folder);
            _DownloadPort = CommunicationServiceTests.FreePort();
            _RestPort = CommunicationServiceTests.FreePort();
            ServerConfigSettingsManager.Singleton.SetConfigValue("Startup/ServerPort", CommunicationServiceTests.FreePort().ToString());
            ServerConfigSettingsManager.Singleton.SetConfigValue("Startup/ServerDownloadPort", _DownloadPort.ToString());
            ServerConfigSettingsManager.Singleton.SetConfigValue("Startup/ServerRestPort", _RestPort.ToString());
            ServerConfigSettingsManager.Singleton.SetConfigValue("Startup/ServerWebsocketPortOpen", false);
            Assert.That(_Runtime.Start(_Folder, true), Is.True);
        }

        [TearDown]
        public void TearDown()
        {
            _Runtime.Stop();
            File.Delete(_Folder + ".config");
            foreach (string sDir in new[] { _Folder, _Folder + "_upload", _Folder + "_download" })
            {
                try
                {
                    Directory.Delete(sDir, true);
                }
                catch (IOException)
                {
                }
            }
        }

        /// <summary>
        /// A call on a proxy the editor's creator makes for the server (on a thread of its own:
        /// Mono's WCF leaves an ambient transaction on the thread that uses it).
        /// </summary>
        private T CallServer<T>(Func<ISydefenServerDownloadService, T> call)
        {
            SydefenServerInfo esi = new SydefenServerInfo();
            esi.DiscoveryPacket = new DiscoveryDataPacket()
            {
                DownloadServerAddress = "net.tcp://127.0.0.1:" + _DownloadPort + "/Sydefen.DownloadService",
                DownloadBindingType = WCFDef.NET_TCP_BINDING
            };
            T result = default(T);
            CommunicationServiceTests.RunOnOwnThread(() =>
            {
                using (UploadDownloadProxyCreator creator = new UploadDownloadProxyCreator())
                {
                    result = call(creator.Create(esi));
                }
            });
            return result;
        }

        [Test]
        public void CheckUserTakesOnlyAnAdministratorWithHisPassword()
        {
            Assert.That(CallServer(p => p.CheckUser(UMUtils.ToUserPackage(UserManagerDef.UM_USER_ADMIN, string.Empty), true, true)), Is.True);
            Assert.That(CallServer(p => p.CheckUser(UMUtils.ToUserPackage(UserManagerDef.UM_USER_ADMIN, "wrong"), true, true)), Is.False);
            Assert.That(CallServer(p => p.CheckUser(UMUtils.ToUserPackage(UserManagerDef.UM_USER_CONTROLLER, string.Empty), true, true)), Is.False);
        }

        [Test]
        public void UploadedSolutionReachesTheServersFolderAndDownloadsBack()
        {
            // The solution to upload: the server's own files with another name in its info.
            string sUpload = _Folder + "_upload";
            StringList files = new StringList();
            foreach (string sFile in Directory.GetFiles(_Folder, "*", SearchOption.AllDirectories).Where(f => Path.GetFileName(Path.GetDirectoryName(f)) != "DBs"))
            {
                string sCopy = sUpload + sFile.Substring(_Folder.Length);
                Directory.CreateDirectory(Path.GetDirectoryName(sCopy));
                File.Copy(sFile, sCopy);
                files.Add(sCopy);
            }
            string sInfo = Path.Combine(sUpload, "Solution.SydefenSolutionInfo");
            File.WriteAllText(sInfo, File.ReadAllText(sInfo).Replace("<Name>Test</Name>", "<Name>Uploaded</Name>"));
            ZipFilesInfo zfi = new ZipFilesInfo() { Files = files, SolutionPath = sUpload, ZipContainerFile = sUpload + ".zip" };
            ZipTools.ZipSolution(zfi);
            try
            {
                CallServer(p =>
                {
                    using (FileStream fs = File.OpenRead(zfi.ZipContainerFile))
                    {
                        p.UploadZippedProject(fs);
                    }
                    return true;
                });
            }
            finally
            {
                File.Delete(zfi.ZipContainerFile);
            }

            // The service utility unpacks it into the running solution's folder.
            string sServerInfo = Path.Combine(_Folder, "Solution.SydefenSolutionInfo");
            DateTime until = DateTime.Now.AddSeconds(60);
            while (!File.ReadAllText(sServerInfo).Contains("<Name>Uploaded</Name>") && DateTime.Now < until)
            {
                Thread.Sleep(200);
            }
            Assert.That(File.ReadAllText(sServerInfo), Does.Contain("<Name>Uploaded</Name>"));

            string sDownload = _Folder + "_download";
            string sAdmin = UMUtils.ToUserPackage(UserManagerDef.UM_USER_ADMIN, string.Empty);
            Assert.That(CallServer(p => ComponentModelFacade.Singleton.Download(p, sDownload, sAdmin)), Is.True);
            string[] uploaded = files.Select(f => f.Substring(sUpload.Length)).OrderBy(f => f).ToArray();
            string[] downloaded = Directory.GetFiles(sDownload, "*", SearchOption.AllDirectories).Select(f => f.Substring(sDownload.Length)).OrderBy(f => f).ToArray();
            Assert.That(downloaded, Is.EqualTo(uploaded));
            foreach (string sFile in uploaded)
            {
                Assert.That(File.ReadAllBytes(sDownload + sFile), Is.EqualTo(File.ReadAllBytes(sUpload + sFile)), sFile);
            }
        }

        [Test]
        public void AnUploadSendsTheRuntimeDatabasesOnlyWhenAsked()
        {
            // The editor's model is the server's here: it uploads the server's own solution.
            string[] dbs = Directory.GetFiles(_Folder, "*", SearchOption.AllDirectories).Where(f => Path.GetFileName(Path.GetDirectoryName(f)) == "DBs")
                .Select(f => f.Substring(_Folder.Length + 1)).ToArray();
            Assert.That(dbs, Is.Not.Empty);
            Assert.That(UploadedEntries(true), Is.SupersetOf(dbs));
            Assert.That(UploadedEntries(false).Intersect(dbs), Is.Empty);
        }

        /// <summary>
        /// The names in the zip the server keeps of an upload of the loaded solution (until the
        /// service utility, which waits a second before it unpacks, has ended).
        /// </summary>
        private string[] UploadedEntries(bool IncludeRtDb)
        {
            string[] kept = Directory.GetFiles(Path.GetTempPath(), "SydefenUpload_*.zip");
            Assert.That(CallServer(p => ComponentModelFacade.Singleton.Upload(p, IncludeRtDb)), Is.True);
            string sZip = Directory.GetFiles(Path.GetTempPath(), "SydefenUpload_*.zip").Except(kept).Single();
            string[] entries;
            using (ZipFile zf = new ZipFile(sZip))
            {
                entries = zf.Cast<ZipEntry>().Select(e => e.Name).ToArray();
            }
            DateTime until = DateTime.Now.AddSeconds(30);
            while (File.Exists(sZip) && DateTime.Now < until)
            {
                Thread.Sleep(200);
            }
            return entries;
        }

        [Test]
        public void RestPingAndSolutionStatusAnswerOverHttp()
        {
            string sRest = "http://127.0.0.1:" + _RestPort + "/Sydefen.RESTServices/";
            using (WebClient wc = new WebClient())
            {
                Assert.That(wc.DownloadString(sRest + "Ping"), Does.Contain("\"PingResult\":true"));

                string status = wc.DownloadString(sRest + "ReqASSI");
                Assert.That(status, Does.Contain("\"ServerIsUp\":true"));
                Assert.That(status, Does.Contain(ComponentModelFacade.Singleton.GetSolutionID().ID.ToString()));
                Assert.That(status, Does.Contain("\"FN\":\"Page.SydefenViewModels\""));
            }
        }
    }
}
