using DevExpress.XtraEditors.Repository;
using NUnit.Framework;
using Selvevel.Core.TestSupport;
using Sydefen.ComponentProvider.Descriptions;
using Sydefen.Definitions;
using Sydefen.Definitions.Property;
using Sydefen.Editors;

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
    }
}
