using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.CMS
{
    /// <summary>
    /// A current sensor of a CMS control unit (Modbus unit DeviceID, sensor SensorID from 1), the
    /// current it reports (Type), the line it measures (PowerLineType, which gives the voltage of its
    /// power), its consumption group, an offset in thousandths of an ampere and its limits in
    /// amperes (a limit of 0 is not watched). The fields below the settings are the last values
    /// the component sent, kept so only changes are sent, and the energy counted so far (kWh).
    /// </summary>
    [Serializable]
    public class CMSChannel : SharedPropertyCandidateEntry, ICloneable
    {
        /// <summary>Number of the channel; its key in the channel list is the number as text.</summary>
        public int ID { get; set; }
        public byte DeviceID { get; set; } = 1;
        public byte SensorID { get; set; } = 1;
        public CurrentTypes Type { get; set; } = CurrentTypes.Trms;
        public PowerLineType PowerLineType { get; set; } = PowerLineType.L1;
        public string Group { get; set; } = string.Empty;
        public int Offset { get; set; }
        public double LowerLimit { get; set; }
        public double UpperLimit { get; set; }
        /// <summary>The rated current of the line (its fuse): above it the channel reports an overload.</summary>
        public double MaxLineCurrent { get; set; }

        [XmlIgnore] public double EnergyConsumption;
        [XmlIgnore] public double? Current;
        [XmlIgnore] public bool? LastLowerLimitExceededSignal;
        [XmlIgnore] public bool? LastUpperLimitExceededSignal;
        [XmlIgnore] public bool? LastLineOvercurrent;
        [XmlIgnore] public double? _CurrentRms, _CurrentAc, _CurrentDc;
        [XmlIgnore] public double? _MinCurrentRms, _MinCurrentAc, _MinCurrentDc;
        [XmlIgnore] public double? _MaxCurrentRms, _MaxCurrentAc, _MaxCurrentDc;
        [XmlIgnore] public double? _HoldCurrentRms, _HoldCurrentAc, _HoldCurrentDc;

        [NonSerialized]
        private DateTime _LastEnergyUpdate = DateTime.MinValue;

        /// <summary>
        /// Whether the new value differs from the last one; the new value is kept.
        /// </summary>
        public bool ValueChanged<T>(T newValue, ref T lastValue)
        {
            bool changed = !EqualityComparer<T>.Default.Equals(newValue, lastValue);
            lastValue = newValue;
            return changed;
        }

        /// <summary>True below the lower limit; null without a current.</summary>
        public bool? LowerLimitReached()
        {
            if (!Current.HasValue) { return null; }
            return LowerLimit > 0 && Current.Value < LowerLimit;
        }

        /// <summary>True above the upper limit; null without a current.</summary>
        public bool? UpperLimitReached()
        {
            if (!Current.HasValue) { return null; }
            return UpperLimit > 0 && Current.Value > UpperLimit;
        }

        /// <summary>True above the line's rated current; null without a current.</summary>
        public bool? LineOverCurrent()
        {
            if (!Current.HasValue) { return null; }
            return MaxLineCurrent > 0 && Current.Value > MaxLineCurrent;
        }

        /// <summary>The power in watts at the voltage (the current times the voltage); null without a current.</summary>
        public double? GetPower(double voltage)
        {
            if (!Current.HasValue) { return null; }
            return Current.Value * voltage;
        }

        /// <summary>
        /// Adds the energy of the time since the last call at the present power (kWh). The first
        /// call only starts the count; a gap of more than an hour is counted too, and told.
        /// </summary>
        public void UpdateEnergyConsumption(double voltage, out string warning)
        {
            warning = null;
            DateTime now = DateTime.Now;
            if (_LastEnergyUpdate != DateTime.MinValue && now > _LastEnergyUpdate)
            {
                double hours = (now - _LastEnergyUpdate).TotalHours;
                if (hours > 1)
                {
                    warning = $"{Name}: {hours:0.##} h since the last reading";
                }
                double? power = GetPower(voltage);
                if (power.HasValue)
                {
                    EnergyConsumption += power.Value * hours / 1000.0;
                }
            }
            _LastEnergyUpdate = now;
        }

        public override object GetIdentifier()
        {
            return ID;
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            CMSChannel c = (CMSChannel)isc;
            Name = c.Name;
            ID = c.ID;
            DeviceID = c.DeviceID;
            SensorID = c.SensorID;
            Type = c.Type;
            PowerLineType = c.PowerLineType;
            Group = c.Group;
            Offset = c.Offset;
            LowerLimit = c.LowerLimit;
            UpperLimit = c.UpperLimit;
            MaxLineCurrent = c.MaxLineCurrent;
        }

        public override Type GetTypeSending()
        {
            return CMSSPTypes.CurrentTypeSending;
        }

        public override Type[] GetTypeReceiving()
        {
            return CMSSPTypes.CurrentTypeReceiving;
        }

        public object Clone()
        {
            CMSChannel c = new CMSChannel();
            c.CopyFrom(this);
            c.SPID = SPID;
            return c;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
