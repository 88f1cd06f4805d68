/*
 * Registers, on the shared EditorsProvider singleton, the editor descriptor type for each of eight
 * MqttBrokerComponent properties. Each key joins the component type name and the property name
 * with a dot, so the keys must stay in step with the property names used in
 * MqttBrokerComponentPropertyDescriptions.
 */
using Sydefen.Editors;
using Sydefen.Editors.MqttBridge;
using Sydefen.Editors.MqttBroker;
using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.Descriptions.MqttBroker
{
    public class MqttBrokerPropertyEditorInfos
    {
        /// <summary>
        /// A static method, so no instance is needed to call it. Each call passes null as its third
        /// argument.
        /// </summary>
        public static void InitPropertyEditorInfos()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor("MqttBrokerComponent.Channels", typeof(MqttBrokerChannelsEditorDescriptor), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("MqttBrokerComponent.BridgeChannels", typeof(MqttBridgeChannelsEditorDescriptor), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("MqttBrokerComponent.PayloadProfiles", typeof(ProfilesEditorDescriptor), null);
            // Keyed by the property name "Connection", not by its "BrokerConnection" resource key.
            EditorsProvider.Singleton.RegisterEditorDescriptor("MqttBrokerComponent.Connection", typeof(EditorDescriptorBrokerConnection), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("MqttBrokerComponent.BridgeConnection", typeof(EditorDescriptorClientConnection), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("MqttBrokerComponent.Clients", typeof(ClientIdsEditorDescriptor), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("MqttBrokerComponent.Users", typeof(UserEditorDescriptor), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("MqttBrokerComponent.ClientAccessControl", typeof(MqttClientAccessControlListEditorDescriptor), null);
        }
        #region Construction
        public MqttBrokerPropertyEditorInfos()
        {
        }
        #endregion
    }
}
