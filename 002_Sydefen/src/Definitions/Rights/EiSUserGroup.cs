using System;
using Sydefen.Definitions.IDs;

namespace Sydefen.Definitions.Rights
{
    /// <summary>
    /// A group of users and the rights its members have, both by id.
    /// </summary>
    [Serializable]
    public class EiSUserGroup : ICloneable
    {
        public GuidID ID { get; set; }

        public string Name { get; set; } = string.Empty;

        public GuidIDList Users { get; set; } = new GuidIDList();

        public GuidIDList UserRights { get; set; } = new GuidIDList();

        /// <summary>
        /// Adds the user once; a user already in the group is not added again.
        /// </summary>
        public void AddUser(GuidID UserID)
        {
            if (!Users.Contains(UserID))
            {
                Users.Add(UserID);
            }
        }

        public void AddRight(GuidID RightID)
        {
            if (!UserRights.Contains(RightID))
            {
                UserRights.Add(RightID);
            }
        }

        public void RemoveRight(GuidID RightID)
        {
            UserRights.Remove(RightID);
        }

        public bool ContainsRight(GuidID RightID)
        {
            return UserRights.Contains(RightID);
        }

        public object Clone()
        {
            EiSUserGroup result = (EiSUserGroup)MemberwiseClone();
            result.Users = new GuidIDList();
            result.Users.AddRange(Users);
            result.UserRights = new GuidIDList();
            result.UserRights.AddRange(UserRights);
            return result;
        }
    }
}
