/*
 * Defines the types that move fault manager history: FaultManagerDBRecordPacket holds one stored
 * fault message, and FaultManagerHistoryDataPacket carries a sorted list of such records with a
 * chunk number. Two command packets carry only a PPCID. HistoryRecords uses long keys, so the
 * records come out in ascending key order. The command packets have no DataContract attribute and
 * set the inherited ID themselves instead of going through a base constructor.
 */
using System;
using System.Collections.Generic;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.FaultManager;
using Sydefen.Definitions.ConsumptionValueStorage;
using Sydefen.DataPackets;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets
{
    [DataContract]
    public class FaultManagerDBRecordPacket
    {
        [DataMember]
        public Int64 DBID { get; set; }

        [DataMember]
        public String DefinitionName { get; set; }

        [DataMember]
        public String DefinitionID { get; set; }

        [DataMember]
        public String MessageDetailInfo { get; set; }

        [DataMember]
        public MalfunctionMessagePriority MessagePriority { get; set; }

        [DataMember]
        public MalfunctionMessageState ErrorState { get; set; }

        [DataMember]
        public MalfunctionMessageState ConfirmationState { get; set; }

        [DataMember]
        public double ErrorValue { get; set; }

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
        public List<FaultManagerMessageUserLog> UserLogEntries { get; set; }
    }

    /// <summary>
    /// Sets ID directly because SydefenCommandPacket offers no PPCID constructor here.
    /// </summary>
    public class FaultManagerHistoryRefreshCommandPacket : SydefenCommandPacket
    {
        public FaultManagerHistoryRefreshCommandPacket()
        {
        }

        public FaultManagerHistoryRefreshCommandPacket(PPCID eisid)
        {
            ID = eisid;
        }
    }

    /// <summary>
    /// Built the same way as the refresh command, with ID set directly from eisid; the
    /// parameterless constructor leaves ID unset.
    /// </summary>
    public class FaultManagerHistoryWpfClientCmdPacket : SydefenCommandPacket
    {
        public FaultManagerHistoryWpfClientCmdPacket()
        {
        }

        public FaultManagerHistoryWpfClientCmdPacket(PPCID eisid)
        {
            ID = eisid;
        }
    }

    [DataContract]
    public class FaultManagerHistoryDataPacket : SydefenDataPacket
    {
        /// <summary>
        /// Add on a SortedList throws on a duplicate key, so each key holds exactly one record.
        /// </summary>
        [DataMember]
        public SortedList<long, FaultManagerDBRecordPacket> HistoryRecords { get; set; }

		[DataMember]
        public int ChunkNo { get; set; }

        public FaultManagerHistoryDataPacket()
        {
        }

        public FaultManagerHistoryDataPacket(PPCID ppcid) : base(ppcid)
        {
        }
    }
}
