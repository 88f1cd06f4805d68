/*
 * Registers the custom editors for Modbus component properties with the EditorsProvider singleton.
 * Each key is ModbusComponent, a dot, and the property name as used in
 * ModbusComponentPropertyDescription.
 */
using Sydefen.Editors;
using Sydefen.Editors.Modbus;

namespace Sydefen.ComponentProvider.Descriptions.Modbus
{
   /// <summary>
   /// Hält die Liste der verfügbaren eigenen Editoren
   /// </summary>
   public class ModbusPropertyEditorInfos
   {
      /// <summary>
      /// Initialisiert die Eigenschaftseditoren des Modbus-Komponententyps im EditorsProvider (registriert sie dort)
      /// </summary>
      public static void InitPropertyEditorInfos()
      {
         //Beschreibungen für alle Eigenschaften der Komponente speichern
         EditorsProvider.Singleton.RegisterEditorDescriptor("ModbusComponent.Channels", typeof(ModbusChannelListEditorDescriptor), null);
         EditorsProvider.Singleton.RegisterEditorDescriptor("ModbusComponent.Mode", typeof(EditorDescriptorModbusMode), null);
         EditorsProvider.Singleton.RegisterEditorDescriptor("ModbusComponent.ComPort", typeof(EditorDescriptorComPort), null);
         EditorsProvider.Singleton.RegisterEditorDescriptor("ModbusComponent.BaudRate", typeof(EditorDescriptorModbusBaudRates), null);
         EditorsProvider.Singleton.RegisterEditorDescriptor("ModbusComponent.Parity", typeof(EditorDescriptorParity), null);
         EditorsProvider.Singleton.RegisterEditorDescriptor("ModbusComponent.StopBits", typeof(EditorDescriptorStopBits), null);
         // The key spells TimeOut with a capital O, matching the property name in the description
         // class rather than its resource key Modbus.Timeout.
         EditorsProvider.Singleton.RegisterEditorDescriptor("ModbusComponent.TimeOut", typeof(EditorDescriptorUIntRangeTimeout), null);
         // AutoUpdateDelay and AutoSendDelay share EditorDescriptorUIntRangeDelay. Properties
         // without an entry here, such as AutoDisconnect, get no custom editor from this method.
         EditorsProvider.Singleton.RegisterEditorDescriptor("ModbusComponent.AutoUpdateDelay", typeof(EditorDescriptorUIntRangeDelay), null);
         EditorsProvider.Singleton.RegisterEditorDescriptor("ModbusComponent.AutoSendDelay", typeof(EditorDescriptorUIntRangeDelay), null);
      }
   }
}
