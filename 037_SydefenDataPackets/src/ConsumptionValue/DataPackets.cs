/*
 * Defines the data-contract message types that several components exchange: a consumption-channel
 * import result, calendar commands, animator and animated-controller state packets, and
 * alarm-clock editor data. Most types derive from SydefenCommandPacket or SydefenDataPacket and
 * take a PPCID as their ID, either by assigning the inherited ID or by passing it to the base
 * constructor. The alarm-clock editor packet converts between an AlarmClockOutputList and a flat
 * list of AlarmClockOutputPacket, turning each DataPointValue into a DtpDotNet with ToDtpDotNet
 * and back with ToDataPointValue. Only members marked DataMember form the serialized contract.
 */
using System; 
 using System.Collections.Generic; 
 using System.Globalization; 
 using System.Linq; 
 using System.Runtime.Serialization; 
 using System.Windows; 
 using Sydefen.Definitions; 
 using Sydefen.Definitions.IDs; 
 using Sydefen.Definitions.DataPoint; 
 using Sydefen.Definitions.AlarmClock; 
 using DevExpress.XtraScheduler;

namespace Sydefen.DataPackets.ConsumptionValue
{
    /// <summary>
    /// Reports the result of a data import for one channel, named by ChannelName, with Succeed
    /// telling whether it worked.
    /// </summary>
    [DataContract]
    public class ConsumptionChannelDataImportResponseCommandPacket : SydefenCommandPacket
    {
        [DataMember]
        public string ChannelName { get; set; }

        [DataMember]
        public bool Succeed { get; set; }

        /// <summary>
        /// The only constructor requires a PPCID, which is assigned to the inherited ID rather than
        /// passed to a base constructor.
        /// </summary>
        public ConsumptionChannelDataImportResponseCommandPacket(PPCID eisid)
        {
            ID = eisid;
        }
    }
}

namespace Sydefen.DataPackets.Calendar
{
    [DataContract]
    public class CalendarAllowConflictsModeCommand : SydefenCommandPacket
    {
        [DataMember]
        public bool AllowConflictsMode { get; set; }

        public CalendarAllowConflictsModeCommand() { }
        
        public CalendarAllowConflictsModeCommand(PPCID eisid)
        {
            ID = eisid;
        }
    }

    [DataContract]
    public class CalendarDeleteAllCmdPacket : SydefenCommandPacket
    {
        public CalendarDeleteAllCmdPacket() { }

        /// <summary>
        /// The parameter shares the property's name, so this.ID is needed to reach the property
        /// instead of reassigning the parameter.
        /// </summary>
        public CalendarDeleteAllCmdPacket(PPCID ID)
        {
            this.ID = ID;
        }
    }

    [DataContract]
    public class CalendarShowHideExtraGroup : SydefenCommandPacket
    {
        /// <summary>
        /// Carries the requested visibility of the group that the class name refers to.
        /// </summary>
        [DataMember]
        public bool Show { get; set; }

        public CalendarShowHideExtraGroup() { }
    }

    [DataContract]
    public class CalendarShowHideImportExportGroup : SydefenCommandPacket
    {
        [DataMember]
        public bool Show { get; set; }

        public CalendarShowHideImportExportGroup() { }
    }

    [DataContract]
    public class CalendarTriggerOutlookImportCmdPacket : SydefenCommandPacket
    {
        public CalendarTriggerOutlookImportCmdPacket() { }

        public CalendarTriggerOutlookImportCmdPacket(PPCID eisid)
        {
            ID = eisid;
        }
    }

    public class CalendarTriggerTodayViewCmdPacket : SydefenCommandPacket
    {
        public CalendarTriggerTodayViewCmdPacket() { }

        public CalendarTriggerTodayViewCmdPacket(PPCID eisid)
        {
            ID = eisid;
        }
    }
}

namespace Sydefen.DataPackets.Animator
{
    [DataContract]
    public class AnimatorTCDP : SydefenDataPacket
    {
        /// <summary>
        /// Undefined indicating, very important: true, by default
        /// </summary>
        [DataMember]
        public bool IsUndefined { get { return _IsUndefined; } set { _IsUndefined = value; } }
        /// <summary>
        /// The initializer runs for instances made through a constructor, so a new packet reads as
        /// undefined until IsUndefined is set to false.
        /// </summary>
        private bool _IsUndefined = true;

        [DataMember]
        public bool IsRunning { get; set; }

        [DataMember]
        public double TimerInterval { get; set; }

        [DataMember]
        public AnimationDirection Direction { get; set; }


        public AnimatorTCDP() { }
        public AnimatorTCDP(PPCID eisid) : base(eisid) { }
    }

    /// <summary>
    /// The explicit numbers fix the integer each direction has, independent of member order.
    /// </summary>
    public enum AnimationDirection
    {
        None = 0,
        Forward = 1,
        Backward = 2
    }

    public enum AnimatorDataPacketAction
    {
        None,
        IsRunning,
        Speed,
        GetLV,
        // The component's names of its sends (the packet carries the whole state each time).
        Init,
        SetTimerIntervalAndDirection,
        SetIsRunning,
    }
}

namespace Sydefen.DataPackets.AnimatedController
{
    [DataContract]
    public class AnimatedControllerTCDP : SydefenDataPacket
    {
        AnimatedControllerAction _Action;
        [DataMember]
        public AnimatedControllerAction Action { get => _Action; set => _Action = value; }

        /// <summary>
        /// Nullable, so null can mean that no value is carried, as distinct from 0.
        /// </summary>
        [DataMember]
        public double? Value { get; set; }

        //make controllable local
        [DataMember]
        public bool LockInput { get; set; }

