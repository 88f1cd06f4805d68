namespace Sydefen.UI.UserManagementControl.Contracts
{

    /// <remarks>
    /// This interface represents an item into which a dragged item can be dropped.
    /// </remarks>
    public interface IDropTargetItem
    {

        /// <summary>
        /// Decides whether Drop may be called with this dragged item.
        /// </summary>
        bool CanDrop(IDragAbleItem draggedItem);

        void Drop(IDragAbleItem draggedItem);

    }
}
