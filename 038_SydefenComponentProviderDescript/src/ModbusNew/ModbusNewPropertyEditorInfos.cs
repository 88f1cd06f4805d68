/*
 * Maps five ModbusNewComponent properties to editor descriptor types on the shared
 * EditorsProvider.Singleton, keyed as "<component type>.<property>". The keys must use the
 * property spelling, as in "ModbusNewComponent.TimeOut".
 */
using Sydefen.Editors;
using Sydefen.Editors.Modbus;

namespace Sydefen.ComponentProvider.Descriptions.ModbusNew
{
  public class ModbusNewPropertyEditorInfos
  {
    /// <summary>
    /// Registrieren der speziellen PropertyEditor
    /// </summary>
    public static void InitPropertyEditorInfos()
    {
      // Channels gets a list editor, which pairs with the CollectionEditor flag set on its
      // description.
      EditorsProvider.Singleton.RegisterEditorDescriptor("ModbusNewComponent.Channels", typeof(ModbusChannelListEditorDescriptor));
      
      // Both delay properties share one editor type.
      EditorsProvider.Singleton.RegisterEditorDescriptor("ModbusNewComponent.AutoUpdateDelay", typeof(EditorDescriptorUIntRangeDelay));
      EditorsProvider.Singleton.RegisterEditorDescriptor("ModbusNewComponent.AutoSendDelay", typeof(EditorDescriptorUIntRangeDelay));
      EditorsProvider.Singleton.RegisterEditorDescriptor("ModbusNewComponent.TimeOut", typeof(EditorDescriptorUIntRangeTimeout));
      EditorsProvider.Singleton.RegisterEditorDescriptor("ModbusNewComponent.MaxBlockSize", typeof(EditorDescriptorUIntRangeMaxBlockSize));
      EditorsProvider.Singleton.RegisterEditorDescriptor("ModbusNewComponent.Connection", typeof(Sydefen.Editors.Modbus.EditorDescriptorConnection));
    }
  }
}
