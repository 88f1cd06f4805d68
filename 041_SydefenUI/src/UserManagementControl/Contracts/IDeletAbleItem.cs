namespace Sydefen.UI.UserManagementControl.Contracts
{
    /// <remarks>
    /// This interface represents and item that can be removed from a TreeViewItem.
    /// This is used to delete a Drag &amp; Drop-Node.
    /// </remarks>
    public interface IDeletAbleItem
    {
        /// <summary>
        /// Checked before Delete, so the node can refuse removal.
        /// </summary>
        bool CanDelete
        {
            get;
        }

        void Delete();
    }

}
