/*
 * Maps "OperatingHoursMediatorComponent.NoOfGroups" to EditorDescriptorUIntRangeNoOfGroups; the
 * key joins the component type name and the property name.
 */
using Sydefen.Editors;
using Sydefen.Editors.OperatingHoursMediator;

namespace Sydefen.ComponentProvider.Descriptions.OperatingHoursMediator
{
    public class OperatingHoursMediatorPropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor("OperatingHoursMediatorComponent.NoOfGroups", typeof(EditorDescriptorUIntRangeNoOfGroups));
        }
    }
}
