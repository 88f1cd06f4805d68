using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.FaultManager
{
    /// <summary>
    /// One fault message as kept in the fault manager's history.
    /// </summary>
    [Serializable]
    [DataContract]
    public class FaultManagerDBRecord
    {
        /// <summary>
        /// Row id in the history.
        /// </summary>
        [DataMember]
        public long DBID { get; set; }

        /// <summary>
        /// Name of the message definition that raised the fault.
        /// </summary>
        [DataMember]
        public string DefinitionName { get; set; }

        [DataMember]
        public string DefinitionId { get; set; }

        [DataMember]
        public string DefinitionDetailInfo { get; set; }

        [DataMember]
        public MalfunctionMessagePriority MessagePriority { get; set; }

        [DataMember]
        public MalfunctionMessageState ErrorState { get; set; }

        [DataMember]
        public MalfunctionMessageState ConfirmationState { get; set; }

        /// <summary>
        /// The value that raised the fault.
        /// </summary>
        [DataMember]
        public double ErrorValue { get; set; }

        [DataMember]
        public DateTime TriggeredTimeStamp { get; set; }

        [DataMember]
        public DateTime TriggerConfirmedTimeStamp { get; set; }

        [DataMember]
        public string TriggerConfirmedUser { get; set; }

        [DataMember]
        public DateTime FinishedTimeStamp { get; set; }

        [DataMember]
        public DateTime FinishConfirmedTimeStamp { get; set; }

        [DataMember]
        public string FinishConfirmedUser { get; set; }

        /// <summary>
        /// What users wrote about the fault; an empty list until they do.
        /// </summary>
        [DataMember]
        public List<FaultManagerMessageUserLog> UserLogEntries { get; set; } = new List<FaultManagerMessageUserLog>();
    }
}
