using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.DLMv2
{
    /// <summary>
    /// A channel of the load management (DLMv2): a distribution, a (multi) station or an
    /// additional power source, in a tree by ParentId. Its settings are edited in the channel
    /// editor; at run time it keeps its currents per phase (see CurrentValues), the current the
    /// algorithm assigns (TmpCurrentToSet while it calculates, CurrentAssigned when sent) and its
    /// state (enabled, charging, charge reduction).
    /// </summary>
    [Serializable]
    public class Channel : SharedPropertyCandidateEntry
    {
        #region Events

        public class ValueChangedEventArgs : EventArgs
        {
            public Channel channel;
            public string key;
            public object value;
        }

        public delegate void ValueChangedEventReceivedDelegate(ValueChangedEventArgs Args);

        /// <summary>
        /// A value of any channel changed (see ValueChanged); the component publishes it.
        /// </summary>
        public static event ValueChangedEventReceivedDelegate OnValueChanged;

        #endregion Events

        #region Attributes

        [NonSerialized]
        private Dictionary<string, object> _LastValues = new Dictionary<string, object>();

        [NonSerialized]
        private Dictionary<CurrentValues, PhaseValues> _Currents = new Dictionary<CurrentValues, PhaseValues>();

        [NonSerialized]
        private double _CurrentAssigned;

        #endregion Attributes

        #region Settings

        public int ID { get; set; } = -1;

        /// <summary>
        /// ID of the parent channel; -1 for a root.
        /// </summary>
        public int ParentId { get; set; } = -1;

        public ChannelTypes Type { get; set; } = ChannelTypes.Station;

        public bool UseInProject { get; set; } = true;

        public MeassurementType MeassurementType { get; set; } = MeassurementType.None;

        /// <summary>
        /// Highest current of the channel in A (a distribution's fuse, a station's maximum).
        /// </summary>
        public double MaxCurrent { get; set; } = 16;

        /// <summary>
        /// Lowest current a station charges with in A.
        /// </summary>
        public double MinCurrent { get; set; } = 6;

        /// <summary>
        /// A station drawing more than this below its assigned current is charge reduced.
        /// </summary>
        public double ReductionThreshold { get; set; } = 1;

        /// <summary>
        /// Smallest change of the assigned current in A that is sent to the station.
        /// </summary>
        public double MinimumDifference { get; set; } = 1;

        /// <summary>
        /// Current a distribution keeps back (not shared) in A.
        /// </summary>
        public double BackupCurrent { get; set; }

        /// <summary>
        /// Current assigned to children but not drawn by them is shared again.
        /// </summary>
        public bool ShareUnusedCurrent { get; set; }

        /// <summary>
        /// A charge reduced station keeps at least its minimum current.
        /// </summary>
        public bool PreserveMinimumCurrent { get; set; }

        /// <summary>
        /// The station charges only from the self produced current (photovoltaics).
        /// </summary>
        public bool OnlySelfProducedCurrent { get; set; }

        public int Priority { get; set; } = 1;

        /// <summary>
        /// OCPP station ID of a station (its charge point at the OCPP component).
        /// </summary>
        public string StationId { get; set; } = "";

        /// <summary>
        /// Station ID of a charge point known only by the load management (Cdpi).
        /// </summary>
        public string PseudoStationId { get; set; } = "";

        /// <summary>
        /// How the station's phases are wired to the grid's.
        /// </summary>
        public Sydefen.Definitions.OCPP.PhaseRotation PhaseRotation { get; set; } = Sydefen.Definitions.OCPP.PhaseRotation.Default;

        /// <summary>
        /// Phase currents come only from the channel's data points, not from the station's
        /// packets.
        /// </summary>
        public bool IgnoreDlmPacketMeassurements { get; set; }

        #endregion Settings

        #region Effective settings (the user's tag may change them)

        /// <summary>
        /// Maximum current of the user charging at the station (from the user's tag); null
        /// without one.
        /// </summary>
        [XmlIgnore]
        public double? MaxCurrent_User { get; set; }

        [XmlIgnore]
        public double? MinCurrent_User { get; set; }

        [XmlIgnore]
        public int? Priority_User { get; set; }

        [XmlIgnore]
        public bool? OnlySelfProducedCurrent_User { get; set; }

        /// <summary>
        /// The user's values while the tag is authorized but the transaction not yet started;
        /// before the user's values when set.
        /// </summary>
        [XmlIgnore]
        public double? MaxCurrent_User_Temp { get; set; }

        [XmlIgnore]
        public double? MinCurrent_User_Temp { get; set; }

        [XmlIgnore]
        public int? Priority_User_Temp { get; set; }

        [XmlIgnore]
        public bool? OnlySelfProducedCurrent_User_Temp { get; set; }

        /// <summary>
        /// The maximum in effect: the user's (never above the station's own), else the setting.
        /// </summary>
        [XmlIgnore]
        public double MaxCurrent_Effective
        {
            get
            {
                double? user = MaxCurrent_User_Temp ?? MaxCurrent_User;
                return user.HasValue ? Math.Min(user.Value, MaxCurrent) : MaxCurrent;
            }
        }

        [XmlIgnore]
        public double MinCurrent_Effective
        {
            get { return MinCurrent_User_Temp ?? MinCurrent_User ?? MinCurrent; }
        }

        [XmlIgnore]
        public int Priority_Effective
        {
            get { return Priority_User_Temp ?? Priority_User ?? Priority; }
        }

        [XmlIgnore]
        public bool OnlySelfProducedCurrent_Effective
        {
            get { return OnlySelfProducedCurrent_User_Temp ?? OnlySelfProducedCurrent_User ?? OnlySelfProducedCurrent; }
        }

        /// <summary>
        /// The backup current is kept back always, or, with BackupOnlyOnInvalidMeasurement,
        /// only while the measurement is invalid.
        /// </summary>
        [XmlIgnore]
        public double BackupCurrentEffective
        {
            get { return !BackupOnlyOnInvalidMeasurement || !MeasurementValid ? BackupCurrent : 0; }
        }

        #endregion Effective settings

        #region Run time state

        /// <summary>
        /// The current the algorithm works out for the channel while it calculates.
        /// </summary>
        [XmlIgnore]
        public double TmpCurrentToSet { get; set; }

        /// <summary>
        /// The current assigned to the channel; a change restarts the charge reduction's wait.
        /// </summary>
        [XmlIgnore]
        public double CurrentAssigned
        {
            get { return _CurrentAssigned; }
            set
            {
                if (value != _CurrentAssigned)
                {
                    CurrentAssignmentTimestamp = DateTime.Now;
                }
                _CurrentAssigned = value;
            }
        }

        /// <summary>
        /// The assigned current before unused current of others was shared on top.
        /// </summary>
        [XmlIgnore]
        public double AssigendCurrentWithoutAdditionalSharedCurrent { get; set; }

        [XmlIgnore]
        public DateTime CurrentAssignmentTimestamp { get; set; } = DateTime.MinValue;

        [NonSerialized]
        private bool _IsEnabled = true;

        /// <summary>
        /// The channel may take current; a change sets IsEnabledChanged until the component sent it.
        /// </summary>
        [XmlIgnore]
        public bool IsEnabled
        {
            get { return _IsEnabled; }
            set
            {
                if (value != _IsEnabled)
                {
                    IsEnabledChanged = true;
                }
                _IsEnabled = value;
            }
        }

        [XmlIgnore]
        public bool IsEnabledChanged { get; set; }

        [XmlIgnore]
        public bool TemporarryDisableFlag { get; set; }

        [XmlIgnore]
        public DateTime DeactivationTimeStamp { get; set; } = DateTime.MinValue;

        [NonSerialized]
        private bool _Locked;

        [XmlIgnore]
        public bool Locked
        {
            get { return _Locked; }
            set
            {
                if (value != _Locked)
                {
                    IsLockChanged = true;
                }
                _Locked = value;
            }
        }

        [XmlIgnore]
        public bool IsLockChanged { get; set; }

        [NonSerialized]
        private bool _IsCharging;

        /// <summary>
        /// The vehicle charges; the time it started is kept in IsChargingTimestamp.
        /// </summary>
        [XmlIgnore]
        public bool IsCharging
        {
            get { return _IsCharging; }
            set
            {
                if (value && !_IsCharging)
                {
                    IsChargingTimestamp = DateTime.Now;
                }
                _IsCharging = value;
            }
        }

        [XmlIgnore]
        public DateTime IsChargingTimestamp { get; set; } = DateTime.MinValue;

        /// <summary>
        /// A vehicle may charge (the station is not occupied by another state).
        /// </summary>
        [XmlIgnore]
        public bool IsAvailable { get; set; } = true;

        /// <summary>
        /// A PV only station started charging from the self produced current.
        /// </summary>
        [XmlIgnore]
        public bool PvChargingStarted { get; set; }

        /// <summary>
        /// Energy of the charging session in Wh.
        /// </summary>
        [XmlIgnore]
        public double EnergyTransferedInSession { get; set; }

        [XmlIgnore]
        public bool ChargeReductionDetected { get; private set; }

        /// <summary>
        /// A distribution: a station below it charges (IsChargingLocale: one directly below it).
        /// </summary>
        [XmlIgnore]
        public bool IsChargingLocale { get; set; }

        [XmlIgnore]
        public int NumberOfChargingChargepoints { get; set; }

        [XmlIgnore]
        public int NumberOfChargingChargepointsLocale { get; set; }

        /// <summary>
        /// Energy charged at the channel in all (Wh).
        /// </summary>
        [XmlIgnore]
        public double EnergyTransferedTotal { get; set; }

        /// <summary>
        /// The user whose tag started the transaction at the station; null without one.
        /// </summary>
        [XmlIgnore]
        public Sydefen.Definitions.OCPP.IdTagData CurrentIdTag { get; set; }

        [XmlIgnore]
        public long? CurrentTransactionId { get; set; }

        /// <summary>
        /// Reading of the channel's (external) meter, and its reading at the start of the period;
        /// -1 while not known.
        /// </summary>
        [XmlIgnore]
        public long CurrentMeterValue { get; set; } = -1;

        [XmlIgnore]
        public long LastPeriodMeterValue { get; set; } = -1;

        [XmlIgnore]
        public long LastPeriodConsumption { get; set; }

        /// <summary>
        /// The measured values are valid (a data point or the validation check says so).
        /// </summary>
        [XmlIgnore]
        public bool MeasurementValid { get; set; } = true;

        /// <summary>
        /// The component checks the measurement's validity from outside (a data point).
        /// </summary>
        [XmlIgnore]
        public bool ValidationCheck { get; set; }

        [XmlIgnore]
        public bool BackupOnlyOnInvalidMeasurement { get; set; }

        /// <summary>
        /// The station was disabled because the user's calendar does not allow charging now.
        /// </summary>
        [XmlIgnore]
        public bool DisabledByCalendarCheck { get; set; }

        /// <summary>
        /// A charge point on the least loaded phase: it should start charging first.
        /// </summary>
        [XmlIgnore]
        public bool IsPreferredCharger { get; set; }

        /// <summary>
        /// Current of an additional power source in A (of the source itself).
        /// </summary>
        [XmlIgnore]
        public double AdditionalCurrent { get; set; }

        /// <summary>
        /// Current of the additional power sources below the channel in A.
        /// </summary>
        [XmlIgnore]
        public double AdditionalCurrentOfAllChilds { get; set; }

        #endregion Run time state

        #region Currents

        private PhaseValues GetValues(CurrentValues kind)
        {
            if (_Currents == null)
            {
                _Currents = new Dictionary<CurrentValues, PhaseValues>();
            }
            PhaseValues values;
            if (!_Currents.TryGetValue(kind, out values))
            {
                values = new PhaseValues();
                _Currents[kind] = values;
            }
            return values;
        }

        /// <summary>
        /// The currents of one kind on the three phases. Assigned is the assigned current on each
        /// phase.
        /// </summary>
        public PhaseValues GetCurrent(CurrentValues kind)
        {
            if (kind == CurrentValues.Assigned)
            {
                PhaseValues assigned = new PhaseValues();
                assigned.Set(Phases.All, CurrentAssigned);
                return assigned;
            }
            lock (this)
            {
                return GetValues(kind).Clone();
            }
        }

        public double GetCurrent(CurrentValues kind, Phases phase)
        {
            return GetCurrent(kind).Get(phase);
        }

        public double GetMaxPhaseCurrent(CurrentValues kind)
        {
            return GetCurrent(kind).GetMax();
        }

        /// <summary>
        /// Sets a current of one phase (All: of the three). Measured values also raise the
        /// interval's maximum of the measured values.
        /// </summary>
        public void SetCurrent(CurrentValues kind, Phases phase, double value)
        {
            lock (this)
            {
                GetValues(kind).Set(phase, value);
                if (kind == CurrentValues.Measured && GetValues(CurrentValues.MaximumActualValue).Get(phase) < value)
                {
                    GetValues(CurrentValues.MaximumActualValue).Set(phase, value);
                }
            }
        }

        /// <summary>
        /// Takes a new value when it differs from the kept one by at least minChange; true then.
        /// </summary>
        public bool CurrentChanged(CurrentValues kind, Phases phase, double value, double minChange)
        {
            if (Math.Abs(GetCurrent(kind, phase) - value) < minChange)
            {
                return false;
            }
            SetCurrent(kind, phase, value);
            return true;
        }

        /// <summary>
        /// The charge current measured on a phase (MESSURED_CHARGE).
        /// </summary>
        public void SetMeassuredChargeCurrent(Phases phase, double current)
        {
            SetCurrent(CurrentValues.MESSURED_CHARGE, phase, current);
        }

        #endregion Currents

        #region Changed values

        /// <summary>
        /// True when the value differs from the one last kept under the key (or none was kept).
        /// With update the value is kept then, and a change is told to OnValueChanged.
        /// </summary>
        public bool ValueChanged(object key, object value, bool update = true)
        {
            string name = Convert.ToString(key);
            bool changed;
            lock (this)
            {
                if (_LastValues == null)
                {
                    _LastValues = new Dictionary<string, object>();
                }
                object last;
                changed = !_LastValues.TryGetValue(name, out last) || !Equals(last, value);
                if (changed && update)
                {
                    _LastValues[name] = value;
                }
            }
            if (changed && update)
            {
                OnValueChanged?.Invoke(new ValueChangedEventArgs() { channel = this, key = name, value = value });
            }
            return changed;
        }

        /// <summary>
        /// Tells every value kept (see ValueChanged) to OnValueChanged again, e.g. after the
        /// receiver (re)connected.
        /// </summary>
        public void SendAllEvents()
        {
            List<KeyValuePair<string, object>> values;
            lock (this)
            {
                values = _LastValues == null ? new List<KeyValuePair<string, object>>() : new List<KeyValuePair<string, object>>(_LastValues);
            }
            foreach (KeyValuePair<string, object> kv in values)
            {
                OnValueChanged?.Invoke(new ValueChangedEventArgs() { channel = this, key = kv.Key, value = kv.Value });
            }
        }

        #endregion Changed values

        #region Charge reduction

        /// <summary>
        /// True when more than the given seconds have passed since the time stamp.
        /// </summary>
        public bool TimeoutExpired(DateTime timestamp, int seconds = 60)
        {
            return (DateTime.Now - timestamp).TotalSeconds > seconds;
        }

        public void SetChargeReduction(bool reduced)
        {
            ChargeReductionDetected = reduced;
        }

        /// <summary>
        /// A charging station whose assigned current was not changed and which charged for a
        /// minute draws less than assigned by more than its reduction threshold: it is charge
        /// reduced (its vehicle takes less). unusedCurrent is assigned less drawn current.
        /// </summary>
        public void ChargeReductionCheck(double unusedCurrent)
        {
            if (!IsCharging)
            {
                ChargeReductionDetected = false;
                return;
            }
            if (TimeoutExpired(IsChargingTimestamp) && TimeoutExpired(CurrentAssignmentTimestamp))
            {
                ChargeReductionDetected = unusedCurrent > ReductionThreshold;
            }
        }

        /// <summary>
        /// The current a charge reduced station is limited to: what it draws (its highest phase)
        /// and its reduction threshold on top.
        /// </summary>
        public double CurrentUsedWithOfset()
        {
            return Math.Max(0, GetMaxPhaseCurrent(CurrentValues.Used)) + ReductionThreshold;
        }

        #endregion Charge reduction

        #region ISharedPropertyCandidate

        /// <summary>
        /// The channel's key in its list: its ID.
        /// </summary>
        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            Channel other = (Channel)isc;
            Name = other.Name;
            SPID = other.SPID;
            ID = other.ID;
            ParentId = other.ParentId;
            Type = other.Type;
            UseInProject = other.UseInProject;
            MeassurementType = other.MeassurementType;
            MaxCurrent = other.MaxCurrent;
            MinCurrent = other.MinCurrent;
            ReductionThreshold = other.ReductionThreshold;
            MinimumDifference = other.MinimumDifference;
            BackupCurrent = other.BackupCurrent;
            ShareUnusedCurrent = other.ShareUnusedCurrent;
            PreserveMinimumCurrent = other.PreserveMinimumCurrent;
            OnlySelfProducedCurrent = other.OnlySelfProducedCurrent;
            Priority = other.Priority;
            StationId = other.StationId;
            PseudoStationId = other.PseudoStationId;
            PhaseRotation = other.PhaseRotation;
            IgnoreDlmPacketMeassurements = other.IgnoreDlmPacketMeassurements;
        }

        /// <summary>
        /// The name, with withStationId the station's ID after it (when it has one).
        /// </summary>
        public string GetName(bool withStationId)
        {
            string id = string.IsNullOrEmpty(StationId) ? PseudoStationId : StationId;
            return withStationId && !string.IsNullOrEmpty(id) ? Name + " (" + id + ")" : Name;
        }

        /// <summary>
        /// A new channel with the same settings (no run time state).
        /// </summary>
        public Channel Clone()
        {
            Channel copy = new Channel();
            copy.CopyFrom(this);
            return copy;
        }

        public override Type GetTypeSending()
        {
            return null;
        }

        public override Type[] GetTypeReceiving()
        {
            return null;
        }

        #endregion ISharedPropertyCandidate
    }
}
