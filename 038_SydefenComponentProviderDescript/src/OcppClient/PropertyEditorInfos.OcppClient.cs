/*
 * Registers eight editor descriptor types for the OCPP client component, each under a key of the
 * form "OcppClientComponent.<property>". Six come from the OcppClient editors, while
 * ModbusConnection and ModbusOptions reuse descriptors from the Modbus and ModbusGeneric editors.
 */
using Sydefen.Editors;
using Sydefen.ClassProvider.DeviceDescription;

namespace Sydefen.ComponentProvider.Descriptions.OcppClient
{
    public class OcppClientPropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor("OcppClientComponent.Channels", typeof(Sydefen.Editors.OcppClient.ChannelsEditorDescriptor));
            EditorsProvider.Singleton.RegisterEditorDescriptor("OcppClientComponent.StateValues", typeof(Sydefen.Editors.OcppClient.StateValueListEditorDescriptor));
            EditorsProvider.Singleton.RegisterEditorDescriptor("OcppClientComponent.ErrorValues", typeof(Sydefen.Editors.OcppClient.ErrorValueListEditorDescriptor));
            EditorsProvider.Singleton.RegisterEditorDescriptor("OcppClientComponent.OcppConnection", typeof(Sydefen.Editors.OcppClient.ConnectionEditorDescriptor));
            // These two keys point at descriptor types from other editor namespaces, so a change
            // to those descriptors also changes how this component's Modbus properties are edited.
            EditorsProvider.Singleton.RegisterEditorDescriptor("OcppClientComponent.ModbusConnection", typeof(Sydefen.Editors.Modbus.EditorDescriptorConnection));
            EditorsProvider.Singleton.RegisterEditorDescriptor("OcppClientComponent.ModbusOptions", typeof(Sydefen.Editors.ModbusGeneric.EditorDescriptorOptions));
            EditorsProvider.Singleton.RegisterEditorDescriptor("OcppClientComponent.BootInfo", typeof(Sydefen.Editors.OcppClient.BootInfoEditorDescriptor));
            EditorsProvider.Singleton.RegisterEditorDescriptor("OcppClientComponent.StopTransactionConfiguration", typeof(Sydefen.Editors.OcppClient.StopTransactionConfigurationEditorDescriptor));
        }
    }
}
