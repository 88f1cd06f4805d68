using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.TeslaEnergy
{
    /// <summary>
    /// One Tesla energy device (gateway) read over Modbus: its unit ID and the last value sent of
    /// each of its data points, so that only changes are sent.
    /// </summary>
    [Serializable]
    public class TeslaEnergyChannel : SharedPropertyCandidateEntry
    {
        [NonSerialized]
        private Dictionary<string, object> _LastValues = new Dictionary<string, object>();

        /// <summary>
        /// Modbus unit ID of the device.
        /// </summary>
        public byte DeviceID { get; set; } = 1;

        /// <summary>
        /// The last value of each data point (by the data point's name suffix), run time only.
        /// </summary>
        [XmlIgnore]
        public Dictionary<string, object> LastValues
        {
            get { return _LastValues ?? (_LastValues = new Dictionary<string, object>()); }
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

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            TeslaEnergyChannel other = (TeslaEnergyChannel)isc;
            Name = other.Name;
            DeviceID = other.DeviceID;
        }

        public override Type GetTypeSending()
        {
            return null;
        }

        public override Type[] GetTypeReceiving()
        {
            return null;
        }
    }
}
