/*
 * Drop target that also answers whether a dragged item may link to a GroupItem<T>.
 */
using Sydefen.UI.UserManagementControl.Model;

namespace Sydefen.UI.UserManagementControl.Contracts
{
    public interface ILinkTargetTargetItem<T> : IDropTargetItem
    {
        bool CanLink(GroupItem<T> item, IDragAbleItem draggedItem);
    }
}
