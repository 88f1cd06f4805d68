/*
 * Carries the input and output of the user management dialog's load step. The args object bundles
 * the user, right and group lists with an access flag, all set once through the constructor. The
 * result object exposes three lists that start empty and are filled through their getters.
 */
using Sydefen.Definitions.Rights;
using System.Collections.Generic;

namespace Sydefen.UI.UserManagementControl.Model.TransferObjects
{
    internal class UserManagmentDialogLoadDataArgs
    {
        internal UserManagmentDialogLoadDataArgs(
            EiSUserList users,
            EiSUserRightList userRights,
            EiSUserGroupList userGroups,
            bool bFullAccess
            )
        {
            Users = users;
            UserRights = userRights;
            UserGroups = userGroups;
            FullAccess = bFullAccess;
        }

        internal EiSUserGroupList UserGroups { get; private set; }
        internal EiSUserRightList UserRights { get; private set; }
        internal EiSUserList Users { get; private set; }
        internal bool FullAccess { get; private set; }
    }
    internal class UserManagmentDialogLoadDataResult
    {
        internal List<User> Users { get { return _users; } }

        internal List<Group> Groups { get { return _groups; } }

        internal List<Right> Rights { get { return _rights; } }

        /// <summary>
        /// Readonly, so the list instances are never replaced; callers add to the lists returned by
        /// the properties.
        /// </summary>
        private readonly List<User> _users = new List<User>();
        private readonly List<Right> _rights = new List<Right>();
        private readonly List<Group> _groups = new List<Group>();
    }
}
