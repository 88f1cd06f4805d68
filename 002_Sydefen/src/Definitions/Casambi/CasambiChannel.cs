using System;
using System.Collections.Generic;
using System.Threading;
using System.Xml.Serialization;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Casambi
{
    /// <summary>
    /// One node of the Casambi channel tree: a site, network, group, unit, scene or a unit's
    /// function, with its Casambi id, name, type and address, its parent's ID and its
    /// hierarchical name (the levels joined by '#'), which names its shared properties. The last
    /// values sent and the colour values waiting for their delayed command are kept at run time
    /// and not stored.
    /// </summary>
    [Serializable]
    public class CasambiChannel : SharedPropertyCandidateEntry, ICloneable
    {
        /// <summary>
        /// How long a channel waits after its last colour value before the colour command goes
        /// out (no file states it), so that hue and saturation or R, G and B arriving one after
        /// the other make one command.
        /// </summary>
        public const int DelayedCommandMilliseconds = 250;

        /// <summary>
        /// Raised when a channel's delayed timer runs out.
        /// </summary>
        public static event Action<DelayedCommandEventArgs> OnDelayedCommand;

        [NonSerialized]
        private Dictionary<string, object> _lastValues = new Dictionary<string, object>();

        [NonSerialized]
        private Dictionary<string, object> _values = new Dictionary<string, object>();

        [NonSerialized]
        private Dictionary<DelayedCommandType, System.Threading.Timer> _delayedTimers = new Dictionary<DelayedCommandType, System.Threading.Timer>();

        /// <summary>
        /// Key of the entry in its list.
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// ID of the parent node; -1 at the root.
        /// </summary>
        public int ParentId { get; set; } = -1;

        public string CasambiId { get; set; } = "";

        public string CasambiName { get; set; } = "";

        public string CasambiUnitAddress { get; set; } = "";

        public int CasambiFixtureId { get; set; }

        /// <summary>
        /// The Casambi type of a unit (Luminaire, Driver) or function (Dimmer, Vertical, CCT,
        /// Colorsource, Color, White).
        /// </summary>
        public string CasambiType { get; set; } = "";

        public string CasambiNetworkId { get; set; } = "";

        public ChannelType ChannelType { get; set; }

        public string HierarchicalName { get; set; } = "";

        /// <summary>
        /// The last value sent for each suffix.
        /// </summary>
        [XmlIgnore]
        public Dictionary<string, object> LastValues
        {
            get { return _lastValues ?? (_lastValues = new Dictionary<string, object>()); }
        }

        /// <summary>
        /// Keeps the value as the last one sent under the key; true when it differs from the one
        /// kept before (or none was kept).
        /// </summary>
        public bool ValueChanged(string key, object value)
        {
            lock (LastValues)
            {
                object last;
                if (LastValues.TryGetValue(key, out last) && Equals(last, value))
                {
                    return false;
                }
                LastValues[key] = value;
                return true;
            }
        }

        public bool GetValue(string key, out object value)
        {
            value = null;
            return _values != null && _values.TryGetValue(key, out value);
        }

        public void SetValue(string key, object value)
        {
            if (_values == null)
            {
                _values = new Dictionary<string, object>();
            }
            _values[key] = value;
        }

        /// <summary>
        /// (Re)starts the channel's timer of this command; when it runs out, OnDelayedCommand is
        /// raised once.
        /// </summary>
        public void StartDelayedTimer(DelayedCommandType type)
        {
            if (_delayedTimers == null)
            {
                _delayedTimers = new Dictionary<DelayedCommandType, System.Threading.Timer>();
            }
            lock (_delayedTimers)
            {
                System.Threading.Timer timer;
                if (!_delayedTimers.TryGetValue(type, out timer))
                {
                    timer = new System.Threading.Timer(state => OnDelayedCommand?.Invoke(new DelayedCommandEventArgs() { channel = this, type = type }));
                    _delayedTimers.Add(type, timer);
                }
                timer.Change(DelayedCommandMilliseconds, Timeout.Infinite);
            }
        }

        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            CasambiChannel other = isc as CasambiChannel;
            if (other == null)
            {
                return;
            }
            Name = other.Name;
            SPID = other.SPID;
            ID = other.ID;
            ParentId = other.ParentId;
            CasambiId = other.CasambiId;
            CasambiName = other.CasambiName;
            CasambiUnitAddress = other.CasambiUnitAddress;
            CasambiFixtureId = other.CasambiFixtureId;
            CasambiType = other.CasambiType;
            CasambiNetworkId = other.CasambiNetworkId;
            ChannelType = other.ChannelType;
            HierarchicalName = other.HierarchicalName;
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
            CasambiChannel clone = (CasambiChannel)MemberwiseClone();
            clone._lastValues = new Dictionary<string, object>();
            clone._values = _values == null ? new Dictionary<string, object>() : new Dictionary<string, object>(_values);
            clone._delayedTimers = new Dictionary<DelayedCommandType, System.Threading.Timer>();
            return clone;
        }
    }
}
