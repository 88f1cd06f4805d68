using System;
using System.Runtime.Serialization;
using Sydefen.Definitions.FaultManager;

namespace Sydefen.Definitions.FaultManagerDisplay
{
    /// <summary>
    /// An entry a user of the fault manager display writes about a message.
    /// </summary>
    [Serializable]
    [DataContract]
    public class FaultManagerDisplayAddUserLogEntryData
    {
        /// <summary>
        /// The message's id in the history.
        /// </summary>
        [DataMember]
        public long MessageDbId { get; set; }

        [DataMember]
        public FaultManagerMessageUserLog NewEntry { get; set; }
    }
}
