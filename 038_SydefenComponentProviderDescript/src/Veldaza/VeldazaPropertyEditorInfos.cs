using Sydefen.Definitions;
using Sydefen.Component.Definitions;
using Sydefen.Editors;
using Sydefen.Editors.Veldaza;
namespace Sydefen.ComponentProvider.Descriptions.Veldaza
{
    /// <summary>
    /// Links the Veldaza device list to its editor, using the same key form: type name, a dot, then
    /// the property name.
    /// </summary>
    public class VeldazaPropertyEditorInfos     
    {
        public static void InitPropertyEditorInfos()
        {
            EditorData editordata = null;
            // This key uses VeldazaComponent.PROPERTY_DEVICES, while the description uses
            // PropertyNames.PropertyDevices; the editor attaches only if both give the same
            // string.
            EditorsProvider.Singleton.RegisterEditorDescriptor(VeldazaComponent.COMPONENT_TYPE_NAME + "." + VeldazaComponent.PROPERTY_DEVICES, typeof(EditorDescriptorVeldazaDeviceList), editordata);
        }
    }
}
