namespace Sydefen.Editor.UI.FilesWindow
{
    /// <summary>
    /// The view of the files panel, handed to its presenter's Initialize.
    /// </summary>
    public interface IFilesView
    {
    }
}
