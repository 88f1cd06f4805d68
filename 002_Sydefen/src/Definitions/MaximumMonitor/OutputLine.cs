using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.MaximumMonitor
{
    /// <summary>
    /// An output (a load) of the maximum monitor: its shared property switches the load, which is
    /// shed and switched in again by priority when the power of the measuring period runs over the
    /// setpoint. Times are minutes; the *Start values are the seconds of the output controller's
    /// clock at which a time began, the *_ready flags tell that it has run out.
    /// </summary>
    [Serializable]
    public class OutputLine : SharedPropertyCandidateEntry, ICloneable
    {
        #region Settings
        /// <summary>
        /// Number of the entry in its list (the list's key, as text).
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// "True": the load is shed by sending true (the output's value is inverted).
        /// </summary>
        public string SwitchOffImpulsIs { get; set; } = "False";

        /// <summary>
        /// Power of the load in kW and the part of it in use (percent).
        /// </summary>
        public double SwitchedPower { get; set; }

        public double Usage { get; set; } = 100;

        /// <summary>
        /// Outputs of the same priority are shed and switched in in turn; the higher goes first.
        /// </summary>
        public double Priority { get; set; }

        /// <summary>
        /// Minutes a shed load stays off at least (period lock: until the next measuring period).
        /// </summary>
        public double PeriodsTimeout { get; set; }

        public double MinimumOffTime { get; set; }

        /// <summary>
        /// Minutes after which a shed load is switched in whatever the power.
        /// </summary>
        public double MaximumOffTime { get; set; }

        /// <summary>
        /// Minutes a load stays switched in at least.
        /// </summary>
        public double MinimumCycleDuration { get; set; }

        /// <summary>
        /// Taken out of the automatic (set by hand).
        /// </summary>
        public bool BlockOutput { get; set; }

        /// <summary>
        /// Has a shared property that switches it in emergency mode.
        /// </summary>
        public bool EmergencyMode { get; set; }
        #endregion Settings

        #region State
        public bool CutIn { get; set; }

        public bool SwitchedOff { get; set; }

        public uint MaximumOffTimeStart { get; set; } = MaximumWaechterDataCheck.CALCULATION_START_MAXIMALE_AUSSCHALTZEIT_DEFAULT_VALUE;

        public uint MinimumOffTimeStart { get; set; } = MaximumWaechterDataCheck.CALCULATION_START_MINDEST_AUSSCHALTZEIT_DEFAULT_VALUE;

        public uint MinimumCycleDurationStart { get; set; } = MaximumWaechterDataCheck.CALCULATION_START_MINDEST_EINSCHALTDAUER_DEFAULT_VALUE;

        public uint PeriodsTimeoutStart { get; set; } = MaximumWaechterDataCheck.CALCULATION_START_PERIODEN_SPERRZEIT_DEFAULT_VALUE;

        public bool max_A_ready { get; set; } = MaximumWaechterDataCheck.CALCULATION_STATUS_MAXIMALE_AUSSCHALTZEIT_DEFAULT_VALUE;

        public bool min_A_ready { get; set; } = MaximumWaechterDataCheck.CALCULATION_STATUS_MINDEST_AUSSCHALTZEIT_DEFAULT_VALUE;

        public bool min_E_ready { get; set; } = MaximumWaechterDataCheck.CALCULATION_STATUS_MINDEST_EINSCHALTDAUER_DEFAULT_VALUE;

        public bool messp_Sp_ready { get; set; } = MaximumWaechterDataCheck.CALCULATION_STATUS_PERIODEN_SPERRZEIT_DEFAULT_VALUE;
        #endregion State

        #region ISharedPropertyCandidate
        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            OutputLine other = (OutputLine)isc;
            ID = other.ID;
            Name = other.Name;
            SwitchOffImpulsIs = other.SwitchOffImpulsIs;
            SwitchedPower = other.SwitchedPower;
            Usage = other.Usage;
            Priority = other.Priority;
            PeriodsTimeout = other.PeriodsTimeout;
            MinimumOffTime = other.MinimumOffTime;
            MaximumOffTime = other.MaximumOffTime;
            MinimumCycleDuration = other.MinimumCycleDuration;
            BlockOutput = other.BlockOutput;
            EmergencyMode = other.EmergencyMode;
        }

        /// <summary>
        /// The output switches its load.
        /// </summary>
        public override Type GetTypeSending()
        {
            return typeof(bool);
        }

        public override Type[] GetTypeReceiving()
        {
            return null;
        }
        #endregion ISharedPropertyCandidate

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
