/*
 * Registers editor types for four eKey component properties with the shared EditorsProvider
 * singleton. Each key joins the component name and the property name with a dot.
 */
using Sydefen.Definitions;
using Sydefen.Editors;
using Sydefen.Editors.eKey;

namespace Sydefen.ComponentProvider.Descriptions.eKey
{
    public class eKeyPropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            // These keys match the names added in eKeyComponentPropertyDescriptions, and each call
            // passes no EditorData.
            EditorsProvider.Singleton.RegisterEditorDescriptor("eKeyComponent.Scanner", typeof(EditorDescriptorScanner), (EditorData)null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("eKeyComponent.User", typeof(EditorDescriptorUser), (EditorData)null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("eKeyComponent.UdpPort", typeof(EditorDescriptorUIntRangePort), (EditorData)null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("eKeyComponent.Protocol", typeof(EditorDescriptorProtocol), (EditorData)null);
        }
    }
}
