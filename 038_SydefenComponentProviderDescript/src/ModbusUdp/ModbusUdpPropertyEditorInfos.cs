/*
 * Attaches custom editors to six UDP Modbus properties by registering an editor descriptor type
 * under each owner-and-property key, with no editor data.
 */
using Sydefen.Definitions;
using Sydefen.Editors;
using Sydefen.Editors.Modbus;

namespace Sydefen.ComponentProvider.Descriptions.ModbusUdp
{
    public class ModbusUdpPropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            // Each key is the owner type name and the property name joined by a dot, matching the
            // first two arguments given to AddPropertyDescription for the same property.
            EditorsProvider.Singleton.RegisterEditorDescriptor("ModbusUdpComponent.Channels", typeof(ModbusChannelListEditorDescriptor), (EditorData)null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("ModbusUdpComponent.Mode", typeof(EditorDescriptorModbusUdpMode), (EditorData)null);

            EditorsProvider.Singleton.RegisterEditorDescriptor("ModbusUdpComponent.PingCheckIntervall", typeof(EditorDescriptorUIntRangePingCheckInterval), (EditorData)null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("ModbusUdpComponent.TimeOut", typeof(EditorDescriptorUIntRangeTimeout), (EditorData)null);
            // AutoUpdateDelay and AutoSendDelay share one descriptor type, so both get the same
            // editor.
            EditorsProvider.Singleton.RegisterEditorDescriptor("ModbusUdpComponent.AutoUpdateDelay", typeof(EditorDescriptorUIntRangeDelay), (EditorData)null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("ModbusUdpComponent.AutoSendDelay", typeof(EditorDescriptorUIntRangeDelay), (EditorData)null);
        }
    }
}
