using System;
using System.Xml.Serialization;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.DLM
{
    /// <summary>
    /// A charging station of the load management (DLM): its settings (ID, limits, priority) and,
    /// at run time, its measured currents and the charge current the load management assigned
    /// to it. The list finds a station by its ID.
    /// </summary>
    [Serializable]
    public class DLMStation : SharedPropertyCandidateEntry
    {
        #region Attributes

        [NonSerialized]
        private int _LastCurrentChangeTimestamp = Environment.TickCount;

        /// <summary>
        /// Set by the load management when the station starts charging: the settle time of the
        /// charge reduction detection starts again then.
        /// </summary>
        [NonSerialized]
        [XmlIgnore]
        public bool _ChargingJustStarted;

        #endregion Attributes

        #region Settings

        public int ID { get; set; }

        public bool UseInProject { get; set; } = true;

        /// <summary>
        /// Highest charge current of the station in A.
        /// </summary>
        public double MaxCurrent { get; set; } = 32.0;

        /// <summary>
        /// Lowest charge current of the station in A.
        /// </summary>
        public double MinCurrent { get; set; } = 6.0;

        /// <summary>
        /// Configured priority 0 (lowest) to 3.
        /// </summary>
        public byte Priority { get; set; } = 1;

        /// <summary>
        /// The station is served first (valet parking): it gets its maximum current before the
        /// others share the rest.
        /// </summary>
        public bool CurrentPriority { get; set; } = false;

        /// <summary>
        /// Phase currents are taken only from the per-phase data points, not from the station's
        /// data packets.
        /// </summary>
        public bool IgnoreDlmPacketMeassurements { get; set; } = false;

        #endregion Settings

        #region Run time

        [NonSerialized]
        private byte? _PriorityToUse;

        /// <summary>
        /// The priority in effect: the configured one until a data point sets another.
        /// </summary>
        [XmlIgnore]
        public byte PriorityToUse
        {
            get { return _PriorityToUse ?? Priority; }
            set { _PriorityToUse = value; }
        }

        [NonSerialized]
        private bool _IsCharging;

        /// <summary>
        /// The vehicle charges, as the station reports it; a disabled station does not charge.
        /// </summary>
        [XmlIgnore]
        public bool IsCharging
        {
            get { return _IsCharging && IsEnabled; }
            set { _IsCharging = value; }
        }

        [XmlIgnore]
        public bool IsEnabled { get; set; } = true;

        [XmlIgnore]
        public bool IsLocked { get; set; }

        [XmlIgnore]
        public bool TemporarryDisabled { get; set; }

        /// <summary>
        /// Seconds the station charged in its session; the station with the least is switched on
        /// first, the one with the most off first.
        /// </summary>
        [XmlIgnore]
        public int ChargeTime { get; set; }

        /// <summary>
        /// Energy of the session as the station reports it.
        /// </summary>
        [XmlIgnore]
        public double TransferedEnergy { get; set; }

        /// <summary>
        /// The charge current the station reports as set.
        /// </summary>
        [XmlIgnore]
        public double ChargeCurrentSet { get; set; }

        /// <summary>
        /// The charge current the load management assigned (without additional current).
        /// </summary>
        [XmlIgnore]
        public double ChargeCurrentAssigned { get; private set; }

        /// <summary>
        /// Unused current of other stations given to this one on top.
        /// </summary>
        [XmlIgnore]
        public double AdditionalChargeCurrent { get; private set; }

        [XmlIgnore]
        public double ChargeCurrentTotal
        {
            get { return ChargeCurrentAssigned + AdditionalChargeCurrent; }
        }

        [XmlIgnore]
        public double ChargeCurrentMeassuredPhase1 { get; set; }

        [XmlIgnore]
        public double ChargeCurrentMeassuredPhase2 { get; set; }

        [XmlIgnore]
        public double ChargeCurrentMeassuredPhase3 { get; set; }

        /// <summary>
        /// The charge current the station draws: its highest phase.
        /// </summary>
        [XmlIgnore]
        public double ChargeCurrentMeassured
        {
            get { return Math.Max(ChargeCurrentMeassuredPhase1, Math.Max(ChargeCurrentMeassuredPhase2, ChargeCurrentMeassuredPhase3)); }
        }

        [XmlIgnore]
        public double LastChargeCurrentMeassured { get; set; }

        /// <summary>
        /// Charge and other currents measured together on the station's line, per phase.
        /// </summary>
        [XmlIgnore]
        public double CombinedMeassuredCurrentMeassuredPhase1 { get; set; }

        [XmlIgnore]
        public double CombinedMeassuredCurrentMeassuredPhase2 { get; set; }

        [XmlIgnore]
        public double CombinedMeassuredCurrentMeassuredPhase3 { get; set; }

        /// <summary>
        /// What the station's line leaves for charging: MaxCurrent less the other consumers on its
        /// line (from the combined measurement).
        /// </summary>
        [XmlIgnore]
        public double AvailableChargeCurrent { get; private set; } = double.NaN;

        #endregion Run time

        #region Methods

        /// <summary>
        /// Takes a new assigned current, at most MaxCurrent and what the line leaves. True when the
        /// station's total current changes by at least minDifference (or from or to 0); only then
        /// is the new value kept. Without keepAdditionalCurrent the additional current is dropped.
        /// </summary>
        public bool ChangeChargeCurrent(double newCurrent, double minDifference, out double limitedCurrent, out string debugMessage, bool keepAdditionalCurrent = false)
        {
            debugMessage = "";
            limitedCurrent = newCurrent;
            if (limitedCurrent > MaxCurrent)
            {
                limitedCurrent = MaxCurrent;
                debugMessage = "Limited to the maximum current of the station (" + MaxCurrent + "A).";
            }
            if (!double.IsNaN(AvailableChargeCurrent) && limitedCurrent > AvailableChargeCurrent)
            {
                limitedCurrent = Math.Max(0, AvailableChargeCurrent);
                debugMessage = "Limited to the current available on the station's line (" + Math.Round(AvailableChargeCurrent, 3) + "A).";
            }
            if (limitedCurrent < 0)
            {
                limitedCurrent = 0;
            }

            double additional = keepAdditionalCurrent ? AdditionalChargeCurrent : 0;
            double oldTotal = ChargeCurrentTotal;
            double newTotal = limitedCurrent + additional;
            bool change = Math.Abs(newTotal - oldTotal) >= minDifference
                || (newTotal == 0) != (oldTotal == 0);
            if (change)
            {
                ChargeCurrentAssigned = limitedCurrent;
                AdditionalChargeCurrent = additional;
                _LastCurrentChangeTimestamp = Environment.TickCount;
            }
            return change;
        }

        /// <summary>
        /// Takes a new additional current when it differs by at least minDifference.
        /// </summary>
        public bool ChangeAdditionalChargeCurrent(double additionalCurrent, double minDifference)
        {
            if (Math.Abs(additionalCurrent - AdditionalChargeCurrent) < minDifference)
            {
                return false;
            }
            AdditionalChargeCurrent = additionalCurrent;
            _LastCurrentChangeTimestamp = Environment.TickCount;
            return true;
        }

        /// <summary>
        /// The vehicle draws less than assigned: more than thresholdOffset below the assigned
        /// current, once settleTime (ms) has passed since the current changed or charging started.
        /// </summary>
        public bool IsChargeReduced(double thresholdOffset, int settleTime)
        {
            if (_ChargingJustStarted)
            {
                _ChargingJustStarted = false;
                _LastCurrentChangeTimestamp = Environment.TickCount;
            }
            if (!IsCharging || unchecked(Environment.TickCount - _LastCurrentChangeTimestamp) < settleTime)
            {
                return false;
            }
            return ChargeCurrentMeassured < ChargeCurrentAssigned - thresholdOffset;
        }

        /// <summary>
        /// Called once a second: counts the seconds the station charges.
        /// </summary>
        public void IncrementChargeTime()
        {
            if (IsCharging)
            {
                ChargeTime++;
            }
        }

        /// <summary>
        /// A new charging session began (the station's energy counter went back).
        /// </summary>
        public void ResetSession()
        {
            ChargeTime = 0;
            TransferedEnergy = 0;
        }

        /// <summary>
        /// Recomputes AvailableChargeCurrent from the combined measurement: the other consumers of
        /// a phase are the combined current less the station's own current of that phase.
        /// </summary>
        public void UpdateCombinedCurrentMeassured()
        {
            double other1 = Math.Max(0, CombinedMeassuredCurrentMeassuredPhase1 - ChargeCurrentMeassuredPhase1);
            double other2 = Math.Max(0, CombinedMeassuredCurrentMeassuredPhase2 - ChargeCurrentMeassuredPhase2);
            double other3 = Math.Max(0, CombinedMeassuredCurrentMeassuredPhase3 - ChargeCurrentMeassuredPhase3);
            AvailableChargeCurrent = MaxCurrent - Math.Max(other1, Math.Max(other2, other3));
        }

        #endregion Methods

        #region ISharedPropertyCandidate

        /// <summary>
        /// The station's key in its list: its ID.
        /// </summary>
        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            DLMStation other = (DLMStation)isc;
            Name = other.Name;
            ID = other.ID;
            UseInProject = other.UseInProject;
            MaxCurrent = other.MaxCurrent;
            MinCurrent = other.MinCurrent;
            Priority = other.Priority;
            CurrentPriority = other.CurrentPriority;
            IgnoreDlmPacketMeassurements = other.IgnoreDlmPacketMeassurements;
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
