/*
 * Declares the translator dictionary presenter, which is bound to its view by Initialize, switches
 * its controls on whether a project is loaded, assigns the LCID list and raises OnUpdateLCIDList.
 */
using System;
using Sydefen.Definitions;
using Sydefen.Definitions.Lists;
using Sydefen.Editor.Definitions;
using Sydefen.Editor.Definitions.Actions;

namespace Sydefen.Editor.UI.TranslatorDictionaryControl
{
   public interface ITranslatorDictionaryControlPresenter : IDockingWindowPresenter, IDisposable
   {
      void ToggleControlsState( bool ProjectLoaded );

      void Initialize(ITranslatorDictionaryControlView view);

      void Uninitialize();

      void AssignLCIDList();

      event UpdateLCIDListDelegate OnUpdateLCIDList;
   }
}
