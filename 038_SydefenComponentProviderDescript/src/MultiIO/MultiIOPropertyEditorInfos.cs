using Sydefen.Editors;
using Sydefen.Editors.MultiIO;

namespace Sydefen.ComponentProvider.Descriptions.MultiIO
{
   /// <summary>
   /// Hält die Liste der verfügbaren eigenen Editoren
   /// </summary>
   public class MultiIOPropertyEditorInfos
   {
      /// <summary>
      /// Initialisiert die Eigenschaftseditoren des MultiIO-Komponententyps im EditorsProvider (registriert sie dort)
      /// </summary>
      public static void InitPropertyEditorInfos()
      {
         //Beschreibungen für alle Eigenschaften der Komponente speichern
         EditorsProvider.Singleton.RegisterEditorDescriptor("MultiIOComponent.Entries", typeof(MultiIOEditorDescriptorEntryList), null);
         // The mode editor is registered for TransportType, not for a property named Mode.
         EditorsProvider.Singleton.RegisterEditorDescriptor("MultiIOComponent.TransportType", typeof(MultiIOEditorDescriptorMode), null);
         EditorsProvider.Singleton.RegisterEditorDescriptor("MultiIOComponent.Settings", typeof(MultiIOEditorDescriptorSettings), null);
         EditorsProvider.Singleton.RegisterEditorDescriptor("MultiIOComponent.PrefixPostfixList", typeof(MultiIOEditorDescriptorPrePostfixList), null);
         // This timeout range editor is specific to MultiIO and separate from the Modbus one.
         EditorsProvider.Singleton.RegisterEditorDescriptor("MultiIOComponent.Timeout", typeof(MultiIOEditorDescriptorUIntRangeTimeout), null);
         EditorsProvider.Singleton.RegisterEditorDescriptor("MultiIOComponent.FilterList", typeof(MultiIOEditorDescriptorFilterList), null);
      }
   }
}
