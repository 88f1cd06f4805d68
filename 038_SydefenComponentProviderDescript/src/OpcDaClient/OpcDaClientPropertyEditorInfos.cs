/*
 * Registers editor descriptors for OpcDaClientComponent's Nodes and ServerConnection properties,
 * using keys that must match the property names used in OpcDaClientComponentPropertyDescription.
 */
using Sydefen.Editors;
using Sydefen.Editors.OpcDaClient;

namespace Sydefen.ComponentProvider.Descriptions.OpcDaClient
{
    public class OpcDaClientPropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor("OpcDaClientComponent.Nodes", typeof(OpcDaClientChannelListEditorDescriptor));
            // ServerConnection uses EditorDescriptorConnection, which comes from Sydefen.Editors
            // rather than from the OpcDaClient-specific namespace.
            EditorsProvider.Singleton.RegisterEditorDescriptor("OpcDaClientComponent.ServerConnection", typeof(EditorDescriptorConnection));
        }
    }
}
