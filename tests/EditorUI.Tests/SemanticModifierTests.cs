using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using NUnit.Framework;
using Selvevel.Core.TestSupport;
using Sydefen.Definitions.IDs;
using Sydefen.Editor.Tools.SemanticModifier;

namespace EditorUI.Tests
{
    /// <summary>
    /// The semantic checks of a stored solution: a solution info file with projects (PRJ), pages
    /// (PAG) and components (COMP), and per page the view model files in PRJnnnn/PAGnnnn.
    /// </summary>
    [TestFixture]
    [IntegrationTest]
    public class SemanticModifierTests
    {
        private static readonly PPCID Project = new PPCID(1, 0, 0);
        private static readonly PPCID Master = new PPCID(1, 1, 0);
        private static readonly PPCID Start = new PPCID(1, 2, 0);

        private string _Dir;
        private string _SolutionInfo;

        [SetUp]
        public void SetUp()
        {
            _Dir = Path.Combine(Path.GetTempPath(), "EditorUI.Tests." + Path.GetRandomFileName());
            Directory.CreateDirectory(_Dir);
            _SolutionInfo = Path.Combine(_Dir, "Solution.SydefenSolutionInfo");
        }

        [TearDown]
        public void TearDown()
        {
            Directory.Delete(_Dir, true);
        }

        private static XElement Page(PPCID id, string sName, bool bMaster, params XElement[] components)
        {
            return new XElement("PAG", new XElement("ID", id), new XElement("Name", sName),
                                new XElement("IsMasterPage", bMaster), new XElement("MasterPageID", 0), components);
        }

        private static XElement Ep(string sName, XElement value)
        {
            return new XElement("EP", new XAttribute("Name", sName), value);
        }

        private string PageFile(PPCID page, string sFile)
        {
            string sDir = Path.Combine(_Dir, string.Format("PRJ{0:0000}", page.ProjID), string.Format("PAG{0:0000}", page.PageID));
            Directory.CreateDirectory(sDir);
            return Path.Combine(sDir, sFile);
        }

        private void WritePageViewModels(PPCID page, bool bPageIsMaster, bool bComponentsAreMaster)
        {
            new XElement("PAGEVM", Ep("IsMasterPage", new XElement("boolean", bPageIsMaster))).Save(PageFile(page, "Page.SydefenPageViewModel"));
            new XElement("PRESLIST",
                new XElement("PRES", new XAttribute("Type", "ButtonViewModel"), Ep("IsMasterPageComponent", new XElement("boolean", bComponentsAreMaster))))
                .Save(PageFile(page, "Page.SydefenViewModels"));
        }

        [Test]
        public void MasterPageCheck_FindsAndCorrectsViewModelsThatDisagreeWithTheSolution()
        {
            new XElement("SLN", new XElement("PRJ", new XElement("ID", Project),
                Page(Master, "Master", true), Page(Start, "Start", false))).Save(_SolutionInfo);
            WritePageViewModels(Master, false, true);
            WritePageViewModels(Start, false, false);
            string sBefore = File.ReadAllText(PageFile(Master, "Page.SydefenPageViewModel"));

            var check = new MasterPageModifier();
            StringBuilder sb = new StringBuilder();
            Assert.IsTrue(check.Validate(sb, _SolutionInfo, false));
            StringAssert.Contains("Error: IsMasterPage mismatch", sb.ToString());
            Assert.AreEqual(sBefore, File.ReadAllText(PageFile(Master, "Page.SydefenPageViewModel")));

            Assert.IsTrue(check.Validate(new StringBuilder(), _SolutionInfo, true));
            Assert.IsFalse(check.Validate(new StringBuilder(), _SolutionInfo, false));
            Assert.AreEqual("true", XDocument.Load(PageFile(Master, "Page.SydefenPageViewModel")).Descendants("boolean").Single().Value);
        }

