namespace Sydefen.Component.Definitions
{
    /// <summary>
    /// A component that has work to do after it was pasted as a copy of another one (for example
    /// taking over the runtime values of the original under its own ID). The editor calls it on
    /// the pasted copy.
    /// </summary>
    public interface IHasPasteAfterCopyAction
    {
        void PasteAfterCopyAction();
    }
}
