namespace Sydefen.Utils.Dialogs
{
    /// <summary>
    /// The file dialogs the editor may open from another thread than the window's. The editor's
    /// controller names it (as OpenFileDialog) without using a member of it.
    /// </summary>
    public interface IThreadSafeFileDialogs
    {
    }
}
