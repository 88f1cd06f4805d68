using System;
using System.Collections.Generic;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.ZigbeeLightLink
{
    /// <summary>
    /// A lamp of the gateway that the component controls: its number at the gateway, its name
    /// and kind there; the entry's Name names its shared properties (Name#Suffix).
    /// </summary>
    [Serializable]
    public class ZigbeeLightLinkChannel : SharedPropertyCandidateEntry, ICloneable
    {
        /// <summary>
        /// Key of the entry in its list.
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// The lamp's number at the gateway.
        /// </summary>
        public int Number { get; set; }

        public string LampName { get; set; } = "";

        public string LampType { get; set; } = "";

        /// <summary>
        /// The bridge's type of the lamp ("Extended color light", "On/Off plug-in unit", ...).
        /// </summary>
        public string Type { get; set; } = "";

        public bool SupportColor { get; set; }

        public int ColorTemperature { get; set; }

        public string ModelId { get; set; } = "";

        public string Manufacturer { get; set; } = "";

        public string UniqueId { get; set; } = "";

        public string SwVersion { get; set; } = "";

        #region Last state reported by the gateway (not stored)

        [System.Xml.Serialization.XmlIgnore]
        public bool Reachable { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public string ColorMode { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public string Alert { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public string Effect { get; set; }

        #endregion

        /// <summary>
        /// The last value each data point of the entry was sent (not stored): true when the value
        /// differs from the last one of that key, or is the first; the value is kept then.
        /// </summary>
        public bool ValueChanged(string key, object value)
        {
            object last;
            if (_LastValues.TryGetValue(key, out last) && Equals(last, value))
            {
                return false;
            }
            _LastValues[key] = value;
            return true;
        }

        [NonSerialized]
        private Dictionary<string, object> _LastValues = new Dictionary<string, object>();

        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            ZigbeeLightLinkChannel other = isc as ZigbeeLightLinkChannel;
            if (other == null)
            {
                return;
            }
            Name = other.Name;
            SPID = other.SPID;
            ID = other.ID;
            Number = other.Number;
            LampName = other.LampName;
            LampType = other.LampType;
            Type = other.Type;
            SupportColor = other.SupportColor;
            ColorTemperature = other.ColorTemperature;
            ModelId = other.ModelId;
            Manufacturer = other.Manufacturer;
            UniqueId = other.UniqueId;
            SwVersion = other.SwVersion;
        }

        public override Type GetTypeSending()
        {
            return typeof(object);
        }

        public override Type[] GetTypeReceiving()
        {
            return new Type[] { typeof(object) };
        }

        public object Clone()
        {
            object clone = MemberwiseClone();
            ((ZigbeeLightLinkChannel)clone)._LastValues = new Dictionary<string, object>(_LastValues);
            return clone;
        }
    }
}
