/*
 * Registers three editor descriptors for ModbusSlaveComponent properties (Channels, Connection and
 * DeviceId) with EditorsProvider.Singleton, each under a "ComponentType.Property" key.
 */
using Sydefen.Editors;
using Sydefen.Editors.ModbusSlave;


namespace Sydefen.ComponentProvider.Descriptions.ModbusSlave
{
    public class ModbusSlavePropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            // Register ModbusSlaveComponent editors

            EditorsProvider.Singleton.RegisterEditorDescriptor("ModbusSlaveComponent.Channels",
                typeof(ModbusSlaveChannelsEditorDescriptor),
                null);

            EditorsProvider.Singleton.RegisterEditorDescriptor("ModbusSlaveComponent.Connection",
                typeof(EditorDescriptorConnection),
                null);

            // The key must match the "DeviceId" entry in ModbusSlaveComponentPropertyDescriptions,
            // or the range editor is not paired with that property.
            EditorsProvider.Singleton.RegisterEditorDescriptor("ModbusSlaveComponent.DeviceId",
                typeof(EditorDescriptorUIntRangeDeviceId),
                null);
            
        }
    }
}
