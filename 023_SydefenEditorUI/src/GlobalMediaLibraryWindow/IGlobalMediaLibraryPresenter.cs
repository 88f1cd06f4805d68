/*
 * Declares the global media library window presenter. It raises OnTriggerCommand for editor
 * commands and is notified back with the command, its undo flag and any error message.
 */
using System;
using Sydefen.Editor.Definitions;
using Sydefen.Editor.Definitions.Commands;

namespace Sydefen.Editor.UI.GlobalMediaLibraryWindow
{
   public interface IGlobalMediaLibraryPresenter : IDockingWindowPresenter, IDisposable
   {
      void Initialize(IGlobalMediaLibraryView view);

      void Uninitialize();

      event TriggerCommandDelegate OnTriggerCommand;

      void Clear();

      bool NotifiedByCommandFacadeWithError(IEditorCommand pcmd, bool Undo, bool bError, string ErrorMessage);
   }
}
