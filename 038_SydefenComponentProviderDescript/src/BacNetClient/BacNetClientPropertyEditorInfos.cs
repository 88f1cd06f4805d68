/*
 * Binds BacNetClientComponent properties to the editor descriptor types that edit them. Each
 * descriptor type is registered with the shared EditorsProvider.Singleton under the key
 * "BacNetClientComponent." followed by the property name. The keys use the property name strings
 * from the descriptions class, not its resource keys, so the max-segments editor is registered as
 * PropertyMaxResponseSegments.
 */
namespace Sydefen.ComponentProvider.Descriptions.BacNetClient
{
	using Sydefen.Editors;
	using Sydefen.Editors.BacNet;
	using Sydefen.Editors.BacNetClient;
    using Sydefen.Editors.BacNetCommon;

    /// <summary>
    ///     Editors for the properties of the BacNetClientComponent.
    /// </summary>
    public class BacNetClientPropertyEditorInfos {
        /// <summary>
        ///     Initializes the property editor infos of the BacNetClientComponent.
        /// </summary>
        public static void InitPropertyEditorInfos() {
            // Channels and Devices, the two properties tied by the shared dependency list, each
            // get their own list editor descriptor.
            EditorsProvider.Singleton.RegisterEditorDescriptor("BacNetClientComponent.Channels",
                typeof(BacNetClientChannelListEditorDescriptor));
            EditorsProvider.Singleton.RegisterEditorDescriptor("BacNetClientComponent.CommunicationSettings",
                typeof(CommunicationSettingsEditorDescriptor));
            EditorsProvider.Singleton.RegisterEditorDescriptor("BacNetClientComponent.SecureConfiguration",
                typeof(SecureConnectionEditorDescriptor));
            EditorsProvider.Singleton.RegisterEditorDescriptor("BacNetClientComponent.CommunicationType",
                typeof(EditorDescriptorCommunicationType));
            EditorsProvider.Singleton.RegisterEditorDescriptor("BacNetClientComponent.Devices",
				typeof(BacNetClientListEditorDescriptor));
			EditorsProvider.Singleton.RegisterEditorDescriptor("BacNetClientComponent.PropertyObjectTypes",
				typeof(BacNetObjectTypeEditorDescriptor));
			EditorsProvider.Singleton.RegisterEditorDescriptor("BacNetClientComponent.PropertyUnits",
				typeof(BacNetUnitEditorDescriptor));
			EditorsProvider.Singleton.RegisterEditorDescriptor("BacNetClientComponent.PropertyTextStrings",
				typeof(BacNetMultiStateValueEditorDescriptor));
			// PropertyPort, ResubscriptionInterval and PropertyPriority use UIntRange descriptors.
			// ResubscriptionInterval also carries an IntegerRangeValidationRule with bounds 0 and
			// 1440 in the descriptions class.
			EditorsProvider.Singleton.RegisterEditorDescriptor("BacNetClientComponent.PropertyPort",
                typeof(EditorDescriptorUIntRangePort));
            EditorsProvider.Singleton.RegisterEditorDescriptor("BacNetClientComponent.ResubscriptionInterval",
                typeof(EditorDescriptorUIntRangeSubscriptionInterval));
            EditorsProvider.Singleton.RegisterEditorDescriptor("BacNetClientComponent.PropertyPriority",
                typeof(BacNetEditorDescriptorUIntRangePriority));
            EditorsProvider.Singleton.RegisterEditorDescriptor("BacNetClientComponent.PropertyMaxResponseSegments",
                typeof(EditorDescriptorMaxSegments));
        }
    }
}
