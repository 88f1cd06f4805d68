using System;
using System.IO;
using NUnit.Framework;
using ComponentModel.Tests.Views;
using Sydefen.Component.Definitions.TypeInfo;
using Sydefen.ComponentModel;
using Sydefen.ComponentModel.Facade;
using Sydefen.ComponentProvider.TypeInfo;
using Sydefen.ComponentProvider.ViewModelVisible.LookUpEditorOrg;
using Sydefen.DataPackets;
using Sydefen.Definitions.IDs;
using Sydefen.Editors.FontEditor;

namespace ComponentModel.Tests
{
    /// <summary>
    /// The way from a visible component to its view model in one process (the editor's
    /// simulation). Most view models of 034 need WPF, which Mono lacks, so the text component is
    /// paired here with a view model that records what arrives (tests/ComponentModel.Views).
    /// </summary>
    [TestFixture]
    public class ViewTests
    {
        private string _Folder;

        [SetUp]
        public void SetUp()
        {
            _Folder = Path.Combine(Path.GetTempPath(), "ComponentModelViewTests_" + Guid.NewGuid().ToString("N"));
        }

        [TearDown]
        public void TearDown()
        {
            ComponentModelFacade.Singleton.UnloadSolution(false);
            try
            {
                Directory.Delete(_Folder, true);
            }
            catch (IOException)
            {
            }
        }

        [Test]
        public void ViewModelTakesTheVisibilityItsComponentSendsToTheView()
        {
            ComponentTypeInfo cti = new ComponentTypeInfo()
            {
                ComponentTypeVisibleName = "Text (recorded)",
                ComponentTypeName = "TextComponent",
                ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.Text",
                ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll",
                ViewModelTypeName = "RecordingViewModel",
                ViewModelTypeNamespace = "ComponentModel.Tests.Views",
                ViewModelTypeAssemblyFile = "ComponentModel.Tests.Views.dll"
            };
            ComponentModelFacade cmf = ComponentModelFacade.Singleton;
            Assert.That(cmf.LoadSolution(TestSolution.Create(_Folder), null, new SolutionHandlingInfo()), Is.True);
            PPCID textID = cmf.AddNewComponentConglomerate(TestSolution.Page, cti);
            cmf.Start(TestSolution.Project);

            RecordingViewModel vm = (RecordingViewModel)cmf.GetViewModel(textID);
            vm.ChangedProperties.Clear();
            cmf.GetComponent(textID).SharedProperties.GetSharedPropertyByInternalName("Sichtbar").ReceiveValue(false, DateTime.Now);

            Assert.That(vm.Packets.Count, Is.EqualTo(1));
            Assert.That(vm.Packets[0].ID, Is.EqualTo(textID));
            Assert.That(vm.Packets[0].Visible, Is.EqualTo(0));
            Assert.That(vm.ChangedProperties, Does.Contain("Visibility"));
        }

        /// <summary>
        /// The lookup editor's search mode, set in the property grid: its list holds the project's
        /// components whose names start with the filter, the filter cut off, with their pages.
        /// </summary>
        [Test]
        public void LookupEditorSearchListsTheComponentsItsFilterNames()
        {
            IComponentTypeInfo cti = TestSolution.Register(new LookUpEditorOrgTypeInfo());
            ComponentModelFacade cmf = ComponentModelFacade.Singleton;
            Assert.That(cmf.LoadSolution(TestSolution.Create(_Folder), null, new SolutionHandlingInfo()), Is.True);
            PPCID search = cmf.AddNewComponentConglomerate(TestSolution.Page, new PPCID(1, 1, 1), "Search", cti);
            cmf.AddNewComponentConglomerate(TestSolution.Page, new PPCID(1, 1, 2), "Hall.Lamp", cti);
            cmf.AddNewComponentConglomerate(TestSolution.Page, new PPCID(1, 1, 3), "Kitchen.Lamp", cti);

            string sReason;
            Assert.That(cmf.TriggerPropertyValue(search, "ComponentFilter", "Hall.", out sReason), Is.True, sReason);
            Assert.That(cmf.TriggerPropertyValue(search, "SearchComponentMode", true, out sReason), Is.True, sReason);

            System.Data.DataTable list = ((LookUpEditorOrgViewModel)cmf.GetViewModel(search)).DataSource;
            Assert.That(list.Rows.Count, Is.EqualTo(1));
            Assert.That(list.Rows[0].ItemArray, Is.EqualTo(new object[] { "Lamp", "Page" }));
        }

        /// <summary>
        /// The text format is saved with the page's view models and read back when the solution is
        /// loaded again, also where WPF is missing (its serializer does without it). The view
        /// model is loaded by its type, so a type info with the recording view model is
        /// registered (the one the server's tests register, if none is yet).
        /// </summary>
        [Test]
        public void TextFormatOfAViewModelIsSavedWithThePageAndReadBack()
        {
            IComponentTypeInfo cti = ItemsProvider.Singleton.GetViewModelTypeInfo("ComponentModel.Tests.Views.RecordingViewModel");
            if (cti == null)
            {
                cti = new ComponentTypeInfo()
                {
                    ComponentTypeVisibleName = "Text edit (recorded)",
                    ComponentTypeName = "TextEditComponent",
                    ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.TextEdit",
                    ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll",
                    ViewModelTypeName = "RecordingViewModel",
                    ViewModelTypeNamespace = "ComponentModel.Tests.Views",
                    ViewModelTypeAssemblyFile = "ComponentModel.Tests.Views.dll"
                };
                ItemsProvider.Singleton.RegisterComponentType(cti);
            }
            ComponentModelFacade cmf = ComponentModelFacade.Singleton;
            string sSolutionFile = TestSolution.Create(_Folder);
            Assert.That(cmf.LoadSolution(sSolutionFile, null, new SolutionHandlingInfo()), Is.True);
            PPCID id = cmf.AddNewComponentConglomerate(TestSolution.Page, cti);
            ((RecordingViewModel)cmf.GetViewModel(id)).TextFormat = new SydefenTextFormatData() { FontAlignmentName = "Center", FontSize = 20 };
            Assert.That(cmf.SavePage(_Folder, TestSolution.Page, null), Is.True);
            cmf.UnloadSolution(false);

            Assert.That(cmf.LoadSolution(sSolutionFile, null, new SolutionHandlingInfo()), Is.True);
            SydefenTextFormatData read = ((RecordingViewModel)cmf.GetViewModel(id)).TextFormat;
            Assert.That(read.FontSize, Is.EqualTo(20));
            Assert.That(read.FontAlignmentName, Is.EqualTo("Center"));
        }
    }
}
