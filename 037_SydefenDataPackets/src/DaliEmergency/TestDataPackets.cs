using System; 
 using System.Collections.Generic; 
 using System.Runtime.Serialization; 
 using Sydefen.Definitions; 
 using Sydefen.Definitions.Dali; 
 using Sydefen.Definitions.IDs; 
 using System.Windows; 

namespace Sydefen.DataPackets.DaliEmergency
{
    /// <summary>
    /// Carries the DALI emergency test lists, history batches and device data between manager and
    /// view.
    /// </summary>
    [DataContract]
    public class DaliManagerTcdp : SydefenDataPacket
    {
        /// <summary>
        /// Written only through the TimeStamp setter, which maps MinValue.
        /// </summary>
        private DateTime _TimeStamp;

        public DaliManagerTcdp() { }
        public DaliManagerTcdp(PPCID eisid) : base(eisid) { }

        [DataMember]
        public List<byte> ChannelGroups { get; set; }

        /// <summary>
        /// Records data type
        /// </summary>
        [DataMember]
        public DaliManagerDataPacketType PacketType { get; set; }

        /// <summary>
        /// current timestamp of the data packet.
        /// </summary>
        [DataMember]
        public DateTime TimeStamp
        {
            get
            {
                return _TimeStamp;
            }
            set
            {
                // For MinValue, ToUniversalTime gives MinValue again, but now of Utc kind rather
                // than Unspecified when the local offset is ahead of UTC.
                if (value == DateTime.MinValue)
                    value = DateTime.MinValue.ToUniversalTime();

                _TimeStamp = value;
            }
        }

        /// <summary>
        /// SortedList of pending tests details.
        /// </summary>
        [DataMember]
        public SortedList<Int64, DaliDBRecord> PendingTestList { get; set; }

        /// <summary>
        /// SortedList of failed tests details.
        /// </summary>
        [DataMember]
        public SortedList<Int64, DaliDBRecord> FailedTestList { get; set; }

        /// <summary>
        /// SortedList of passed tests details.
        /// </summary>
        [DataMember]
        public SortedList<Int64, DaliDBRecord> PassedTestList { get; set; }

        /// <summary>
        /// Together with HistoryBatchFinished this marks the first and last chunk, so a receiver
        /// can clear before the first chunk and finish after the last.
        /// </summary>
        [DataMember]
        public bool IsFirstHistoryBatch { get; set; }

        [DataMember]
        public bool HistoryBatchFinished { get; set; }

        [DataMember]
        public List<DaliDBRecord> History { get; set; }

        [DataMember]
        public List<DaliDbBatchRecord> BatchHistory { get; set; }

        [DataMember]
        public DaliChannelList DaliDevices { get; set; }

        [DataMember]
        public List<DaliDeviceToDisplayData> DaliDeviceDataList { get; set; }

        [DataMember]
        public DaliState State { get; set; }
        
    }

    /// <summary>
    /// Tells whether the packet reloads the test history or the batch history.
    /// </summary>
    public enum DaliManagerDataPacketType
    {
        None,
        ReloadHistory,
        ReloadBatchHistory,
        // The DALI manager view's names of the same packets.
        History = ReloadHistory,
        BatchHistory = ReloadBatchHistory,
        // The DALI manager component's names of the same packets.
        HistoryList = ReloadHistory,
        BatchHistoryList = ReloadBatchHistory,
    }

    /// <summary>
    /// Has no DataContract, so its data property serializes only if the serializer includes it
    /// without attributes.
    /// </summary>
    public class DaliManagerAddUserLogEntryCommandPacket : SydefenCommandPacket
    {
        public DaliManagerAddUserLogEntryData data { get; set; }
    }

    /// <summary>
    /// Parameter and Parameter2 are typed object, so their runtime types must be known to the
    /// serializer.
    /// </summary>
    [DataContract]
    public class DaliManagerCommandPacket : SydefenCommandPacket
    {
        /// <summary>
        /// Indicates the action, that should be done
        /// </summary>
        [DataMember]
        public DaliManagerActionRequests RequestedAction { get; set; }
        
        /// <summary>
        /// helper object. Use and concretise in children
        /// </summary>
        [DataMember]
        public object Parameter { get; set; }

        /// <summary>
        /// helper object. Use and concretise in children
        /// </summary>
        [DataMember]
        public object Parameter2 { get; set; }

        public DaliManagerCommandPacket() { }

        public DaliManagerCommandPacket(PPCID eisid)
        {
            ID = eisid;
        }
        
    }

    /// <summary>
    /// Carries an operation time value as a long; the unit is not shown.
    /// </summary>
    [DataContract]
    public class DaliOperationTimeCommandPacket : SydefenCommandPacket
    {
        [DataMember]
        public long OperationTime { get; set; }

        public DaliOperationTimeCommandPacket() { }

        public DaliOperationTimeCommandPacket(PPCID eisid)
        {
            ID = eisid;
        }
    }

    /// <summary>
    /// Appending keeps the existing implicit values stable.
    /// </summary>
    public enum DaliCommandType
    {
        TriggerDeviceStopp,
        TriggerDeviceFunctionTest,
        TriggerDeviceDurationTest,
        TriggerDeviceBatteryTest,
        ResetOperatingTimes,
        ResetDurationCycles,
        TriggerGroupChange,
        TriggerReport,
        // The DALI display's names of the same commands.
        CTCStopTest = TriggerDeviceStopp,
        CTCStartFunctionTest = TriggerDeviceFunctionTest,
        CTCStartDurationTest = TriggerDeviceDurationTest,
        CTCSendBatteryRequest = TriggerDeviceBatteryTest,
        CTCChangeGroup = TriggerGroupChange,
        CTCRefreshDevice = TriggerReport,
        // The DALI component's names of the same commands (DEC: from a DALI device's display).
        DEC_Comp_Dali_Device_CmdOffTest = TriggerDeviceStopp,
        DEC_Comp_Dali_Device_CmdFuncTest = TriggerDeviceFunctionTest,
        DEC_Comp_Dali_Device_CmdDurTest = TriggerDeviceDurationTest,
        DEC_Comp_Dali_Device_CmdCheckBattery = TriggerDeviceBatteryTest,
        DEC_Comp_Dali_Device_CmdSetOperatingTime = ResetOperatingTimes,
        DEC_Comp_Dali_Device_CmdSetFirstDurationTest = ResetDurationCycles,
        DEC_Comp_Dali_Device_CmdSetChannelGroup = TriggerGroupChange,
        DEC_Comp_Dali_Device_ExportCSV = TriggerReport,
        /// <summary>
        /// Commands of a display for a DALI light (not emergency lighting), which the component
        /// takes without acting on them.
        /// </summary>
        SetDimmLevel,
        ChangeMaxDimmValue,
        DimmUpDown,
        SetLight,
    }
}
