/*
 * Binds editor descriptor types to individual Modbus TCP properties in the shared EditorsProvider
 * singleton. Each key is built from the component type constant, a dot and the property name.
 */
using Sydefen.Definitions;
using Sydefen.Editors;
using Sydefen.Editors.Modbus;
using Sydefen.Editors.PropertyEditorPanel;

namespace Sydefen.ComponentProvider.Descriptions.ModbusTcp
{
    public class ModbusTcpPropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            // The key suffixes repeat, letter for letter, the property names registered in
            // ModbusTcpComponentPropertyDescription, for example "PingCheckIntervall". Each call
            // passes the default value of EditorData.
            EditorsProvider.Singleton.RegisterEditorDescriptor(ComponentTypeConstants.ModbusTcpComponent + ".Channels", typeof( ModbusChannelListEditorDescriptor ), default(EditorData));
            EditorsProvider.Singleton.RegisterEditorDescriptor(ComponentTypeConstants.ModbusTcpComponent + ".Mode", typeof( EditorDescriptorModbusTcpMode), default(EditorData));
            EditorsProvider.Singleton.RegisterEditorDescriptor(ComponentTypeConstants.ModbusTcpComponent + ".PingCheckIntervall", typeof(EditorDescriptorUIntRangePingCheckInterval), default(EditorData));

            EditorsProvider.Singleton.RegisterEditorDescriptor( ComponentTypeConstants.ModbusTcpComponent + ".TimeOut", typeof(EditorDescriptorUIntRangeTimeout), default(EditorData));

            // Both delay properties share EditorDescriptorUIntRangeDelay; CyclicRequestDelay and
            // CyclicSendDelay get no registration here.
            EditorsProvider.Singleton.RegisterEditorDescriptor( ComponentTypeConstants.ModbusTcpComponent + ".AutoUpdateDelay", typeof(EditorDescriptorUIntRangeDelay), default(EditorData));
            EditorsProvider.Singleton.RegisterEditorDescriptor( ComponentTypeConstants.ModbusTcpComponent + ".AutoSendDelay", typeof(EditorDescriptorUIntRangeDelay), default(EditorData));
        }
    }
}
