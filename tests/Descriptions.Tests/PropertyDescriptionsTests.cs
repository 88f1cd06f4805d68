using DevExpress.XtraEditors.Repository;
using NUnit.Framework;
using Selvevel.Core.TestSupport;
using System.Linq;
using Sydefen.ComponentProvider.Descriptions;
using Sydefen.ComponentProvider.Descriptions.FaultManager;
using Sydefen.Definitions.FaultManager;
using Sydefen.Definitions;
using Sydefen.Definitions.Property;
using Sydefen.Editors;
using Sydefen.Editors.FaultManager;

namespace Descriptions.Tests
{
    /// <summary>
    /// The editor infos of the descriptions (038) as the editor's start registers them
    /// (EditorProviderInitializer.RegisterComponents) and as the properties window then finds a row's editor
    /// (ComponentPropertiesPresenter.ShowPropertyRowsBag through EditorCreator). The descriptions themselves (caption,
    /// group, flags) carry WPF validation rules in their signatures, which do not load under Mono.
    /// </summary>
    [TestFixture]
    [UnitTest]
    public class PropertyDescriptionsTests
    {
        [Test]
        public void SharedEditorInfos_RegisteredAtTheEditorsStart_GiveAScreenElementsOpacityRowItsPercentTrackBar()
        {
            ComponentTypePropertyEditorInfos.InitPropertyEditorInfos();
            PropertyDescription opacity = new PropertyDescription { CleanComponentTypeName = "SydefenViewModel", InternalName = "Opacity", PropertyType = typeof(double), Value = 50.0 };

            EditorDescriptor edit = new EditorCreator().GetEditorDescriptor(null, opacity);

            Assert.IsInstanceOf<EditorDescriptorRangeTrackBar>(edit);
            RepositoryItemTrackBar trackBar = edit.Editor as RepositoryItemTrackBar;
            Assert.IsNotNull(trackBar);
            Assert.AreEqual(0, trackBar.Minimum);
            Assert.AreEqual(100, trackBar.Maximum);
        }

        [Test]
        public void FaultManagersEditorInfos_GiveItsMessageDefinitionsRowTheMessageListDialogsButton()
        {
            FaultManagerComponentPropertyEditorInfos.InitPropertyEditorInfos();
            PropertyDescription messages = new PropertyDescription { CleanComponentTypeName = "FaultManagerComponent", InternalName = "MessageDefinitions", PropertyType = typeof(FaultManagerMessageDefinitionList), Value = new FaultManagerMessageDefinitionList() };

            EditorDescriptor edit = new EditorCreator().GetEditorDescriptor(null, messages);

            Assert.IsInstanceOf<FaultManagerMessageDefinitionsEditorDescriptor>(edit);
            RepositoryItemButtonEdit button = edit.Editor as RepositoryItemButtonEdit;
            Assert.IsNotNull(button);
            Assert.AreEqual(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis, button.Buttons.Single().Kind);
        }

        [Test]
        public void DateTimeReceiversEditorInfos_GiveItsTypeRowTheDateTimeTypeEditor()
        {
            Sydefen.ComponentProvider.Descriptions.DateTimeReceiver.DateTimeReceiverPropertyEditorInfos.InitPropertyEditorInfos();
            PropertyDescription type = new PropertyDescription { CleanComponentTypeName = "DateTimeReceiverComponent", InternalName = "DateTimeReceiver_Property_Type", PropertyType = typeof(DateTimeType), Value = DateTimeType.Local };

            EditorDescriptor edit = new EditorCreator().GetEditorDescriptor(null, type);

            Assert.IsInstanceOf<Sydefen.Editors.DateTimeReceiver.EditorDescriptorDateTimeType>(edit);
        }
    }
}
