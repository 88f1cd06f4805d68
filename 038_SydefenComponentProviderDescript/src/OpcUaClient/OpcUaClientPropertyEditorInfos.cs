/*
 * Registers editor descriptors with the EditorsProvider singleton for the OPC UA client's Nodes
 * and ServerEndpoint properties, each keyed by the component type constant plus a dot and the
 * property name.
 */
using Sydefen.Definitions;
using Sydefen.Editors;
using Sydefen.Editors.OpcUaClient;
using Sydefen.Editors.PropertyEditorPanel;


namespace Sydefen.ComponentProvider.Descriptions.OpcUaClient
{
    public class OpcUaClientPropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor(ComponentTypeConstants.OpcUaClientComponent + ".Nodes", typeof(OpcUaClientChannelListEditorDescriptor), default(EditorData));
			EditorsProvider.Singleton.RegisterEditorDescriptor(ComponentTypeConstants.OpcUaClientComponent + ".ServerEndpoint", typeof(EditorDescriptorConnection), default(EditorData));
        }
    }
}
