/*
 * Registers editor descriptor types for fourteen properties of "SiemensLogoComponent" in the
 * shared EditorsProvider registry. Each key is the owner name, a dot, and the property name. The
 * first six keys cover timing, the device id and the port. The last eight cover register counts,
 * with one descriptor type per register kind.
 */
using Sydefen.Editors;
using Sydefen.Editors.SiemensLogo;

namespace Sydefen.ComponentProvider.Descriptions.SiemensLogo
{
    public class SiemensLogoPropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            // The key spells the property PropertyPingCheckIntervall, while the descriptor type
            // name uses Interval; the key text is kept exactly as written.
            EditorsProvider.Singleton.RegisterEditorDescriptor
                ("SiemensLogoComponent.PropertyPingCheckIntervall", typeof(EditorDescriptorUIntRangePingCheckInterval));
            EditorsProvider.Singleton.RegisterEditorDescriptor
                ("SiemensLogoComponent.PropertyTimeOut", typeof(EditorDescriptorUIntRangeTimeout));
            // The same descriptor type, EditorDescriptorUIntRangeDelay, is registered here and
            // again for PropertyAutoSendDelay below, so both delay properties get the same kind of
            // editor.
            EditorsProvider.Singleton.RegisterEditorDescriptor
                ("SiemensLogoComponent.PropertyAutoUpdateDelay", typeof(EditorDescriptorUIntRangeDelay));
            EditorsProvider.Singleton.RegisterEditorDescriptor
                ("SiemensLogoComponent.PropertyAutoSendDelay", typeof(EditorDescriptorUIntRangeDelay));
            EditorsProvider.Singleton.RegisterEditorDescriptor
                ("SiemensLogoComponent.DeviceId", typeof(EditorDescriptorUIntDeviceId));
            EditorsProvider.Singleton.RegisterEditorDescriptor
                ("SiemensLogoComponent.PropertyPort", typeof(EditorDescriptorUIntRangePort));
            // From here on, each register count gets its own descriptor type; the key suffixes
            // VariableBits and VariableWords are plural, while their types end in VariableBit and
            // VariableWord.
            EditorsProvider.Singleton.RegisterEditorDescriptor
                ("SiemensLogoComponent.NumberOfRegisters_DigitalInput", typeof(EditorDescriptorUIntNoRegDigitalInput));
            EditorsProvider.Singleton.RegisterEditorDescriptor
                ("SiemensLogoComponent.NumberOfRegisters_DigitalOutput", typeof(EditorDescriptorUIntNoRegDigitalOutput));
            EditorsProvider.Singleton.RegisterEditorDescriptor
                ("SiemensLogoComponent.NumberOfRegisters_DigitalMerker", typeof(EditorDescriptorUIntNoRegDigitalMerker));
            EditorsProvider.Singleton.RegisterEditorDescriptor
                ("SiemensLogoComponent.NumberOfRegisters_VariableBits", typeof(EditorDescriptorUIntNoRegVariableBit));
            EditorsProvider.Singleton.RegisterEditorDescriptor
                ("SiemensLogoComponent.NumberOfRegisters_AnalogInput", typeof(EditorDescriptorUIntNoRegAnalogInput));
            EditorsProvider.Singleton.RegisterEditorDescriptor
                ("SiemensLogoComponent.NumberOfRegisters_AnalogOutput", typeof(EditorDescriptorUIntNoRegAnalogOutput));
            EditorsProvider.Singleton.RegisterEditorDescriptor
                ("SiemensLogoComponent.NumberOfRegisters_AnalogMerker", typeof(EditorDescriptorUIntNoRegAnalogMerker));
            EditorsProvider.Singleton.RegisterEditorDescriptor
                ("SiemensLogoComponent.NumberOfRegisters_VariableWords", typeof(EditorDescriptorUIntNoRegVariableWord));
        }
    }
}
