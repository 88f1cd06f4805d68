using Sydefen.Editors;
using Sydefen.Editors.MqttClient;
using Sydefen.Editors.MqttCommon;
// the payload profiles are the device profile list the broker's profiles editor edits
using ProfilesEditorDescriptor = Sydefen.Editors.MqttBroker.ProfilesEditorDescriptor;

namespace Sydefen.ComponentProvider.Descriptions.MqttClient
{
    /// <summary>
    /// Represents the PropertyEditorInfos class.
    /// </summary>
    public class MqttClientPropertyEditorInfos
    {
        /// <summary>
        /// Initialize property editor infos.
        /// </summary>
        public static void InitPropertyEditorInfos()
        {
            // Each key here must match a component type name and property name used in
            // MqttClientComponentPropertyDescriptions, so that the external editor opens for that
            // property.
            EditorsProvider.Singleton.RegisterEditorDescriptor("MqttClientComponent.Channels", typeof(MqttClientChannelsEditorDescriptor));
            EditorsProvider.Singleton.RegisterEditorDescriptor("MqttClientComponent.ConnectionList", typeof(MqttConnectionChannelsEditorDescriptor));
            EditorsProvider.Singleton.RegisterEditorDescriptor("MqttClientComponent.PayloadProfiles", typeof(ProfilesEditorDescriptor));
            // Connection and LastWill get editors even though their descriptions carry no
            // ExternalEditor flag.
            EditorsProvider.Singleton.RegisterEditorDescriptor("MqttClientComponent.Connection", typeof(EditorDescriptorConnection));
            EditorsProvider.Singleton.RegisterEditorDescriptor("MqttClientComponent.LastWill", typeof(EditorDescriptorLastWill));
        }
    }
}
