/*
 * Declares the presenter contract for the component properties docking window. It is bound to an
 * IComponentPropertiesView by Initialize and shows page, component or multi-component properties
 * by PPCID. It hands editor commands outward through OnTriggerCommand.
 */
using System;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Editor.Definitions;
using Sydefen.Editor.Definitions.Commands;

namespace Sydefen.Editor.UI.ComponentPropertiesWindow
{
   public interface IComponentPropertiesPresenter : IDockingWindowPresenter, IDisposable
   {
      void Initialize( IComponentPropertiesView view );

      void Uninitialize();

      event TriggerCommandDelegate OnTriggerCommand;

      void Clear();

      void ShowProperties( PPCID PageOrComponentID );

      void ShowPageProperties( PPCID PageID );

      void ShowComponentProperties( PPCID ComponentID );

      void ShowComponentsProperties( PPCIDList comps );

      void ShowAdditionalComponentProperties( PPCID compID );

      void HideAdditionalComponentProperties( PPCID compID );

      void UpdateComponentProperties();

      /// <summary>
      /// Takes the command, whether it ran as undo, and an error flag with its message, and answers
      /// with a bool.
      /// </summary>
      bool TriggerCommandWithError( IEditorCommand pcmd, bool Undo, bool bError, String ErrorMessage );

      void ChangePropertyValue( string sPropertyName, object Value );

      /// <summary>
      /// Takes the value by ref, so an implementation can replace it while resolving the
      /// descriptor.
      /// </summary>
      EditorDescriptor GetPropertyDescriptior( ref object value );

      void ShowCreateMakroComponentsProperties( PPCIDList comps );
      
   }
}
