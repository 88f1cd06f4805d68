using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Wallbe
{
    /// <summary>
    /// One Wallbe charging station of the component: its id in the Wallbe cloud and the last value
    /// sent of each of its data points, so that only changes are sent.
    /// </summary>
    [Serializable]
    public class WallbeChannel : SharedPropertyCandidateEntry
    {
        [NonSerialized]
        private Dictionary<string, object> _LastValues = new Dictionary<string, object>();

        /// <summary>
        /// Id of the charging station in the Wallbe cloud.
        /// </summary>
        public string WallbeId { get; set; } = "";

        [XmlIgnore]
        public Dictionary<string, object> LastValues
        {
            get { return _LastValues ?? (_LastValues = new Dictionary<string, object>()); }
        }

        /// <summary>
        /// True when the data point had no value yet or another one; the value is kept as the data
        /// point's last value.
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
            WallbeChannel other = (WallbeChannel)isc;
            Name = other.Name;
            WallbeId = other.WallbeId;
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
