using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Tesla
{
    /// <summary>
    /// One car of the Tesla component: its name (the first part of its data points' names), the
    /// id the cloud service gives it, and the last value sent of each of its data points, so that
    /// only changes are sent.
    /// </summary>
    [Serializable]
    public class TeslaVehicle : SharedPropertyCandidateEntry, ICloneable
    {
        [NonSerialized]
        private Dictionary<string, object> _LastValues = new Dictionary<string, object>();

        /// <summary>
        /// The entry's key in the vehicle list.
        /// </summary>
        public Guid ID { get; set; } = Guid.NewGuid();

        /// <summary>
        /// The vehicle's id at the cloud service.
        /// </summary>
        public long VehicleId { get; set; }

        public string Vin { get; set; } = "";

        [XmlIgnore]
        public Dictionary<string, object> LastValues
        {
            get { return _LastValues ?? (_LastValues = new Dictionary<string, object>()); }
        }

        /// <summary>
        /// The last latitude the vehicle data gave (the position the location commands send).
        /// </summary>
        [XmlIgnore]
        public double LastLatitude
        {
            get { return GetLastDouble("SpNameSuffixLatitude"); }
        }

        [XmlIgnore]
        public double LastLongitude
        {
            get { return GetLastDouble("SpNameSuffixLongitude"); }
        }

        private double GetLastDouble(string spNameSuffix)
        {
            object value;
            lock (LastValues)
            {
                LastValues.TryGetValue(spNameSuffix, out value);
            }
            return value == null ? 0.0 : Convert.ToDouble(value);
        }

        /// <summary>
        /// True when the data point had no value yet or another one; the value is kept as the
        /// data point's last value.
        /// </summary>
        public bool ValueChanged(string spNameSuffix, object value)
        {
            lock (LastValues)
            {
                object last;
                if (LastValues.TryGetValue(spNameSuffix, out last) && Equals(last, value))
                {
                    return false;
                }
                LastValues[spNameSuffix] = value;
                return true;
            }
        }

        public string GetTaskSpName(string spNameSuffix) { return HelperFunctions.GetTaskSpName(this, spNameSuffix); }

        public string GetVehicleStatusSpName(string spNameSuffix) { return HelperFunctions.GetVehicleStatusSpName(this, spNameSuffix); }

        public string GetDriverAndPositionSpName(string spNameSuffix) { return HelperFunctions.GetDriverAndPositionSpName(this, spNameSuffix); }

        public string GetClimateStateSpName(string spNameSuffix) { return HelperFunctions.GetClimateStateSpName(this, spNameSuffix); }

        public string GetChargeStateSpName(string spNameSuffix) { return HelperFunctions.GetChargeStateSpName(this, spNameSuffix); }

        public string GetVehicleConfigSpName(string spNameSuffix) { return HelperFunctions.GetVehicleConfigSpName(this, spNameSuffix); }

        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            TeslaVehicle other = (TeslaVehicle)isc;
            ID = other.ID;
            Name = other.Name;
            VehicleId = other.VehicleId;
            Vin = other.Vin;
        }

        public object Clone()
        {
            TeslaVehicle copy = (TeslaVehicle)MemberwiseClone();
            copy._LastValues = null;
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

        public override string ToString()
        {
            return Name;
        }
    }
}
