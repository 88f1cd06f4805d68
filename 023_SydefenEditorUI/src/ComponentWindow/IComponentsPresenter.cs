/*
 * Declares the presenter of the components docking window, which is bound to an IComponentsView by
 * Initialize and given its item source through Configure.
 */
using System;
using Sydefen.Editor.Definitions;
using Sydefen.Editor.Definitions.EditorItemProvider;

namespace Sydefen.Editor.UI.ComponentWindow
{
    public interface IComponentsPresenter : IDockingWindowPresenter, IDisposable
    {
       void Initialize( IComponentsView view );
      
       void Uninitialize();

       void Configure(IEditorItemsProvider eip);
    }
}
