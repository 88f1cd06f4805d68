/*
 * Describes the TTNComponent properties for the property grid and orders them. After the base
 * class registers, seven entries are added with PDRes texts, Channels with 1032 and the rest with
 * 0, and SortProperties positions three settings after the basic properties. Channels and
 * Connection get editors under matching keys in TTNPropertyEditorInfos.
 */
using Sydefen.Resources.Property;

using Sydefen.Resources.PropertyGroup;

using SydefenViewModel = Sydefen.Component.Definitions.ComponentViewModel;
using ConfigMDTypes = Sydefen.Definitions.MetaData.Configuration.ConfigurationTypes.ConfigurationTypes.ConfigMetaDataTypes;
using MetaDataTypes = Sydefen.Definitions.MetaData.PropertyMetaData.PropertyMetaDataTypes.PropertyMetaDataTypes;

namespace Sydefen.ComponentProvider.Descriptions.TTN
{
    /// <summary>
    /// Storage and sorting are inherited. This class supplies only the entry list and the order.
    /// </summary>
    public class TTNComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        /// <summary>
        /// The order is base set-up, then the TTN entries, then SortProperties.
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            // Runs first so that the inherited entries are already there when the TTN entries are
            // added.
            base.InitPropertyDescriptions();

            // Uses 1032, like Channels in AzureIotHubService and ModbusSlave. It is edited through
            // TTNChannelsEditorDescriptor.
            AddPropertyDescription("TTNComponent", "Channels",
                                   PDRes.GetPropertyName("TTN.Channels"),
                                   PDRes.GetPropertyDescription("TTN.Channels"),
                                   1032,
                                   null, null);

            // Described before Connection but sorted after it, as the last settings entry.
            AddPropertyDescription("TTNComponent", "DriverOnOff",
                                   PDRes.GetPropertyName("TTN.DriverOnOff"),
                                   PDRes.GetPropertyDescription("TTN.DriverOnOff"),
                                   0,
                                   null, null);

            // Shares EditorDescriptorConnection with the AzureIotHubService and ModbusSlave
            // Connection properties.
            AddPropertyDescription("TTNComponent", "Connection",
                                   PDRes.GetPropertyName("TTN.Connection"),
                                   PDRes.GetPropertyDescription("TTN.Connection"),
                                   0,
                                   null, null);

            // Debug, DebugVerbose, State and Sp_DriverOnOff receive no position from
            // SortProperties.
            AddPropertyDescription("TTNComponent", "Debug",
                                   PDRes.GetPropertyName("TTN.Debug"),
                                   PDRes.GetPropertyDescription("TTN.Debug"),
                                   0,
                                   null, null);

            AddPropertyDescription("TTNComponent", "DebugVerbose",
                                   PDRes.GetPropertyName("TTN.DebugVerbose"),
                                   PDRes.GetPropertyDescription("TTN.DebugVerbose"),
                                   0,
                                   null, null);

            // The resource key uses State, as in AzureIotHubService.
            AddPropertyDescription("TTNComponent", "State",
                                   PDRes.GetPropertyName("TTN.State"),
                                   PDRes.GetPropertyDescription("TTN.State"),
                                   0,
                                   null, null);

            // This entry is spelled Sp_DriverOnOff, with an underscore, unlike ProCyteza and
            // ModbusSlave, which use SpDriverOnOff. It reuses the DriverOnOff texts. The string
            // must match the TTN component's property name exactly.
            AddPropertyDescription("TTNComponent", "Sp_DriverOnOff",
                                   PDRes.GetPropertyName("TTN.DriverOnOff"),
                                   PDRes.GetPropertyDescription("TTN.DriverOnOff"),
                                   0,
                                   null, null);

            // Must come after every description above.
            SortProperties();
        }

        private void SortProperties()
        {
            // Comes before the settings calls, so the basic properties lead.
            AddBasicProperties();
            // The resulting settings order is Channels, Connection, DriverOnOff.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Connection");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
        }
    }
}
