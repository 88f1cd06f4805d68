using System.Collections.Generic;
using System.IO;
using System.Linq;
using DevExpress.XtraBars;
using NUnit.Framework;
using Selvevel.Core.TestSupport;
using Sydefen.Editor.Tools.MostRecentFiles;

namespace EditorUI.Tests
{
    [TestFixture]
    [UnitTest]
    public class MostRecentFilesTests
    {
        private string _Dir;

        [SetUp]
        public void SetUp()
        {
            _Dir = Path.Combine(Path.GetTempPath(), "EditorUI.Tests." + Path.GetRandomFileName());
            Directory.CreateDirectory(_Dir);
        }

        [TearDown]
        public void TearDown()
        {
            Directory.Delete(_Dir, true);
        }

        private string Solution(string sName)
        {
            string sFile = Path.Combine(_Dir, sName + ".SydefenSolution");
            File.WriteAllText(sFile, string.Empty);
            return sFile;
        }

        private static List<string> Captions(BarSubItem parent)
        {
            return parent.ItemLinks.Select(l => l.Caption).ToList();
        }

        [Test]
        public void RecentList_KeepsTheLastOpenedFirstAcrossSaveAndLoad()
        {
            var manager = new MostRecentFileManagerUsingBarManager();
            var barManager = new BarManager();
            var recent = new BarSubItem(barManager, "Recent");
            string a = Solution("A"), b = Solution("B"), c = Solution("C");

            manager.AddToMostRecentFiles(a, recent, barManager);
            manager.AddToMostRecentFiles(b, recent, barManager);
            manager.AddToMostRecentFiles(c, recent, barManager);
            manager.AddToMostRecentFiles(a, recent, barManager);
            CollectionAssert.AreEqual(new[] { a, c, b }, Captions(recent));

            string sIni = Path.Combine(_Dir, "EditorRecentFiles.ini");
            manager.SaveMostRecentFiles(sIni, recent);
            var reloaded = new BarSubItem(barManager, "Recent");
            manager.LoadMostRecentFiles(sIni, reloaded, barManager);
            CollectionAssert.AreEqual(new[] { a, c, b }, Captions(reloaded));
        }

        [Test]
        public void RecentList_HoldsFiveExistingFilesAndDropsTheOldest()
        {
            var manager = new MostRecentFileManagerUsingBarManager();
            var barManager = new BarManager();
            var recent = new BarSubItem(barManager, "Recent");
            var files = Enumerable.Range(1, 6).Select(i => Solution("S" + i)).ToList();

            foreach (string f in files)
            {
                manager.AddToMostRecentFiles(f, recent, barManager);
            }
            manager.AddToMostRecentFiles(Path.Combine(_Dir, "missing.SydefenSolution"), recent, barManager);

            Assert.AreEqual(5, recent.ItemLinks.Count);
            Assert.AreEqual(files[5], recent.ItemLinks[0].Caption);
            CollectionAssert.DoesNotContain(Captions(recent), files[0]);
        }
    }
}
