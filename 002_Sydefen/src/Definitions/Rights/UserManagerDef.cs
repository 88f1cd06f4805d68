using System;
using System.Security.Cryptography;
using System.Text;

namespace Sydefen.Definitions.Rights
{
    /// <summary>
    /// The built-in users, groups and right every user management starts with (fixed ids and
    /// names), and the password hash.
    /// </summary>
    public static class UserManagerDef
    {
        #region ids

        public static readonly Guid AdministratorID = new Guid("2f0c3f4e-5b1a-4d6e-9a31-0d1c2a7e4b01");
        public static readonly Guid UserID = new Guid("2f0c3f4e-5b1a-4d6e-9a31-0d1c2a7e4b02");
        public static readonly Guid GuestID = new Guid("2f0c3f4e-5b1a-4d6e-9a31-0d1c2a7e4b03");
        public static readonly Guid AdministratorsGroupID = new Guid("2f0c3f4e-5b1a-4d6e-9a31-0d1c2a7e4b11");
        public static readonly Guid UsersGroupID = new Guid("2f0c3f4e-5b1a-4d6e-9a31-0d1c2a7e4b12");
        public static readonly Guid GuestsGroupID = new Guid("2f0c3f4e-5b1a-4d6e-9a31-0d1c2a7e4b13");
        public static readonly Guid UserManagementRightID = new Guid("2f0c3f4e-5b1a-4d6e-9a31-0d1c2a7e4b21");

        #endregion

        #region names

        public const string UM_USER_ADMIN = "Administrator";
        /// <summary>Name of the built-in operating user (id UserID).</summary>
        public const string UM_USER_CONTROLLER = "User";
        public const string UM_USER_GUEST = "Guest";
        public const string UM_USER_GROUP_ADMIN = "Administratoren";
        public const string UM_USER_GROUP_USERS = "Users";
        public const string UM_USER_GROUP_GUEST = "Guests";
        public const string UM_USER_RIGHT_USER_MANAGEMENT = "User management";

        #endregion

        #region built-in entries

        public static bool IsUserTheAdmin(EiSUser eu)
        {
            return eu != null && eu.ID.ID == AdministratorID;
        }

        public static bool IsUserTheController(EiSUser eu)
        {
            return eu != null && eu.ID.ID == UserID;
        }

        public static bool IsUserTheGuest(EiSUser eu)
        {
            return eu != null && eu.ID.ID == GuestID;
        }

        public static bool IsGroupTheAdministrators(EiSUserGroup eug)
        {
            return eug != null && eug.ID.ID == AdministratorsGroupID;
        }

        public static bool IsGroupTheUsers(EiSUserGroup eug)
        {
            return eug != null && eug.ID.ID == UsersGroupID;
        }

        public static bool IsGroupTheGuests(EiSUserGroup eug)
        {
            return eug != null && eug.ID.ID == GuestsGroupID;
        }

        public static bool IsRightTheUserManagement(EiSUserRight eur)
        {
            return eur != null && eur.ID.ID == UserManagementRightID;
        }

        #endregion

        /// <summary>
        /// Hash of a password as the users keep it (SHA-256 of its UTF-8 bytes).
        /// </summary>
        public static byte[] ComputeHash(string sPassword)
        {
            using (SHA256 sha = SHA256.Create())
            {
                return sha.ComputeHash(Encoding.UTF8.GetBytes(sPassword ?? string.Empty));
            }
        }
    }
}
