using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Rapix
{
    /// <summary>
    /// A zone or scene of the Rapix controller: its number and name there; the entry's Name names
    /// its shared properties (Zone#Name#Suffix, Scene#Name#Suffix). Last values the component
    /// keeps for a channel (e.g. the zone level) are held under their suffix and not stored.
    /// </summary>
    [Serializable]
    public class RapixChannel : SharedPropertyCandidateEntry, ICloneable
    {
        [NonSerialized]
        private Dictionary<string, object> _values = new Dictionary<string, object>();

        /// <summary>
        /// Key of the entry in its list.
        /// </summary>
        public int ID { get; set; }

        public int RapixNumber { get; set; }

        public string RapixName { get; set; } = "";

        public ChannelType RapixType { get; set; }

        public object GetValue(string key)
        {
            object value;
            return _values != null && _values.TryGetValue(key, out value) ? value : null;
        }

        public void SetValue(string key, object value)
        {
            if (_values == null)
            {
                _values = new Dictionary<string, object>();
            }
            _values[key] = value;
        }

        public string GetSpNameFromZoneChannelName(string suffix)
        {
            return HelperFunctions.GetSpNameFromZoneChannelName(this, suffix);
        }

        public string GetSpNameFromSceneChannelName(string suffix)
        {
            return HelperFunctions.GetSpNameFromSceneChannelName(this, suffix);
        }

        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            RapixChannel other = isc as RapixChannel;
            if (other == null)
            {
                return;
            }
            Name = other.Name;
            SPID = other.SPID;
            ID = other.ID;
            RapixNumber = other.RapixNumber;
            RapixName = other.RapixName;
            RapixType = other.RapixType;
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
            RapixChannel clone = (RapixChannel)MemberwiseClone();
            clone._values = _values == null ? new Dictionary<string, object>() : new Dictionary<string, object>(_values);
            return clone;
        }
    }
}
