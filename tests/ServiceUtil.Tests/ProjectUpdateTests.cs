using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using NUnit.Framework;
using Sydefen.ServiceUtil.Application;

namespace ServiceUtil.Tests
{
    [TestFixture]
    public class ProjectUpdateTests
    {
        private string _Folder;

        [SetUp]
        public void SetUp()
        {
            _Folder = Path.Combine(Path.GetTempPath(), "ServiceUtilTests_" + Path.GetRandomFileName());
            Directory.CreateDirectory(_Folder);
        }

        [TearDown]
        public void TearDown()
        {
            Directory.Delete(_Folder, true);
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
