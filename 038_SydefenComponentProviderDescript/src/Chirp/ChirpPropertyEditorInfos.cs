/*
 * Maps four ChirpComponent properties to editor descriptor types in the shared
 * EditorsProvider.Singleton. Each key is "ComponentType.Property", matching the names registered
 * in ChirpComponentPropertyDescriptions.
 */
namespace Sydefen.ComponentProvider.Descriptions.Chirp
{
	using Sydefen.Editors;
	using Sydefen.Editors.Chirp;

    public class ChirpPropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor("ChirpComponent.Channels", typeof(ChirpDeviceListEditorDescriptor), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("ChirpComponent.Profiles", typeof(ChirpDeviceProfilesEditorDescriptor), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("ChirpComponent.Gateways", typeof(ChirpGatewaysEditorDescriptor), null);
            // Connection uses the general EditorDescriptorConnection rather than a Chirp-specific
            // descriptor.
            EditorsProvider.Singleton.RegisterEditorDescriptor("ChirpComponent.Connection", typeof(EditorDescriptorConnection), null);
        }
    }
}
