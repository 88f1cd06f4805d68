using System.IO;
using DevExpress.XtraEditors;
using DevExpress.XtraWizard;
using NUnit.Framework;
using Selvevel.Core.TestSupport;
using Sydefen.Definitions.Info;
using Sydefen.UI.InputDialogs;
using static EditorUI.Tests.FormDriver;

namespace EditorUI.Tests
{
    [TestFixture]
    [IntegrationTest]
    public class NewSolutionWizardTests
    {
        private string _Dir;
        private SolutionInfo _Info;
        private NewSolutionWizard _Wizard;
        private WizardControl _Control;

        [SetUp]
        public void SetUp()
        {
            _Dir = Path.Combine(Path.GetTempPath(), "EditorUI.Tests." + Path.GetRandomFileName());
            Directory.CreateDirectory(_Dir);
            _Info = new SolutionInfo();
            _Wizard = new NewSolutionWizard(_Info, _Dir);
            _Wizard.Show();
            _Control = Find<WizardControl>(_Wizard, "wizardControl1");
        }

        [TearDown]
        public void TearDown()
        {
            _Wizard.Dispose();
            Directory.Delete(_Dir, true);
        }

        private void Next()
        {
            Press(ButtonWithText(_Control, _Control.SelectedPage == _Control.Pages[_Control.Pages.Count - 1] ? "Finish" : "Next >"));
        }

        private void AddProject(string sName)
        {
            Find<TextEdit>(_Wizard, "txtProjectName").Text = sName;
            Press(Find<SimpleButton>(_Wizard, "btnAddProject"));
        }

        private void AddPage(string sName, int nWidth, int nHeight)
        {
            Find<TextEdit>(_Wizard, "txtPageName").Text = sName;
            Find<SpinEdit>(_Wizard, "spinHorizontalResolution").EditValue = (decimal)nWidth;
            Find<SpinEdit>(_Wizard, "spinVerticalResolution").EditValue = (decimal)nHeight;
            Press(Find<SimpleButton>(_Wizard, "btnAddPage"));
        }

        [Test]
        public void Wizard_CollectsSolutionNameProjectAndPages()
        {
            Find<TextEdit>(_Wizard, "txtFolderName").Text = "Building";
            Next();
            AddProject("Floor1");
            Next();
            AddPage("Start", 1280, 800);
            AddPage("Lights", 1024, 768);
            Next();
            Next();

            Assert.AreEqual(System.Windows.Forms.DialogResult.OK, _Wizard.DialogResult);
            Assert.AreEqual("Building", _Info.Name);
            Assert.AreEqual(1, _Info.Projects.Count);
            ProjectInfo project = _Info.Projects[0];
            Assert.AreEqual("Floor1", project.Name);
            Assert.AreEqual(1, project.Pages.Count);
            PageInfo start = project.Pages[0];
            Assert.AreEqual("Start", start.Name);
            Assert.AreEqual(1280u, start.HorizontalResolution);
            Assert.AreEqual(800u, start.VerticalResolution);
            // A page added while a page is selected in the tree goes below it.
            Assert.AreEqual("Lights", start.SubPages[0].Name);
            Assert.AreEqual(768u, start.SubPages[0].VerticalResolution);
        }

        [Test]
        public void Wizard_RefusesAPageNamedLikeAPageWithSubPages()
        {
            Find<TextEdit>(_Wizard, "txtFolderName").Text = "Building";
            Next();
            AddProject("Floor1");
            Next();
            AddPage("Start", 1280, 800);
            AddPage("Lights", 1024, 768);
            AddPage("Start", 800, 600);
            Next();
            Next();

            ProjectInfo project = _Info.Projects[0];
            Assert.AreEqual(1, project.Pages.Count);
            PageInfo start = project.Pages[0];
            Assert.AreEqual(1, start.SubPages.Count);
            Assert.AreEqual("Lights", start.SubPages[0].Name);
            Assert.AreEqual(0, start.SubPages[0].SubPages.Count);
        }

        [Test]
        public void Wizard_RefusesEmptyAndExistingSolutionFoldersAndGoesOnOnlyWithOneProject()
        {
            BaseWizardPage solutionPage = _Control.SelectedPage;
            TextEdit folder = Find<TextEdit>(_Wizard, "txtFolderName");

            Next();
            Assert.AreSame(solutionPage, _Control.SelectedPage);

            Directory.CreateDirectory(Path.Combine(_Dir, "Existing"));
            folder.Text = "Existing";
            Next();
            Assert.AreSame(solutionPage, _Control.SelectedPage);
            Assert.IsEmpty(_Info.Name);

            folder.Text = "New";
            Next();
            BaseWizardPage projectPage = _Control.SelectedPage;
            Assert.AreNotSame(solutionPage, projectPage);

            Next();
            Assert.AreSame(projectPage, _Control.SelectedPage);

            AddProject("One");
            Assert.IsFalse(Find<SimpleButton>(_Wizard, "btnAddProject").Enabled);
            Next();
            Assert.AreNotSame(projectPage, _Control.SelectedPage);
        }
    }
}
