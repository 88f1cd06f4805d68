namespace SELDATRO.Editor.Interfaces
{
    /// <summary>
    /// Interface of a context menu assembler
    /// </summary>
    public interface IContextMenuAssembler
    {
        /// <summary>
        /// Appends custom command to given context menu
        /// </summary>
        /// <param name="subject">Subject the context menu concerns</param>
        /// <param name="menu">Menu to add commands to</param>
        void Append(
            object subject,
            System.Windows.Forms.ContextMenu menu);
    }
}