        //from local view
        [DataMember]
        public bool StatusInputValueRecieved { get; set; }
        /// <summary>
        /// Defaults to false for packets built through a constructor.
        /// </summary>
        [DataMember]
        public bool ValueFromView { get; set; } = false;
        
        //from server
        [DataMember]
        public double? StatusInputValue { get; set; }

        public AnimatedControllerTCDP() { }
        public AnimatedControllerTCDP(PPCID eisid) : base(eisid) { }
    }

    public enum AnimatedControllerAction
    {
        Undefined,
        LockChanged,
        StatusInputRecieved,
        ValueFromView,
        ValueFromNet,
        /// <summary>
        /// The view's name of LockChanged.
        /// </summary>
        LockInput = LockChanged,
    }
}

namespace Sydefen.DataPackets.AlarmClockEditorPackets
{
    /// <summary>
    /// A flat, serializable copy of one AlarmClockOutput, with its two values held as DtpDotNet
    /// instead of DataPointValue.
    /// </summary>
    [DataContract]
    public class AlarmClockOutputPacket
    {
        [DataMember]
        public SharedPropertyID SPID { get; set; }

        [DataMember]
        public int ID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public DtpDotNet DtpActiveValue { get; set; }

        [DataMember]
        public DtpDotNet DtpNotActiveValue { get; set; }

        [DataMember]
        public int TimeOffset { get; set; }

        [DataMember]
        public int ActiveTime { get; set; }

        [DataMember]
        public bool Summer { get; set; }

        [DataMember]
        public bool Winter { get; set; }

        public AlarmClockOutputPacket() { }

        public AlarmClockOutputPacket(SharedPropertyID SPID, int ID, string name, DataPointValue activeValue, DataPointValue notActiveValue, int timeOffset, int activeTime, bool summer, bool winter)
        {
            this.SPID = SPID;
            this.ID = ID;
            this.Name = name;
            // A null activeValue or notActiveValue is skipped, which leaves the matching Dtp
            // property null. GetAlarmClockOutputList checks for that null before converting back.
            if (activeValue != null)
            {
                this.DtpActiveValue = activeValue.ToDtpDotNet();
            }
            if (notActiveValue != null)
            {
                this.DtpNotActiveValue = notActiveValue.ToDtpDotNet();
            }
            
            this.TimeOffset = timeOffset;
            this.ActiveTime = activeTime;
            this.Summer = summer;
            this.Winter = winter;
        }
    }

    [DataContract]
    public class AlarmClockEditorAppTcdp : SydefenDataPacket
    {
        /// <summary>
        /// Initialized so that SetAlarmClockOutputPacketList can add to a newly built packet
        /// without creating a list first.
        /// </summary>
        private List<AlarmClockOutputPacket> _OutputPackets = new List<AlarmClockOutputPacket>();

        public AlarmClockEditorAppTcdp() { }
        public AlarmClockEditorAppTcdp(PPCID eisid) : base(eisid) { }

        [DataMember]
        public string AlarmTime { get; set; }

        [DataMember]
        public bool Active { get; set; }

        [DataMember]
        public bool AlarmState { get; set; }

        [DataMember]
        public List<AlarmClockOutputPacket> OutputPacketList { get => _OutputPackets; set => _OutputPackets = value; }

        [DataMember]
        public AlarmClockEditorActionRequests Actions { get; set; }

        /// <summary>
        /// Appends one packet for each entry in OutputList.Values and never clears OutputPacketList
        /// first. Calling it twice with three outputs therefore leaves six packets.
        /// </summary>
        public void SetAlarmClockOutputPacketList(AlarmClockOutputList OutputList)
        {
            foreach (AlarmClockOutput output in OutputList.Values)
            {
                // The arguments follow the constructor's order: the minute fields go to timeOffset
                // and activeTime, and the season flags go to summer and winter.
                AlarmClockOutputPacket newPacket = new AlarmClockOutputPacket(output.SPID, output.ID, output.Name, output.ValueActive, output.ValueNotActive, output.TimeOffsetMinutes, output.ActiveTimeMinutes, output.ActiveInSummer, output.ActiveInWinter);
                OutputPacketList.Add(newPacket);
            }
        }

        /// <summary>
        /// Builds a new AlarmClockOutputList from OutputPacketList, reversing
        /// SetAlarmClockOutputPacketList field by field.
        /// </summary>
        public AlarmClockOutputList GetAlarmClockOutputList()
        {
            AlarmClockOutputList OutputList = new AlarmClockOutputList();
            foreach (AlarmClockOutputPacket packet in OutputPacketList)
            {
                AlarmClockOutput output = new AlarmClockOutput();
                // A null DtpActiveValue or DtpNotActiveValue is left unconverted, so the output
                // keeps whatever value AlarmClockOutput starts with.
                if (packet.DtpActiveValue != null)
                {
                    output.ValueActive = packet.DtpActiveValue.ToDataPointValue();
                }
                if (packet.DtpNotActiveValue != null)
                {
                    output.ValueNotActive = packet.DtpNotActiveValue.ToDataPointValue();
                }
                output.SPID = packet.SPID;
                output.ID = packet.ID;
                output.Name = packet.Name;
                output.ActiveInSummer = packet.Summer;
                output.ActiveInWinter = packet.Winter;
                output.ActiveTimeMinutes = packet.ActiveTime;
                output.TimeOffsetMinutes = packet.TimeOffset;


                // Each output is keyed by its numeric ID written as a string, so a packet with ID
                // 12 is added under "12".
                OutputList.Add(packet.ID.ToString(), output);
            }

            return OutputList;
        }
    }
}
