using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Sydefen.Definitions.ConsumptionValueStorage;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.FaultManager
{
    /// <summary>
    /// A fault message the fault manager raises: the values of its input that count as a fault, its
    /// priority and how it is confirmed, mailed and printed.
    /// </summary>
    [Serializable]
    [DataContract]
    public class FaultManagerMessageDefinition : ISharedPropertyCandidate, ICloneable
    {
        [DataMember]
        public int ID { get; set; }

        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Lower end of the allowed values when AllowedValueType is an interval.
        /// </summary>
        [DataMember]
        public double AllowedIntervalValueFrom { get; set; }

        /// <summary>
        /// Upper end of the allowed values when AllowedValueType is an interval.
        /// </summary>
        [DataMember]
        public double AllowedIntervalValueTo { get; set; }

        /// <summary>
        /// The allowed value when AllowedValueType is a boolean.
        /// </summary>
        [DataMember]
        public bool AllowedValueBool { get; set; }

        [DataMember]
        public AllowedValueType AllowedValueType { get; set; }

        [DataMember]
        public string MalfunctionDetailedInfo { get; set; }

        [DataMember]
        public MalfunctionMessagePriority MessagePriority { get; set; }

        /// <summary>
        /// Minutes within which the input must send a value, else the fault is raised; 0: not monitored.
        /// </summary>
        [DataMember]
        public int CyclicalMonitoring { get; set; }

        /// <summary>
        /// Seconds a value must stay outside the allowed values before the fault is raised.
        /// </summary>
        [DataMember]
        public int MinimumTriggerDuration { get; set; }

        /// <summary>
        /// Which states of the message must be confirmed.
        /// </summary>
        [DataMember]
        public MalfunctionMessageState MessageConfirmation { get; set; }

        [DataMember]
        public MalfunctionMessageLogUser UserToLogOnConfirmation { get; set; }

        /// <summary>
        /// Users who see the message.
        /// </summary>
        [DataMember]
        public SelectedUserList SelectedUsers { get; set; } = new SelectedUserList();

        /// <summary>
        /// null when the message is not mailed.
        /// </summary>
        [DataMember]
        public FaultManagerMessageMailSettings EMailSettings { get; set; }

        /// <summary>
        /// null when the message is not printed.
        /// </summary>
        [DataMember]
        public FaultManagerMessagePrintSettings PrintSettings { get; set; }

        /// <summary>
        /// The shared property of the message's alarm input.
        /// </summary>
        [DataMember]
        public SharedPropertyID SPID { get; set; }

        #region Runtime state
        /// <summary>
        /// The last value received on the input.
        /// </summary>
        [DataMember]
        public double LastValue { get; set; }

        /// <summary>
        /// When the last value was received (or the monitoring was reset).
        /// </summary>
        [DataMember]
        public DateTime LastValueReceivedTimeStamp { get; set; } = FaultManagerMisc.NULL_DATE_TIME;

        [DataMember]
        public MalfunctionMessageValueStates LastValueState { get; set; } = MalfunctionMessageValueStates.OK_state;

        /// <summary>
        /// The fault of the current value out of range has been raised (after the minimum trigger
        /// duration); no second fault is raised until the value is allowed again.
        /// </summary>
        [XmlIgnore]
        public bool AlreadyTriggeredAfterDelay { get; set; }

        /// <summary>
        /// The message's own disable input.
        /// </summary>
        [XmlIgnore]
        public bool Disabled { get; set; }

        /// <summary>
        /// The fault manager's collective deactivation.
        /// </summary>
        [XmlIgnore]
        public bool GlobalDisabled { get; set; }

        /// <summary>
        /// A value out of range came while the message was disabled.
        /// </summary>
        [XmlIgnore]
        public bool FaultStateDetectedDuringDisabled { get; set; }

        [NonSerialized]
        private DateTime _OutOfRangeSince;
        [NonSerialized]
        private bool _InUse;
        [NonSerialized]
        private bool _CyclicTimedOut;
        [NonSerialized]
        public bool _NotificationBlinkActive;
        [NonSerialized]
        public NotificationStates _LastNotificationState;
        #endregion Runtime state

        #region Checks
        /// <summary>
        /// Whether a value is allowed: the boolean value, or within the interval (ends included).
        /// </summary>
        public bool IsValueAllowed(double value)
        {
            if (AllowedValueType == AllowedValueType.Bool)
            {
                return (value != 0) == AllowedValueBool;
            }
            return value >= AllowedIntervalValueFrom && value <= AllowedIntervalValueTo;
        }

        /// <summary>
        /// Takes a received value and tells what it changed. A value out of range raises the fault
        /// at once, or once it has stayed out of range for MinimumTriggerDuration seconds (asked
        /// again with the same value). While disabled nothing is raised; a fault seen then is
        /// remembered.
        /// </summary>
        public MalfunctionMessageValueStateTransitions CheckValue(double value)
        {
            LastValue = value;
            LastValueReceivedTimeStamp = DateTime.Now;
            _CyclicTimedOut = false;
            bool allowed = IsValueAllowed(value);
            if (Disabled || GlobalDisabled)
            {
                FaultStateDetectedDuringDisabled = !allowed;
                LastValueState = allowed ? MalfunctionMessageValueStates.OK_state : MalfunctionMessageValueStates.Fault_state;
                AlreadyTriggeredAfterDelay = false;
                return MalfunctionMessageValueStateTransitions.NoTransition;
            }
            FaultStateDetectedDuringDisabled = false;
            if (allowed)
            {
                MalfunctionMessageValueStates previous = LastValueState;
                LastValueState = MalfunctionMessageValueStates.OK_state;
                AlreadyTriggeredAfterDelay = false;
                return previous == MalfunctionMessageValueStates.OK_state
                    ? MalfunctionMessageValueStateTransitions.NoTransition
                    : MalfunctionMessageValueStateTransitions.OutOfRange_to_OK;
            }
            switch (LastValueState)
            {
                case MalfunctionMessageValueStates.Fault_state:
                    return AlreadyTriggeredAfterDelay
                        ? MalfunctionMessageValueStateTransitions.Fault_to_OK
                        : RaiseFault();
                case MalfunctionMessageValueStates.OutOfRange_state:
                    if ((DateTime.Now - _OutOfRangeSince).TotalSeconds >= MinimumTriggerDuration)
                    {
                        return RaiseFault();
                    }
                    return MalfunctionMessageValueStateTransitions.OutOfRange_to_pending;
                default:
                    if (MinimumTriggerDuration <= 0)
                    {
                        return RaiseFault();
                    }
                    _OutOfRangeSince = DateTime.Now;
                    LastValueState = MalfunctionMessageValueStates.OutOfRange_state;
                    return MalfunctionMessageValueStateTransitions.OutOfRange_to_pending;
            }
        }

        private MalfunctionMessageValueStateTransitions RaiseFault()
        {
            LastValueState = MalfunctionMessageValueStates.Fault_state;
            AlreadyTriggeredAfterDelay = true;
            return MalfunctionMessageValueStateTransitions.OK_to_fault;
        }

        /// <summary>
        /// Starts the cyclic monitoring anew (the input's last value counts as just received).
        /// </summary>
        public void CyclicCheckReset()
        {
            LastValueReceivedTimeStamp = DateTime.Now;
            _CyclicTimedOut = false;
        }

        /// <summary>
        /// With cyclic monitoring, no value for CyclicalMonitoring minutes raises the fault once
        /// (OK_to_fault), until a value comes again.
        /// </summary>
        public MalfunctionMessageValueStateTransitions CyclicCheckTimedOut()
        {
            if (CyclicalMonitoring <= 0 || _CyclicTimedOut || Disabled || GlobalDisabled
                || LastValueReceivedTimeStamp == FaultManagerMisc.NULL_DATE_TIME)
            {
                return MalfunctionMessageValueStateTransitions.NoTransition;
            }
            if ((DateTime.Now - LastValueReceivedTimeStamp).TotalMinutes < CyclicalMonitoring)
            {
                return MalfunctionMessageValueStateTransitions.NoTransition;
            }
            _CyclicTimedOut = true;
            LastValueState = MalfunctionMessageValueStates.Fault_state;
            AlreadyTriggeredAfterDelay = true;
            return MalfunctionMessageValueStateTransitions.OK_to_fault;
        }
        #endregion Checks

        #region ISharedPropertyCandidate
        public string GetName()
        {
            return Name;
        }

        /// <summary>
        /// The key of the message in its list and in the messages (DefinitionId): the ID as text.
        /// </summary>
        public string GetIdentifier()
        {
            return ID.ToString();
        }

        object ISharedPropertyCandidate.GetIdentifier()
        {
            return GetIdentifier();
        }

        public SharedPropertyID GetSPID()
        {
            return SPID;
        }

        public void SetSPID(SharedPropertyID spidNew)
        {
            SPID = spidNew;
        }

        public void SetInUse(bool bInUse)
        {
            _InUse = bInUse;
        }

        public bool GetInUse()
        {
            return _InUse;
        }

        public void CopyFrom(ISharedPropertyCandidate isc)
        {
            FaultManagerMessageDefinition d = (FaultManagerMessageDefinition)isc;
            ID = d.ID;
            Name = d.Name;
            AllowedIntervalValueFrom = d.AllowedIntervalValueFrom;
            AllowedIntervalValueTo = d.AllowedIntervalValueTo;
            AllowedValueBool = d.AllowedValueBool;
            AllowedValueType = d.AllowedValueType;
            MalfunctionDetailedInfo = d.MalfunctionDetailedInfo;
            MessagePriority = d.MessagePriority;
            CyclicalMonitoring = d.CyclicalMonitoring;
            MinimumTriggerDuration = d.MinimumTriggerDuration;
            MessageConfirmation = d.MessageConfirmation;
            UserToLogOnConfirmation = d.UserToLogOnConfirmation;
            SelectedUsers = d.SelectedUsers;
            EMailSettings = d.EMailSettings;
            PrintSettings = d.PrintSettings;
        }

        /// <summary>
        /// The alarm input only receives.
        /// </summary>
        public Type GetTypeSending()
        {
            return null;
        }

        public Type[] GetTypeReceiving()
        {
            if (AllowedValueType == AllowedValueType.Bool)
            {
                return new Type[] { typeof(DataPointBooleanValue), typeof(bool) };
            }
            return new Type[] { typeof(object) };
        }
        #endregion ISharedPropertyCandidate

        public object Clone()
        {
            FaultManagerMessageDefinition copy = new FaultManagerMessageDefinition();
            copy.CopyFrom(this);
            copy.SPID = SPID;
            copy.LastValueState = LastValueState;
            copy.LastValueReceivedTimeStamp = LastValueReceivedTimeStamp;
            copy.SelectedUsers = new SelectedUserList();
            if (SelectedUsers != null)
            {
                foreach (SelectedUser user in SelectedUsers)
                {
                    copy.SelectedUsers.Add(new SelectedUser { UserName = user.UserName, Selected = user.Selected });
                }
            }
            return copy;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
