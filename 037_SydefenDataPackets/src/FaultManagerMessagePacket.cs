/*
 * Carries one live fault message: its definition name, priority, message and confirmation states,
 * and current fault value. It also holds the triggered and finished timestamps, each with a
 * confirmation time and user, plus DBID, user log entries and a parking timestamp. It mirrors
 * FaultManagerDBRecordPacket, but it adds ParkingTimeStamp and calls the value CurrentFaultValue
 * where the record calls it ErrorValue.
 */
using System;
using System.Collections.Generic;
using Sydefen.Definitions.FaultManager;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets
{
	[DataContract]
    public class FaultManagerMessagePacket
    {
        [DataMember]
        public String DefinitionName { get; set; }

        [DataMember]
        public MalfunctionMessagePriority MessagePriority { get; set; }

        [DataMember]
        public MalfunctionMessageState MessageState { get; set; }

        [DataMember]
        public MalfunctionMessageState ConfirmationState { get; set; }

        [DataMember]
        public double CurrentFaultValue { get; set; }

        [DataMember]
        public DateTime TriggeredTimeStamp { get; set; }

        [DataMember]
        public DateTime TriggerConfirmedTimeStamp { get; set; }

        [DataMember]
        public String TriggerConfirmedUser { get; set; }

        [DataMember]
        public DateTime FinishedTimeStamp { get; set; }

        [DataMember]
        public DateTime FinishConfirmedTimeStamp { get; set; }

        [DataMember]
        public String FinishConfirmedUser { get; set; }

        [DataMember]
        public Int64 DBID { get; set; }

        [DataMember]
        public List<FaultManagerMessageUserLog> UserLogEntries { get; set; }

        [DataMember]
        public DateTime ParkingTimeStamp { get; set; }
    }
}
