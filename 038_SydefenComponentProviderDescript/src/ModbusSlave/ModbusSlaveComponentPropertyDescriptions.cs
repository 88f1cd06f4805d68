/*
 * Describes the ModbusSlaveComponent properties for the property grid and orders them. The base
 * class registers first, then eight entries are added with PDRes texts, Channels with 1032 and the
 * others with 0. SortProperties runs last and positions four settings after the basic properties.
 * Channels, Connection and DeviceId get editors under matching keys in
 * ModbusSlavePropertyEditorInfos.
 */
using Sydefen.Resources.Property;

using Sydefen.Resources.PropertyGroup;

using SydefenViewModel = Sydefen.Component.Definitions.ComponentViewModel;
using ConfigMDTypes = Sydefen.Definitions.MetaData.Configuration.ConfigurationTypes.ConfigurationTypes.ConfigMetaDataTypes;
using MetaDataTypes = Sydefen.Definitions.MetaData.PropertyMetaData.PropertyMetaDataTypes.PropertyMetaDataTypes;

namespace Sydefen.ComponentProvider.Descriptions.ModbusSlave
{
    /// <summary>
    /// Storage and sorting are inherited. This class only lists the entries and their order.
    /// </summary>
    public class ModbusSlaveComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        /// <summary>
        /// The order is fixed: base set-up, then the entries, then SortProperties.
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            // Runs before the Modbus entries so that the inherited entries are registered first.
            base.InitPropertyDescriptions();

            // Uses 1032, as Channels does in AzureIotHubService and TTN. The matching editor is
            // ModbusSlaveChannelsEditorDescriptor.
            AddPropertyDescription("ModbusSlaveComponent", "Channels",
                                   PDRes.GetPropertyName("ModbusSlave.Channels"),
                                   PDRes.GetPropertyDescription("ModbusSlave.Channels"),
                                   1032,
                                   null, null);

            // Paired with the shared EditorDescriptorConnection.
            AddPropertyDescription("ModbusSlaveComponent", "Connection",
                                   PDRes.GetPropertyName("ModbusSlave.Connection"),
                                   PDRes.GetPropertyDescription("ModbusSlave.Connection"),
                                   0,
                                   null, null);

            // Paired with EditorDescriptorUIntRangeDeviceId under the key
            // "ModbusSlaveComponent.DeviceId".
            AddPropertyDescription("ModbusSlaveComponent", "DeviceId",
                                   PDRes.GetPropertyName("ModbusSlave.DeviceId"),
                                   PDRes.GetPropertyDescription("ModbusSlave.DeviceId"),
                                   0,
                                   null, null);

            // Sorted fourth, after DeviceId.
            AddPropertyDescription("ModbusSlaveComponent", "DriverOnOff",
                                   PDRes.GetPropertyName("ModbusSlave.DriverOnOff"),
                                   PDRes.GetPropertyDescription("ModbusSlave.DriverOnOff"),
                                   0,
                                   null, null);

            // Debug, DebugVerbose, SpDriverOnOff and Connected are described but get no position
            // in SortProperties.
            AddPropertyDescription("ModbusSlaveComponent", "Debug",
                                   PDRes.GetPropertyName("ModbusSlave.Debug"),
                                   PDRes.GetPropertyDescription("ModbusSlave.Debug"),
                                   0,
                                   null, null);

            AddPropertyDescription("ModbusSlaveComponent", "DebugVerbose",
                                   PDRes.GetPropertyName("ModbusSlave.DebugVerbose"),
                                   PDRes.GetPropertyDescription("ModbusSlave.DebugVerbose"),
                                   0,
                                   null, null);

            // Reuses the "ModbusSlave.DriverOnOff" resource keys, so it shows the same texts as
            // DriverOnOff.
            AddPropertyDescription("ModbusSlaveComponent", "SpDriverOnOff",
                                   PDRes.GetPropertyName("ModbusSlave.DriverOnOff"),
                                   PDRes.GetPropertyDescription("ModbusSlave.DriverOnOff"),
                                   0,
                                   null, null);

            // Described last, after SpDriverOnOff, with its own "ModbusSlave.Connected" keys.
            AddPropertyDescription("ModbusSlaveComponent", "Connected",
                                   PDRes.GetPropertyName("ModbusSlave.Connected"),
                                   PDRes.GetPropertyDescription("ModbusSlave.Connected"),
                                   0,
                                   null, null);


            // Runs once all eight entries exist.
            SortProperties();
        }

        private void SortProperties()
        {
            // Called first, so the basic properties come ahead of the four settings.
            AddBasicProperties();
            // The resulting order is Channels, Connection, DeviceId, DriverOnOff, the same order
            // in which the entries are described.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Connection");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DeviceId");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
        }
    }
}
