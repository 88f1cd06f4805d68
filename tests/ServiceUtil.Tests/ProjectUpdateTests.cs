using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using NUnit.Framework;
using Selvevel.Core.TestSupport;
using Selvevel.Core.Utilities.IO;
using Sydefen.ServiceUtil.Application;

namespace ServiceUtil.Tests
{
    // Both tests write and unpack zip files on disk: integration tests by TestSupportConstants' rule.
    [TestFixture]
    [IntegrationTest]
    public class ProjectUpdateTests
    {
        private TemporaryDirectory _TempDir;
        private string _Folder;

        [SetUp]
        public void SetUp()
        {
            _TempDir = new TemporaryDirectory();
            _Folder = _TempDir.FullName;
        }

        [TearDown]
        public void TearDown()
        {
            TestUtils.SafeDispose(ref _TempDir);
        }

        private string MakeZip(params string[] entryNamesAndContents)
        {
            string sZip = Path.Combine(_Folder, "update.zip");
            using (ZipOutputStream zs = new ZipOutputStream(File.Create(sZip)))
            {
                for (int i = 0; i < entryNamesAndContents.Length; i += 2)
                {
                    zs.PutNextEntry(new ZipEntry(entryNamesAndContents[i]));
                    byte[] data = System.Text.Encoding.UTF8.GetBytes(entryNamesAndContents[i + 1]);
                    zs.Write(data, 0, data.Length);
                    zs.CloseEntry();
                }
            }
            return sZip;
        }

        [Test]
        public void RestartWithProjectUpdate_UnpacksTheZipIntoTheWorkingFolder()
        {
            string sZip = MakeZip("PRJ0001/Project0001.SydefenProject", "<Project/>");
            string sWork = Path.Combine(_Folder, "work");
            Directory.CreateDirectory(sWork);

            // No such service on this machine: stopping and starting fail and are only logged.
            SeviceUtils.RestartWithProjectUpdate("Sydefen Test Service That Does Not Exist", sWork, sZip);

            Assert.AreEqual("<Project/>", File.ReadAllText(Path.Combine(sWork, "PRJ0001", "Project0001.SydefenProject")));
        }

        [Test]
        public void UnpackZipFile_SkipsAnEntryThatLeavesTheFolder()
        {
            string sZip = MakeZip("../outside.txt", "x", "inside.txt", "y");
            string sWork = Path.Combine(_Folder, "work");
            Directory.CreateDirectory(sWork);

            ZipTools.UnpackZipFile(sZip, sWork);

            Assert.IsFalse(File.Exists(Path.Combine(_Folder, "outside.txt")));
            Assert.AreEqual("y", File.ReadAllText(Path.Combine(sWork, "inside.txt")));
        }
    }
}
