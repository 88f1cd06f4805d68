using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.PBX
{
    /// <summary>
    /// The user accounts of the PBX component as the editor keeps them; the component imports them
    /// into its user table when that table is empty or the list changes.
    /// </summary>
    [Serializable]
    public class PBXUserAccountList : List<PBXUserAccount>
    {
        /// <summary>
        /// A copy with copies of the accounts (the editor's dialog edits a copy).
        /// </summary>
        public PBXUserAccountList Clone()
        {
            PBXUserAccountList copy = new PBXUserAccountList();
            foreach (PBXUserAccount account in this)
            {
                copy.Add(new PBXUserAccount { UserName = account.UserName, Password = account.Password });
            }
            return copy;
        }
    }
}
