/*
 * Describes the AzureIotHubServiceComponent properties for the property grid and orders them. The
 * base class registers first, then each entry gets a type name, a property name, PDRes texts and a
 * numeric argument: 1032 for Channels, 8 for DeviceStructures and Commands, and 0 for the rest.
 * SortProperties runs last, and its order differs from the order in which the entries are
 * described. Four of the property strings are the keys used by
 * AzureIotHubServicePropertyEditorInfos.
 */
using Sydefen.Resources.Property;

using Sydefen.Resources.PropertyGroup;

using SydefenViewModel = Sydefen.Component.Definitions.ComponentViewModel;
using ConfigMDTypes = Sydefen.Definitions.MetaData.Configuration.ConfigurationTypes.ConfigurationTypes.ConfigMetaDataTypes;
using MetaDataTypes = Sydefen.Definitions.MetaData.PropertyMetaData.PropertyMetaDataTypes.PropertyMetaDataTypes;

namespace Sydefen.ComponentProvider.Descriptions.AzureIotHubService
{
    /// <summary>
    /// All the storage methods it calls are inherited from ComponentTypePropertyDescriptions or
    /// above. The class itself only supplies the entries and the order.
    /// </summary>
    public class AzureIotHubServiceComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        /// <summary>
        /// The sequence is base set-up, then the Azure entries, then sorting. Moving SortProperties
        /// earlier would make it order properties that have not been described yet.
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            // Runs before the Azure entries, so the inherited entries exist first.
            base.InitPropertyDescriptions();

            // Gets 1032, the same value that Channels gets in ModbusSlave and TTN. Its editor is
            // AzureIotHubServiceChannelsEditorDescriptor.
            AddPropertyDescription("AzureIotHubServiceComponent", "Channels",
                                   PDRes.GetPropertyName("AzureIotHubService.Channels"),
                                   PDRes.GetPropertyDescription("AzureIotHubService.Channels"),
                                   1032,
                                   null, null);

            // Uses 8, like Commands, unlike the other Azure entries, which use 1032 or 0. Its
            // editor key is "AzureIotHubServiceComponent.DeviceStructures".
            AddPropertyDescription("AzureIotHubServiceComponent", "DeviceStructures",
                                   PDRes.GetPropertyName("AzureIotHubService.DeviceStructures"),
                                   PDRes.GetPropertyDescription("AzureIotHubService.DeviceStructures"),
                                   8,
                                   null, null);

            // Paired with CommandChannelListEditorDescriptor. It is sorted third, right after
            // DeviceStructures.
            AddPropertyDescription("AzureIotHubServiceComponent", "Commands",
                                   PDRes.GetPropertyName("AzureIotHubService.Commands"),
                                   PDRes.GetPropertyDescription("AzureIotHubService.Commands"),
                                   8,
                                   null, null);

            // Described fourth but sorted first. It shares EditorDescriptorConnection with the
            // ModbusSlave and TTN Connection properties.
            AddPropertyDescription("AzureIotHubServiceComponent", "Connection",
                                   PDRes.GetPropertyName("AzureIotHubService.Connection"),
                                   PDRes.GetPropertyDescription("AzureIotHubService.Connection"),
                                   0,
                                   null, null);

            // Placed last among the sorted settings.
            AddPropertyDescription("AzureIotHubServiceComponent", "DriverOnOff",
                                   PDRes.GetPropertyName("AzureIotHubService.DriverOnOff"),
                                   PDRes.GetPropertyDescription("AzureIotHubService.DriverOnOff"),
                                   0,
                                   null, null);

            // Debug, DebugVerbose, State and Sp_DriverOnOff get no explicit position in
            // SortProperties.
            AddPropertyDescription("AzureIotHubServiceComponent", "Debug",
                                   PDRes.GetPropertyName("AzureIotHubService.Debug"),
                                   PDRes.GetPropertyDescription("AzureIotHubService.Debug"),
                                   0,
                                   null, null);

            AddPropertyDescription("AzureIotHubServiceComponent", "DebugVerbose",
                                   PDRes.GetPropertyName("AzureIotHubService.DebugVerbose"),
                                   PDRes.GetPropertyDescription("AzureIotHubService.DebugVerbose"),
                                   0,
                                   null, null);

            // The resource key "AzureIotHubService.State" uses State, where AbbTerra uses
            // DriverState.
            AddPropertyDescription("AzureIotHubServiceComponent", "State",
                                   PDRes.GetPropertyName("AzureIotHubService.State"),
                                   PDRes.GetPropertyDescription("AzureIotHubService.State"),
                                   0,
                                   null, null);

            // Spelled with an underscore, as in TTN, where AbbTerra and ModbusSlave use
            // SpDriverOnOff. It reuses the DriverOnOff resource keys, so it shows the same texts.
            AddPropertyDescription("AzureIotHubServiceComponent", "Sp_DriverOnOff",
                                   PDRes.GetPropertyName("AzureIotHubService.DriverOnOff"),
                                   PDRes.GetPropertyDescription("AzureIotHubService.DriverOnOff"),
                                   0,
                                   null, null);

            // Must follow every AddPropertyDescription call above.
            SortProperties();
        }

        /// <summary>
        /// Resulting order in the settings category: Connection, DeviceStructures, Commands,
        /// Channels, DriverOnOff, after the basic properties.
        /// </summary>
        private void SortProperties()
        {
            // Called before the five settings entries, so whatever it adds comes first.
            AddBasicProperties();
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Connection");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DeviceStructures");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Commands");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
        }
    }
}
