using Sydefen.Editors;
using Sydefen.Editors.FileLogger;
using Sydefen.Editors.M2M;
using Sydefen.Editors.Modbus;

namespace Sydefen.ComponentProvider.Descriptions.FilePicker
{
   /// <summary>
   /// Hält die Liste der verfügbaren eigenen Editoren
   /// </summary>
   public class FilePickerPropertyEditorInfos
   {
      /// <summary>
      /// Initialisiert die Eigenschaftseditoren des FilePicker-Komponententyps im EditorsProvider (registriert sie dort)
      /// </summary>
      public static void InitPropertyEditorInfos()
      {
         //Beschreibungen für alle Eigenschaften der Komponente speichern
         EditorsProvider.Singleton.RegisterEditorDescriptor("FilePickerViewModel.InitialPath", typeof(FolderPickerDialog), null);
      }
   }
}
