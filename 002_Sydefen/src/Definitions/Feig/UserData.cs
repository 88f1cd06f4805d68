using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.Feig
{
    /// <summary>
    /// A user as the FEIG access component checks it: name, card ID or PIN (upper case), user
    /// number, the readers it may pass (their addresses or names), its groups (IDs, and the groups'
    /// unique IDs the component adds), whether its access is restricted to its calendars, and its
    /// unique ID.
    /// </summary>
    [Serializable]
    public class UserData
    {
        public string Name = string.Empty;

        public string UniqueCardId = string.Empty;

        public int UserId;

        public List<string> AllowedReaderAdresses = new List<string>();

        public List<string> Groups = new List<string>();

        public bool RestrictAccess;

        public Guid guid = Guid.NewGuid();
    }
}
