using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// A call the ESPA-X host starts on its trigger: the process's data (group, phone number, text,
    /// station and bed, calling party, event text, call-back number and interface), how it is
    /// signalled, its priority, the detail level of the process information, the call-back type,
    /// attempts and their delay, and which trigger value starts it. Its key in the list is its ID as
    /// text. While a process runs, the channel keeps its reference, TAN, history row and the
    /// indications received for it (not stored).
    /// </summary>
    [Serializable]
    public class EspaXHostChannel : SharedPropertyCandidateEntry
    {
        #region Properties
        public int ID { get; set; }

        public string GroupId { get; set; } = string.Empty;

        public string PhoneNumber { get; set; } = string.Empty;

        public string TextMessage { get; set; } = string.Empty;

        public string StationNumber { get; set; } = string.Empty;

        public string BedNumber { get; set; } = string.Empty;

        public string EventText { get; set; } = string.Empty;

        public string CallingName { get; set; } = string.Empty;

        public string CallingNumber { get; set; } = string.Empty;

        public string CallBackNumber { get; set; } = string.Empty;

        public string CallBackInterface { get; set; } = string.Empty;

        public SignalTypes SignalType { get; set; } = SignalTypes.Standard;

        public Priorities Priority { get; set; } = Priorities.Standard;

        public ProcessInfoDetailLevel DetailLevel { get; set; } = ProcessInfoDetailLevel.All;

        public CallBackTypes CallBackType { get; set; } = CallBackTypes.None;

        public int Attempts { get; set; } = 1;

        public int Delay { get; set; }

        public SendTrigger Trigger { get; set; } = SendTrigger.Any;
        #endregion Properties

        #region The running process (not stored)
        /// <summary>
        /// The row of the call in the history table, -1 for none.
        /// </summary>
        [XmlIgnore]
        public long _DbId = -1;

        [XmlIgnore]
        public bool ProcessInProgress { get; set; }

        [XmlIgnore]
        public string ProcessReference { get; set; }

        [XmlIgnore]
        public ulong? ProcessTan { get; set; }

        [XmlIgnore]
        public ProcessStartedIndication ProcessStartedIndication { get; set; }

        [XmlIgnore]
        public ProcessEndedIndication ProcessEndedIndication { get; set; }

        [XmlIgnore]
        public List<ProcessStatusIndication> ProcessStatusIndications { get; set; }

        [XmlIgnore]
        public List<ProcessParticipantChangedEventIndication> ProcessParticipantChangedEventIndications { get; set; }
        #endregion

        #region ISharedPropertyCandidate
        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            EspaXHostChannel other = (EspaXHostChannel)isc;
            Name = other.Name;
            ID = other.ID;
            GroupId = other.GroupId;
            PhoneNumber = other.PhoneNumber;
            TextMessage = other.TextMessage;
            StationNumber = other.StationNumber;
            BedNumber = other.BedNumber;
            EventText = other.EventText;
            CallingName = other.CallingName;
            CallingNumber = other.CallingNumber;
            CallBackNumber = other.CallBackNumber;
            CallBackInterface = other.CallBackInterface;
            SignalType = other.SignalType;
            Priority = other.Priority;
            DetailLevel = other.DetailLevel;
            CallBackType = other.CallBackType;
            Attempts = other.Attempts;
            Delay = other.Delay;
            Trigger = other.Trigger;
        }

        /// <summary>
        /// A copy of the settings with its shared property ID; the running process is not copied.
        /// </summary>
        public object Clone()
        {
            EspaXHostChannel clone = new EspaXHostChannel();
            clone.CopyFrom(this);
            clone.SetSPID(GetSPID());
            return clone;
        }

        /// <summary>
        /// The channel's shared properties are made by the component.
        /// </summary>
        public override Type GetTypeSending()
        {
            return null;
        }

        public override Type[] GetTypeReceiving()
        {
            return new[] { typeof(object) };
        }
        #endregion ISharedPropertyCandidate
    }
}
