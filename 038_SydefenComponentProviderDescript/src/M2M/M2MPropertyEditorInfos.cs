using Sydefen.Editors;
using Sydefen.Editors.M2M;
using Sydefen.Editors.Modbus;

namespace Sydefen.ComponentProvider.Descriptions.M2M
{
   /// <summary>
   /// Hält die Liste der verfügbaren eigenen Editoren
   /// </summary>
   public class M2MPropertyEditorInfos
   {
      /// <summary>
      /// Initialisiert die Eigenschaftseditoren des M2M-Komponententyps im EditorsProvider (registriert sie dort)
      /// </summary>
      public static void InitPropertyEditorInfos()
      {
         //Beschreibungen für alle Eigenschaften der Komponente speichern
         EditorsProvider.Singleton.RegisterEditorDescriptor("M2MComponent.Channels", typeof(M2MChannelListEditorDescriptor), null);
         // Connection gets a dedicated editor; the remaining M2M properties use the default ones.
         EditorsProvider.Singleton.RegisterEditorDescriptor("M2MComponent.Connection", typeof(EditorDescriptorConnection), null);
         // Only UpdateInterval is range-limited; ReadDelay has no editor registered.
         EditorsProvider.Singleton.RegisterEditorDescriptor("M2MComponent.UpdateInterval", typeof(EditorDescriptorUIntRangeMaxValueUpdateInterval), null);
      }
   }
}
