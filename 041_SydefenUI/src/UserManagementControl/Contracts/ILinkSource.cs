/*
 * Generic contract that adds a link for an item or deletes a Link<T>.
 */
using Sydefen.UI.UserManagementControl.Model;

namespace Sydefen.UI.UserManagementControl.Contracts
{
    public interface ILinkSource<T>
    {
        void DeleteLink(Link<T> link);
        void AddLink(T item);
    }
}
