using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.Dali
{
    /// <summary>
    /// An entry a user adds to the DALI manager's log.
    /// </summary>
    [Serializable]
    [DataContract]
    public class DaliManagerAddUserLogEntryData
    {
        [DataMember]
        public DaliManagerUserLog NewEntry { get; set; }

        /// <summary>
        /// Database ID of the test record the entry belongs to.
        /// </summary>
        [DataMember]
        public long DaliTestDbId { get; set; }
    }
}
