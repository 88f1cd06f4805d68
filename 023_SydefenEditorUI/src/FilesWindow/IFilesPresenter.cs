/*
 * Declares the files window presenter, which gets the UI facade through a write-only property, is
 * bound to an IFilesView by Initialize, and handles a button click.
 */
using Sydefen.Definitions;
using Sydefen.Editor.Definitions;
using Sydefen.Editor.Definitions.Commands;

namespace Sydefen.Editor.UI.FilesWindow
{
    public interface IFilesPresenter : IDockingWindowPresenter, System.IDisposable
    {
        IUIFacade UIFacade { set; }

        void Initialize(IFilesView view);

        void Uninitialize();

        void OnButtonClick();
    }

}
