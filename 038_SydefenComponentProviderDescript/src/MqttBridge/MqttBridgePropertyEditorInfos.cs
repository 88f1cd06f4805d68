using Sydefen.Editors;
using Sydefen.Editors.MqttBridge;
using Sydefen.Editors.MqttClient;


namespace Sydefen.ComponentProvider.Descriptions.MqttBridge
{
    
    /// <summary>
    /// class EditorInfos
    /// Editors are created on demand by the name
    /// of their type. So it is possible to register editors
    /// in the EditorsProvider singleton, which can be copied to
    /// Snapsots and created on demand.
    /// </summary>
    public class MqttBridgePropertyEditorInfos
    {
        /// <summary>
        /// static function for initialization 
        /// of the editor by the DescriptionProvider server
        /// </summary>
        public static void InitPropertyEditorInfos()
        {
            // Register Property Editors
            EditorsProvider.Singleton.RegisterEditorDescriptor("MqttBridgeComponent.Channels", typeof(MqttBridgeChannelsEditorDescriptor));
            // Both connections use the same shared EditorDescriptorConnection type, and the key
            // tells them apart.
            EditorsProvider.Singleton.RegisterEditorDescriptor("MqttBridgeComponent.ConnectionA", typeof(EditorDescriptorConnection));
            EditorsProvider.Singleton.RegisterEditorDescriptor("MqttBridgeComponent.ConnectionB", typeof(EditorDescriptorConnection));

        }
    }
}
