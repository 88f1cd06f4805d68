using System;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using NUnit.Framework;
using Selvevel.Core.TestSupport;
using Sydefen.Definitions;
using Sydefen.Definitions.Property;
using Sydefen.Editors;
using Sydefen.Editors.Data;

namespace Editors.Tests
{
    /// <summary>
    /// How a property gets its editor: an editor registered for the component's property (EditorsProvider, with
    /// its data) comes first, else the editor of the property's type (EditorCreator).
    /// </summary>
    [TestFixture]
    [UnitTest]
    public class EditorsProviderTests
    {
        private static PropertyDescription Property(string sComponentType, string sName, Type type, object value)
        {
            return new PropertyDescription { CleanComponentTypeName = sComponentType, InternalName = sName, PropertyType = type, Value = value };
        }

        [Test]
        public void RegisteredDescriptor_ComesBeforeTheTypesEditorAndBuildsItsEditorFromTheRegisteredData()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor("LoggerComponent.FileName", typeof(EditorDescriptorFileDialog),
                new EditorDescriptorFileDialogData("Log (*.log)|*.log", "Log file", true, false));

            EditorDescriptor registered = PropertyGrid.Creator.GetEditorDescriptor(null, Property("LoggerComponent", "FileName", typeof(string), "a.log"));
            EditorDescriptor byType = PropertyGrid.Creator.GetEditorDescriptor(null, Property("LoggerComponent", "Title", typeof(string), "a"));

            Assert.IsInstanceOf<EditorDescriptorFileDialog>(registered);
            RepositoryItemButtonEdit edit = registered.Editor as RepositoryItemButtonEdit;
            Assert.IsNotNull(edit);
            Assert.AreEqual(ButtonPredefines.Ellipsis, edit.Buttons[0].Kind);
            Assert.IsInstanceOf<EditorDescriptorText>(byType);
        }

        [Test]
        public void PropertyOfATypeWithoutEditor_GetsNone()
        {
            Assert.IsNull(PropertyGrid.Creator.GetEditorDescriptor(null, Property("LoggerComponent", "Key", typeof(Guid), Guid.Empty)));
        }

        [Test]
        public void RegisteringAPropertyTwice_IsRefused()
        {
            EditorsProvider provider = new EditorsProvider();
            provider.RegisterEditorDescriptor("LoggerComponent.Mode", typeof(EditorDescriptorText), null);

            Assert.Throws<Exception>(() => provider.RegisterEditorDescriptor("LoggerComponent.Mode", typeof(EditorDescriptorInt), null));
        }

        [Test]
        public void DisposingOneCreator_LeavesTheOtherCreatorsAndTheProviderTheirEditors()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor("LoggerComponent.Folder", typeof(EditorDescriptorText));

            new EditorCreator().Dispose();

            Assert.IsInstanceOf<EditorDescriptorText>(PropertyGrid.Creator.GetEditorDescriptor(null, Property("LoggerComponent", "Folder", typeof(Guid), Guid.Empty)));
            Assert.IsInstanceOf<EditorDescriptorBool>(new EditorCreator().GetEditorDescriptor(null, Property("LoggerComponent", "Active", typeof(bool), true)));
        }
    }
}
