namespace SELDATRO.Editor.Interfaces
{
    /// <summary>
    /// Interface for editor commands
    /// </summary>
    public interface ICommand
    {
        /// <summary>
        /// Executes the command
        /// </summary>
        bool Execute();
    }
}
