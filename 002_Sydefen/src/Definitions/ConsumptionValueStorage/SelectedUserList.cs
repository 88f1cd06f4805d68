using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.ConsumptionValueStorage
{
    /// <summary>
    /// The users (or client machines) that may be picked for a channel or message, each marked
    /// whether it is.
    /// </summary>
    [Serializable]
    public class SelectedUserList : List<SelectedUser>
    {
        /// <summary>
        /// Names of the picked entries, in list order.
        /// </summary>
        public List<string> GetListOfSelectedUsers()
        {
            return FindAll(u => u.Selected).ConvertAll(u => u.UserName);
        }

        /// <summary>
        /// Names of the picked entries, separated by ", ".
        /// </summary>
        public string GetSelectedUserAsCsvString()
        {
            return string.Join(", ", GetListOfSelectedUsers());
        }

        /// <summary>
        /// The picked entries as text (GetSelectedUserAsCsvString).
        /// </summary>
        public string Users
        {
            get { return GetSelectedUserAsCsvString(); }
        }

        public bool IsUserInList(string userName)
        {
            return Exists(u => u.UserName == userName);
        }

        public bool IsUserSelected(string userName)
        {
            return Exists(u => u.Selected && u.UserName == userName);
        }

        public bool AllUsersSelected()
        {
            return TrueForAll(u => u.Selected);
        }
    }
}
