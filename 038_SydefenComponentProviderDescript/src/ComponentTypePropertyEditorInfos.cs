/*
 * Registers custom editors with the EditorsProvider singleton under "TypeName.PropertyName" keys,
 * which match the type keys used by the description classes. Opacity, CornerRadius and
 * BorderThicknessSurrogateValue get a range track bar with percentage range data. LayerID gets a
 * byte editor with null editor data.
 */
using Sydefen.Editors.Data;
using Sydefen.Editors;
using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.Descriptions
{
    public class ComponentTypePropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor("SydefenViewModel.Opacity", typeof(EditorDescriptorRangeTrackBar), EditorDescriptorPercentageRangeData.Create());
            EditorsProvider.Singleton.RegisterEditorDescriptor("SydefenViewModel.CornerRadius", typeof(EditorDescriptorRangeTrackBar), EditorDescriptorPercentageRangeData.Create());
            EditorsProvider.Singleton.RegisterEditorDescriptor("SydefenComponentViewModel.LayerID", typeof(EditorDescriptorByte), (EditorData)null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("SydefenViewModel.BorderThicknessSurrogateValue", typeof(EditorDescriptorRangeTrackBar), EditorDescriptorPercentageRangeData.Create());

        }
    }
}
