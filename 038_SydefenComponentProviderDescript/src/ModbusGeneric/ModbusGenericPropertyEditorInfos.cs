/*
 * Maps ModbusGenericComponent properties to custom editor descriptor types. It registers
 * "<component type>.<property>" keys on the shared EditorsProvider.Singleton; the static
 * InitPropertyEditorInfos holds no state of its own.
 */
using Sydefen.Editors;
using Sydefen.Editors.ModbusGeneric;

namespace Sydefen.ComponentProvider.Descriptions.ModbusGeneric
{
  public class ModbusGenericPropertyEditorInfos
  {
    /// <summary>
    /// Registrieren der speziellen PropertyEditor
    /// </summary>
    public static void InitPropertyEditorInfos()
    {
      EditorsProvider.Singleton.RegisterEditorDescriptor("ModbusGenericComponent.DeviceType", typeof(EditorDescriptorDeviceType));
      EditorsProvider.Singleton.RegisterEditorDescriptor("ModbusGenericComponent.DeviceId", typeof(EditorDescriptorUIntRangeDeviceId));
      // UpdateDelay and SendDelay share one editor type, so a change to
      // EditorDescriptorUIntRangeDelay affects both properties.
      EditorsProvider.Singleton.RegisterEditorDescriptor("ModbusGenericComponent.UpdateDelay", typeof(EditorDescriptorUIntRangeDelay));
      EditorsProvider.Singleton.RegisterEditorDescriptor("ModbusGenericComponent.SendDelay", typeof(EditorDescriptorUIntRangeDelay));
      EditorsProvider.Singleton.RegisterEditorDescriptor("ModbusGenericComponent.Timeout", typeof(EditorDescriptorUIntRangeTimeout));
      EditorsProvider.Singleton.RegisterEditorDescriptor("ModbusGenericComponent.MaxBlockSize", typeof(EditorDescriptorUIntRangeMaxBlockSize));
      // Connection uses the descriptor from the Sydefen.Editors.Modbus namespace, written out with
      // its full name.
      EditorsProvider.Singleton.RegisterEditorDescriptor("ModbusGenericComponent.Connection", typeof(Sydefen.Editors.Modbus.EditorDescriptorConnection));
    }
  }
}