        [Test]
        public void MasterPageIdCheck_ResetsDifferingIdsOfWhichNoneIsAMasterPage()
        {
            XElement start = Page(Start, "Start", false);
            start.SetElementValue("MasterPageID", new PPCID(1, 3, 0));
            new XElement("SLN", new XElement("PRJ", new XElement("ID", Project), Page(Master, "Master", true), start)).Save(_SolutionInfo);
            foreach (PPCID page in new[] { Master, Start })
            {
                new XElement("PAGEVM", Ep("MasterPageID", new XElement("MasterPageSolutionInfo", new XElement("PPCID", 0))))
                    .Save(PageFile(page, "Page.SydefenPageViewModel"));
            }

            var check = new MasterPageIDModifier();
            Assert.IsTrue(check.Validate(new StringBuilder(), _SolutionInfo, true));
            Assert.IsFalse(check.Validate(new StringBuilder(), _SolutionInfo, false));
            Assert.AreEqual("0", XDocument.Load(_SolutionInfo).Descendants("PAG").Single(p => p.Element("Name").Value == "Start").Element("MasterPageID").Value);
        }

        [Test]
        public void ParentCheck_PutsAComponentWhoseParentIsNoContainerOntoItsPage()
        {
            PPCID button = new PPCID(1, 2, 7);
            PPCID text = new PPCID(1, 2, 8);
            new XElement("SLN", new XElement("PRJ", new XElement("ID", Project),
                Page(Start, "Start", false,
                     new XElement("COMP", new XElement("ID", button), new XElement("PID", Start)),
                     new XElement("COMP", new XElement("ID", text), new XElement("PID", button))))).Save(_SolutionInfo);
            XElement ViewModel(PPCID id, PPCID parent) => new XElement("PRES",
                Ep("ID", new XElement("PPCID", id)), Ep("Parent", new XElement("PPCID", parent)));
            new XElement("PRESLIST", ViewModel(button, Start), ViewModel(text, button)).Save(PageFile(Start, "Page.SydefenViewModels"));
            XElement Component(PPCID id, string sType) => new XElement("COMP", new XAttribute("Type", sType), Ep("ID", new XElement("PPCID", id)));
            new XElement("COMPLIST", Component(button, "Sydefen.ComponentProvider.Components.Button.ButtonComponent"),
                         Component(text, "Sydefen.ComponentProvider.Components.Text.TextComponent")).Save(PageFile(Start, "Page.SydefenComponents"));

            StringBuilder sb = new StringBuilder();
            Assert.IsTrue(new ParentPlausibilityModifier().Validate(sb, _SolutionInfo, true), sb.ToString());

            XElement textInSolution = XDocument.Load(_SolutionInfo).Descendants("COMP").Single(c => c.Element("ID").Value == text.ToString());
            Assert.AreEqual(Start.ToString(), textInSolution.Element("PID").Value);
            XElement textViewModel = XDocument.Load(PageFile(Start, "Page.SydefenViewModels")).Descendants("PRES").Last();
            Assert.AreEqual(Start.ToString(), textViewModel.Elements("EP").Single(e => e.Attribute("Name").Value == "Parent").Element("PPCID").Value);
        }
        [Test]
        public void MasterPageCheck_ResetsTheMasterPageOfAMasterPage_CountCheckReportsMissingComponents()
        {
            XElement master = Page(Master, "Master", true, new XElement("COMP", new XElement("ID", new PPCID(1, 1, 3)), new XElement("PID", Master)));
            master.SetElementValue("MasterPageID", Start);
            new XElement("SLN", new XElement("PRJ", new XElement("ID", Project), master)).Save(_SolutionInfo);
            new XElement("PAGEVM", Ep("MasterPageID", new XElement("MasterPageSolutionInfo", new XElement("PPCID", Start))))
                .Save(PageFile(Master, "Page.SydefenPageViewModel"));
            new XElement("PRESLIST", new XElement("PRES")).Save(PageFile(Master, "Page.SydefenViewModels"));
            new XElement("COMPLIST").Save(PageFile(Master, "Page.SydefenComponents"));

            var check = new IsMasterPageMasterPageIDModifier();
            Assert.IsTrue(check.Validate(new StringBuilder(), _SolutionInfo, true));
            Assert.IsFalse(check.Validate(new StringBuilder(), _SolutionInfo, false));
            Assert.AreEqual("0", XDocument.Load(_SolutionInfo).Descendants("MasterPageID").Single().Value);
            Assert.AreEqual("0", XDocument.Load(PageFile(Master, "Page.SydefenPageViewModel")).Descendants("PPCID").Single().Value);

            StringBuilder sb = new StringBuilder();
            Assert.IsTrue(new ComponentCountModifier().Validate(sb, _SolutionInfo, true));
            StringAssert.Contains("1 components in SolutionInfo, 1 in ViewModels, 0 in Components", sb.ToString());
        }
    }
}
