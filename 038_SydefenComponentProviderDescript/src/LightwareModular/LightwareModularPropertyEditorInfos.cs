/*
 * Registers the editor descriptor type for the Devices property of LightwareModularComponent with
 * EditorsProvider.Singleton, under the key LightwareModularComponent.Devices.
 */
using Sydefen.Editors;
using Sydefen.Editors.LightwareModular;

namespace Sydefen.ComponentProvider.Descriptions.LightwareModular
{
    public class LightwareModularPropertyEditorInfos
    {

        public static void InitPropertyEditorInfos()
        {

            EditorsProvider.Singleton.RegisterEditorDescriptor("LightwareModularComponent.Devices", typeof(EditorDescriptorDevices), null);
        }
    }
}
