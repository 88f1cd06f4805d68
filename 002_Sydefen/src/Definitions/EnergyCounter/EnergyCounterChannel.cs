using System;
using System.Linq;
using System.Xml.Serialization;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.EnergyCounter
{
    /// <summary>
    /// A measured load of the energy counter: its settings (group, line type, the main power line
    /// it hangs on, cos phi, limits) and, at run time, the measured current per phase with its
    /// average and maximum, the power computed from it with the main power line's voltages, the
    /// energy counted (kWh, in total and since the partial reset) and the time it was on.
    /// The phase values are kept by phase (0 = L1, 1 = L2, 2 = L3); a phase left out (-1) is
    /// the channel's own phase (L1 for a three-phase channel).
    /// </summary>
    [Serializable]
    public class EnergyCounterChannel : SharedPropertyCandidateEntry
    {
        #region Attributes

        [NonSerialized]
        private double?[] _Current = new double?[3];
        [NonSerialized]
        private double?[] _AvgCurrent = new double?[3];
        [NonSerialized]
        private int?[] _AvgCurrentCount = new int?[3];
        [NonSerialized]
        private double?[] _MaxCurrent = new double?[3];
        [NonSerialized]
        private double?[] _AvgPower = new double?[3];
        [NonSerialized]
        private int?[] _AvgPowerCount = new int?[3];
        [NonSerialized]
        private double?[] _MaxPower = new double?[3];
        [NonSerialized]
        private DateTime _LastEnergyUpdate = DateTime.MinValue;
        [NonSerialized]
        private DateTime _LastOnTimeUpdate = DateTime.MinValue;

        #endregion Attributes

        #region Settings

        public int ID { get; set; }

        public string Group { get; set; } = "";

        public PowerLineType PowerLineType { get; set; } = PowerLineType.PowerLineL1_230V;

        /// <summary>
        /// ID of the main power line whose voltages are used; -1: none (230 V / 400 V).
        /// </summary>
        public int MainPowerLineId { get; set; } = -1;

        public double CosPhi { get; set; } = 1.0;

        /// <summary>
        /// Current limits in A (0: not checked).
        /// </summary>
        public double LowerLimitCurrent { get; set; }

        public double UpperLimitCurrent { get; set; }

        public double LineWarningOverCurrent { get; set; }

        /// <summary>
        /// Power limits in W (0: not checked).
        /// </summary>
        public double LowerLimitPower { get; set; }

        public double UpperLimitPower { get; set; }

        public double LineWarningOverPower { get; set; }

        /// <summary>
        /// Hours on after which the on time threshold is reached (0: never).
        /// </summary>
        public int OnTimeThreshold { get; set; }

        #endregion Settings

        #region Run time

        [XmlIgnore]
        public double EnergyConsumption { get; set; }

        [XmlIgnore]
        public double EnergyConsumptionPartial { get; set; }

        [XmlIgnore]
        public TimeSpan OnTime { get; set; }

        [XmlIgnore]
        public TimeSpan OnTimePartial { get; set; }

        [XmlIgnore]
        public bool? LastLowerCurrentLimitExceededSignal { get; set; }

        [XmlIgnore]
        public bool? LastUpperCurrentLimitExceededSignal { get; set; }

        [XmlIgnore]
        public bool? LastLineOverCurrentSignal { get; set; }

        [XmlIgnore]
        public bool? LastLowerPowerLimitExceededSignal { get; set; }

        [XmlIgnore]
        public bool? LastUpperPowerLimitExceededSignal { get; set; }

        [XmlIgnore]
        public bool? LastLineOverPowerSignal { get; set; }

        [XmlIgnore]
        public bool IsThreePhase
        {
            get { return PowerLineType == PowerLineType.PowerLineL1_L2_L3_400V_STAR || PowerLineType == PowerLineType.PowerLineL1_L2_L3_400V_DELTA; }
        }

        #endregion Run time

        #region Phase values

        private int Line(int line)
        {
            if (line >= 0 && line <= 2)
            {
                return line;
            }
            switch (PowerLineType)
            {
                case PowerLineType.PowerLineL2_230V:
                    return 1;
                case PowerLineType.PowerLineL3_230V:
                    return 2;
                default:
                    return 0;
            }
        }

        private static T[] Array<T>(ref T[] values)
        {
            return values ?? (values = new T[3]);
        }

        public double? GetCurrent(int line = -1)
        {
            return Array(ref _Current)[Line(line)];
        }

        public void SetCurrent(double value, int line = -1)
        {
            Array(ref _Current)[Line(line)] = value;
        }

        public double? GetMaxCurrent(int line = -1)
        {
            return Array(ref _MaxCurrent)[Line(line)];
        }

        public void SetMaxCurrent(double value, int line = -1)
        {
            Array(ref _MaxCurrent)[Line(line)] = value;
        }

        public double? GetAvgCurrent(int line = -1)
        {
            return Array(ref _AvgCurrent)[Line(line)];
        }

        public void SetAvgCurrent(double value, int line = -1)
        {
            Array(ref _AvgCurrent)[Line(line)] = value;
        }

        /// <summary>
        /// Number of values the average current is made of (0 when none).
        /// </summary>
        public int? GetAvgCurrentCount(int line = -1)
        {
            return Array(ref _AvgCurrentCount)[Line(line)] ?? 0;
        }

        public void SetAvgCurrentCount(int count, int line = -1)
        {
            Array(ref _AvgCurrentCount)[Line(line)] = count;
        }

        public void AddValueToAvgCurrent(double value, int line = -1)
        {
            AddToAverage(Array(ref _AvgCurrent), Array(ref _AvgCurrentCount), Line(line), value);
        }

        public double? GetMaxPower(int line = -1)
        {
            return Array(ref _MaxPower)[Line(line)];
        }

        public void SetMaxPower(double value, int line = -1)
        {
            Array(ref _MaxPower)[Line(line)] = value;
        }

        public double? GetAvgPower(int line = -1)
        {
            return Array(ref _AvgPower)[Line(line)];
        }

        public void SetAvgPower(double value, int line = -1)
        {
            Array(ref _AvgPower)[Line(line)] = value;
        }

        public int? GetAvgPowerCount(int line = -1)
        {
            return Array(ref _AvgPowerCount)[Line(line)] ?? 0;
        }

        public void SetAvgPowerCount(int count, int line = -1)
        {
            Array(ref _AvgPowerCount)[Line(line)] = count;
        }

        public void AddValueToAvgPower(double value, int line = -1)
        {
            AddToAverage(Array(ref _AvgPower), Array(ref _AvgPowerCount), Line(line), value);
        }

        /// <summary>
        /// Running mean: the new value weighs as one more value.
        /// </summary>
        private static void AddToAverage(double?[] averages, int?[] counts, int line, double value)
        {
            int count = (counts[line] ?? 0) + 1;
            double average = averages[line] ?? 0;
            averages[line] = average + (value - average) / count;
            counts[line] = count;
        }

        public double GetDoubleValue(double? value)
        {
            return value ?? 0;
        }

        #endregion Phase values

        #region Power

        /// <summary>
        /// The voltage a phase's current is taken with: to neutral (star, one phase) or the line
        /// voltage over the root of 3 (delta).
        /// </summary>
        private double GetPhaseVoltage(int line, MainPowerChannelList mainPowers)
        {
            MainPowerChannel mainPower = null;
            if (mainPowers != null)
            {
                mainPower = mainPowers.Values.FirstOrDefault(m => m.ID == MainPowerLineId);
            }
            if (PowerLineType == PowerLineType.PowerLineL1_L2_L3_400V_DELTA)
            {
                return (mainPower != null ? mainPower.GetLineVoltage(line) : 400) / Math.Sqrt(3);
            }
            return mainPower != null ? mainPower.GetVoltageToNeutral(line) : 230;
        }

        /// <summary>
        /// The power of each phase in W (a one-phase channel's at its own phase, the others 0).
        /// </summary>
        public double[] GetPower3Phase(MainPowerChannelList mainPowers)
        {
            double[] power = new double[3];
            for (int line = 0; line < 3; line++)
            {
                if (IsThreePhase || line == Line(-1))
                {
                    power[line] = GetDoubleValue(GetCurrent(line)) * GetPhaseVoltage(line, mainPowers) * CosPhi;
                }
            }
            return power;
        }

        /// <summary>
        /// The active power in W: the sum of the phases.
        /// </summary>
        public double GetPowerAC(MainPowerChannelList mainPowers)
        {
            return GetPower3Phase(mainPowers).Sum();
        }

        /// <summary>
        /// The current of a phase that draws the given power (the channel's own phase voltage).
        /// </summary>
        public double GetCurrentFromPowerAC(double power, MainPowerChannelList mainPowers)
        {
            double voltage = GetPhaseVoltage(Line(-1), mainPowers) * CosPhi;
            return voltage == 0 ? 0 : power / voltage;
        }

        /// <summary>
        /// Counts the energy drawn since the last call with the power of now (kWh).
        /// </summary>
        public void UpdateEnergyConsumption(MainPowerChannelList mainPowers)
        {
            DateTime now = DateTime.UtcNow;
            if (_LastEnergyUpdate != DateTime.MinValue && now > _LastEnergyUpdate)
            {
                double energy = GetPowerAC(mainPowers) / 1000.0 * (now - _LastEnergyUpdate).TotalHours;
                if (energy > 0)
                {
                    EnergyConsumption += energy;
                    EnergyConsumptionPartial += energy;
                }
            }
            _LastEnergyUpdate = now;
        }

        /// <summary>
        /// Adds the time since the last call to the on times while a current flows.
        /// </summary>
        public void UpdateOnTime()
        {
            DateTime now = DateTime.UtcNow;
            if (_LastOnTimeUpdate != DateTime.MinValue && now > _LastOnTimeUpdate && IsOn())
            {
                TimeSpan elapsed = now - _LastOnTimeUpdate;
                OnTime += elapsed;
                OnTimePartial += elapsed;
            }
            _LastOnTimeUpdate = now;
        }

        private bool IsOn()
        {
            return Array(ref _Current).Any(c => c.HasValue && c.Value > 0);
        }

        public bool OnTimeThresholdReached()
        {
            return OnTimeThreshold > 0 && OnTime.TotalHours >= OnTimeThreshold;
        }

        public bool OnTimePartialThresholdReached()
        {
            return OnTimeThreshold > 0 && OnTimePartial.TotalHours >= OnTimeThreshold;
        }

        /// <summary>
        /// Clears average and maximum power; with a known power they start again from it.
        /// </summary>
        public void ResetMaxAvgPower(MainPowerChannelList mainPowers)
        {
            _AvgPower = new double?[3];
            _AvgPowerCount = new int?[3];
            _MaxPower = new double?[3];
            double[] power = GetPower3Phase(mainPowers);
            for (int line = 0; line < 3; line++)
            {
                if (GetCurrent(line).HasValue)
                {
                    SetMaxPower(power[line], line);
                    AddValueToAvgPower(power[line], line);
                }
            }
        }

        public void ResetMaxAvgCurrent()
        {
            _AvgCurrent = new double?[3];
            _AvgCurrentCount = new int?[3];
            _MaxCurrent = new double?[3];
        }

        #endregion Power

        #region Limits

        /// <summary>
        /// The highest phase current, null before the first value.
        /// </summary>
        private double? HighestCurrent()
        {
            double?[] currents = Array(ref _Current).Where(c => c.HasValue).ToArray();
            return currents.Length == 0 ? (double?)null : currents.Max();
        }

        private static bool? Below(double? value, double limit)
        {
            return (value == null || limit <= 0) ? (bool?)null : value.Value < limit;
        }

        private static bool? Above(double? value, double limit)
        {
            return (value == null || limit <= 0) ? (bool?)null : value.Value > limit;
        }

        public bool? LowerCurrentLimitReached()
        {
            return Below(HighestCurrent(), LowerLimitCurrent);
        }

        public bool? UpperCurrentLimitReached()
        {
            return Above(HighestCurrent(), UpperLimitCurrent);
        }

        public bool? LineOverCurrent()
        {
            return Above(HighestCurrent(), LineWarningOverCurrent);
        }

        private double? Power(MainPowerChannelList mainPowers)
        {
            return HighestCurrent() == null ? (double?)null : GetPowerAC(mainPowers);
        }

        public bool? LowerPowerLimitReached(MainPowerChannelList mainPowers)
        {
            return Below(Power(mainPowers), LowerLimitPower);
        }

        public bool? UpperPowerLimitReached(MainPowerChannelList mainPowers)
        {
            return Above(Power(mainPowers), UpperLimitPower);
        }

        public bool? LineOverPower(MainPowerChannelList mainPowers)
        {
            return Above(Power(mainPowers), LineWarningOverPower);
        }

        #endregion Limits

        #region ISharedPropertyCandidate

        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            EnergyCounterChannel other = (EnergyCounterChannel)isc;
            Name = other.Name;
            ID = other.ID;
            Group = other.Group;
            PowerLineType = other.PowerLineType;
            MainPowerLineId = other.MainPowerLineId;
            CosPhi = other.CosPhi;
            LowerLimitCurrent = other.LowerLimitCurrent;
            UpperLimitCurrent = other.UpperLimitCurrent;
            LineWarningOverCurrent = other.LineWarningOverCurrent;
            LowerLimitPower = other.LowerLimitPower;
            UpperLimitPower = other.UpperLimitPower;
            LineWarningOverPower = other.LineWarningOverPower;
            OnTimeThreshold = other.OnTimeThreshold;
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
