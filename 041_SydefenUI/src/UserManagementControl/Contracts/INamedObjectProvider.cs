/*
 * Contract that looks up named items by GuidID or PPCID. It also exposes observable collections of
 * groups, users and rights, which report additions and removals to anything bound to them.
 */
using System.Collections.ObjectModel;
using Sydefen.Definitions.IDs;
using Sydefen.UI.UserManagementControl.Model;

namespace Sydefen.UI.UserManagementControl.Contracts
{
    public interface INamedObjectProvider
    {
        INamedItem GetUserByGuidID(GuidID id);
        INamedItem GetRightByGuidID(GuidID id);
        INamedItem GetRightByPPCID(PPCID startPageId);

        ObservableCollection<Group> Groups { get; }
        ObservableCollection<User> Users { get; }
        ObservableCollection<Right> Rights { get; }
    }
}
