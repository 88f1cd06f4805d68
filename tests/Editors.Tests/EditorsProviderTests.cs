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
    /// Editors registered per component property (EditorsProvider), as the property descriptions register them and
    /// EditorCreator takes them: the registered descriptor with its data.
    /// </summary>
    [TestFixture]
    [UnitTest]
    public class EditorsProviderTests
    {
        [Test]
        public void RegisteredDescriptor_IsFoundByPropertyAndBuildsItsEditorFromTheRegisteredData()
        {
            EditorsProvider provider = new EditorsProvider();
            provider.RegisterEditorDescriptor("LoggerComponent.FileName", typeof(EditorDescriptorFileDialog),
                new EditorDescriptorFileDialogData("Log (*.log)|*.log", "Log file", true, false));

            EditorDescriptor desc = provider.GetEditorDescriptor("LoggerComponent.FileName");
            PropertyDescription pd = new PropertyDescription { InternalName = "FileName", PropertyType = typeof(string), Value = "a.log" };
            desc.Init(pd, pd.Value, null, desc.Data);

            RepositoryItemButtonEdit edit = provider.GetRepositoryItem("LoggerComponent.FileName") as RepositoryItemButtonEdit;
            Assert.IsNotNull(edit);
            Assert.AreEqual(ButtonPredefines.Ellipsis, edit.Buttons[0].Kind);
            Assert.IsNull(provider.GetEditorDescriptor("LoggerComponent.Other"));
        }

        [Test]
        public void RegisteringAPropertyTwice_IsRefused()
        {
            EditorsProvider provider = new EditorsProvider();
            provider.RegisterEditorDescriptor("LoggerComponent.Mode", typeof(EditorDescriptorText), null);

            Assert.Throws<Exception>(() => provider.RegisterEditorDescriptor("LoggerComponent.Mode", typeof(EditorDescriptorInt), null));
        }
    }
}
