using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using NUnit.Framework;
using Selvevel.Core.TestSupport;
using Sydefen.ComponentModel.Facade;
using Sydefen.Definitions.Info;
using Sydefen.Editor.UI.TranslatorDictionaryControl;

namespace EditorUI.Tests
{
    /// <summary>
    /// The translator window as the editor creates it (TranslatorDictionaryControlPresenter.Create) on a
    /// project translated into English and German: the language files of the project's translation
    /// folder shown in its table, and a translation typed into a cell written to its file.
    /// </summary>
    [TestFixture]
    [IntegrationTest]
    [Apartment(ApartmentState.STA)]
    public class TranslatorDictionaryTests
    {
        private const string DAMAGED = "<de-DE><CUSTOMVARIABLES><VARIABLE Id=\"1\"";

        private string _Dir;
        private string _Folder;
        private ITranslatorDictionaryControlPresenter _Translations;

        private static ComponentModelFacade Model
        {
            get { return ComponentModelFacade.Singleton; }
        }

        [SetUp]
        public void SetUp()
        {
            _Dir = Path.Combine(Path.GetTempPath(), "EditorUI.Tests." + Path.GetRandomFileName());
            Directory.CreateDirectory(_Dir);

            SolutionInfo si = new SolutionInfo { Name = "Translations" };
            ProjectInfo project = new ProjectInfo { Name = "Project" };
            project.Pages.Add(new PageInfo { Name = "Page 1", HorizontalResolution = 800, VerticalResolution = 600 });
            project.LCIDs.Add(1033);
            project.LCIDs.Add(1031);
            si.Projects.Add(project);
            Assert.That(Model.CreateSolution(_Dir, si), Is.Not.Null);

            _Folder = Model.GetTranslationFolderForActiveProject();
            File.WriteAllText(Path.Combine(_Folder, "en-US.xml"),
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><en-US><CUSTOMVARIABLES><VARIABLE Id=\"1\" Key=\"$GREETING\">Hello</VARIABLE></CUSTOMVARIABLES></en-US>");
            _Translations = TranslatorDictionaryControlPresenter.Create();
        }

        [TearDown]
        public void TearDown()
        {
            _Translations.UserControlView.Dispose();
            Model.UnloadSolution(false);
            try
            {
                Directory.Delete(_Dir, true);
            }
            catch (IOException)
            {
            }
        }

        private TreeList Table
        {
            get { return FormDriver.Find<TreeList>(_Translations.UserControlView.UControl, "tlUILanguage"); }
        }

        private TreeListColumn GermanColumn
        {
            get { return Table.Columns.Cast<TreeListColumn>().Single(c => c.Tag is int && (int)c.Tag == 1031); }
        }

        private TreeListNode Greeting
        {
            get { return Table.Nodes.Single(n => n.Tag.ToString() == "1"); }
        }

        [Test]
        public void DamagedLanguageFileIsShownFromItsFreshCopy()
        {
            File.WriteAllText(Path.Combine(_Folder, "de-DE.xml"), DAMAGED);

            _Translations.AssignLCIDList();

            // The damaged German file is replaced by a copy of the English one, and the table shows
            // what the new file holds.
            XmlDocument german = new XmlDocument();
            german.Load(Path.Combine(_Folder, "de-DE.xml"));
            Assert.That(german.DocumentElement.Name, Is.EqualTo("de-DE"));
            Assert.That(Greeting.GetValue(GermanColumn), Is.EqualTo("Hello"));
        }

        [Test]
        public void DamagedEnglishBaseFileIsWrittenAnew()
        {
            File.WriteAllText(Path.Combine(_Folder, "en-US.xml"), "<en-US><CUSTOMVARIABLES>");
            File.WriteAllText(Path.Combine(_Folder, "de-DE.xml"),
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><de-DE><CUSTOMVARIABLES><VARIABLE Id=\"1\" Key=\"$GREETING\">Hallo</VARIABLE></CUSTOMVARIABLES></de-DE>");

            _Translations.AssignLCIDList();

            XmlDocument english = new XmlDocument();
            english.Load(Path.Combine(_Folder, "en-US.xml"));
            Assert.That(english.DocumentElement.Name, Is.EqualTo("en-US"));
            Assert.That(Greeting.GetValue(GermanColumn), Is.EqualTo("Hallo"));
        }

        [Test]
        public void TranslationTypedWhileTheLanguageFileIsDamagedIsSaved()
        {
            File.WriteAllText(Path.Combine(_Folder, "de-DE.xml"),
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><de-DE><CUSTOMVARIABLES><VARIABLE Id=\"1\" Key=\"$GREETING\">Hallo</VARIABLE></CUSTOMVARIABLES></de-DE>");
            _Translations.AssignLCIDList();
            Assert.That(Greeting.GetValue(GermanColumn), Is.EqualTo("Hallo"));

            // The file is damaged behind the editor's back, then the user types a translation.
            File.WriteAllText(Path.Combine(_Folder, "de-DE.xml"), DAMAGED);
            Greeting.SetValue(GermanColumn, "Guten Tag");

            XmlDocument german = new XmlDocument();
            german.Load(Path.Combine(_Folder, "de-DE.xml"));
            XmlElement variable = (XmlElement)german.SelectSingleNode("//VARIABLE[@Id=1]");
            Assert.That(variable, Is.Not.Null);
            Assert.That(variable.InnerText, Is.EqualTo("Guten Tag"));
        }
    }
}
