using System;
using System.Collections.Generic;
using Sydefen.Definitions.Rights;

namespace Sydefen.Definitions.Info
{
    /// <summary>
    /// The user management of a project: users, groups and rights, and whether everybody has full
    /// access (no user management).
    /// </summary>
    [Serializable]
    public class UserManagerInfo
    {
        public EiSUserList Users { get; set; } = new EiSUserList();

        public EiSUserGroupList Groups { get; set; } = new EiSUserGroupList();

        public EiSUserRightList Rights { get; set; } = new EiSUserRightList();

        public bool FullAccess { get; set; }

        public void Clear()
        {
            Users.Clear();
            Groups.Clear();
            Rights.Clear();
        }
    }
}
