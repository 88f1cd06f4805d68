/*
 * Registers four editor descriptor types for AzureIotHubServiceComponent properties with
 * EditorsProvider.Singleton. The keys have the form "ComponentType.Property" and match the
 * property names described in AzureIotHubServiceComponentPropertyDescriptions.
 */
using Sydefen.Editors;
using Sydefen.Editors.AzureIotHubService;


namespace Sydefen.ComponentProvider.Descriptions.AzureIotHubService
{
    public class AzureIotHubServicePropertyEditorInfos
    {
        /// <summary>
        /// Static, with null as the third argument on every call. Renaming a property in the
        /// descriptions class requires renaming its key here.
        /// </summary>
        public static void InitPropertyEditorInfos()
        {
            // Register AzureIotHubServiceComponent editors

            EditorsProvider.Singleton.RegisterEditorDescriptor("AzureIotHubServiceComponent.Channels",
                typeof(AzureIotHubServiceChannelsEditorDescriptor),
                null);

            EditorsProvider.Singleton.RegisterEditorDescriptor("AzureIotHubServiceComponent.DeviceStructures",
                typeof(DeviceStructureChannelsEditorDescriptor),
                null);

            EditorsProvider.Singleton.RegisterEditorDescriptor("AzureIotHubServiceComponent.Commands",
                typeof(CommandChannelListEditorDescriptor),
                null);

            // EditorDescriptorConnection comes from the shared Sydefen.Editors namespace and is
            // also registered for the ModbusSlave and TTN Connection properties.
            EditorsProvider.Singleton.RegisterEditorDescriptor("AzureIotHubServiceComponent.Connection",
                typeof(EditorDescriptorConnection),
                null);
            
        }
    }
}
