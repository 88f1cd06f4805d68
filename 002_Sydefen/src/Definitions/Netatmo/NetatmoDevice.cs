using System;
using System.Collections.Generic;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Netatmo
{
    /// <summary>
    /// One device of a Netatmo weather station: the main station or one of its modules, with its
    /// id at Netatmo, the station it belongs to and the measurements it gives ("Temperature",
    /// "Humidity", "CO2", "Noise", "Pressure", "Wind", "Rain").
    /// </summary>
    [Serializable]
    public class NetatmoDevice : SharedPropertyCandidateEntry, ICloneable
    {
        /// <summary>
        /// The entry's key in the device list.
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// The device's id at Netatmo (its MAC address).
        /// </summary>
        public string DeviceId { get; set; } = "";

        /// <summary>
        /// The id of the main station a module belongs to; empty for a main station.
        /// </summary>
        public string BaseStationId { get; set; } = "";

        public NetatmoDeviceTypes DeviceType { get; set; } = NetatmoDeviceTypes.ModuleOther;

        /// <summary>
        /// The type as Netatmo names it ("NAMain", "NAModule1", ...).
        /// </summary>
        public string DeviceTypeString { get; set; } = "";

        public List<string> DataTypes { get; set; } = new List<string>();

        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            NetatmoDevice other = (NetatmoDevice)isc;
            Name = other.Name;
            ID = other.ID;
            DeviceId = other.DeviceId;
            BaseStationId = other.BaseStationId;
            DeviceType = other.DeviceType;
            DeviceTypeString = other.DeviceTypeString;
            DataTypes = new List<string>(other.DataTypes);
        }

        public object Clone()
        {
            NetatmoDevice copy = new NetatmoDevice();
            copy.CopyFrom(this);
            copy.SPID = SPID;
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
