namespace Sydefen.Editor.UI.DockingWindowsController
{
    /// <summary>
    /// Gathers the tool-window presenters into one list.
    /// </summary>
    public interface IDockingWindowsController
    {
        Sydefen.Editor.Definitions.IDockingWindowPresenterList PresenterList { get; }
    }
}
