using System;
using System.Xml.Serialization;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Homematic
{
    /// <summary>
    /// An entry of the Homematic component's device list: a device, one of its channels, a
    /// datapoint of a channel or a master value of a device (ChannelType), by its ID. The editor
    /// gives each its hierarchical name (device, channel and datapoint joined by '#'), which names
    /// its data points. The last values sent are kept for change checks (not stored).
    /// </summary>
    [Serializable]
    public class HomematicDeviceChannel : SharedPropertyCandidateEntry, ICloneable
    {
        #region Attributes
        [NonSerialized]
        private bool _HasValue;
        [NonSerialized]
        private object _LastValue;
        [NonSerialized]
        private bool _HasReachable;
        [NonSerialized]
        private bool? _LastReachable;
        [NonSerialized]
        private bool _HasRssiRx;
        [NonSerialized]
        private int? _LastRssiRx;
        [NonSerialized]
        private bool _HasRssiTx;
        [NonSerialized]
        private int? _LastRssiTx;
        #endregion Attributes

        #region Properties
        public int ID { get; set; }

        public ChannelType ChannelType { get; set; }

        public string HierarchicalName { get; set; } = "";

        public string Address { get; set; } = "";

        public string IseId { get; set; } = "";

        /// <summary>
        /// Address of the device (of a channel or master value) or of the channel (of a datapoint).
        /// </summary>
        public string Parent { get; set; } = "";

        public string ParentType { get; set; } = "";

        public string Interface { get; set; } = "";

        public string Type { get; set; } = "";

        public string Room { get; set; } = "";

        public string Function { get; set; } = "";

        /// <summary>
        /// Name of the datapoint at its channel (the value key of the XML-RPC calls).
        /// </summary>
        public string PropertyName { get; set; } = "";

        public string DataType { get; set; } = "";

        public string Unit { get; set; } = "";

        public Directions Direction { get; set; } = Directions.None;

        public int Index { get; set; }

        /// <summary>
        /// The datapoint's operations: 1 read, 2 write, 4 event.
        /// </summary>
        public byte Operations { get; set; }

        /// <summary>
        /// Seconds between two reads of the datapoint; 0 takes the component's interval.
        /// </summary>
        public int PollingIntervalSeconds { get; set; }

        public bool ReadMasterValues { get; set; } = true;

        [XmlIgnore]
        public int LastPollingTimestamp { get; set; } = Int32.MinValue;
        #endregion Properties

        #region Values
        public bool SupportsRead()
        {
            return (Operations & 1) != 0;
        }

        public bool SupportsWrite()
        {
            return (Operations & 2) != 0;
        }

        /// <summary>
        /// True when the value differs from the one last kept (or none was kept); it is kept.
        /// </summary>
        public bool ValueChanged(object value)
        {
            bool changed = !_HasValue || !Equals(_LastValue, value);
            _HasValue = true;
            _LastValue = value;
            return changed;
        }

        public bool ReachableChanged(bool? reachable)
        {
            bool changed = !_HasReachable || _LastReachable != reachable;
            _HasReachable = true;
            _LastReachable = reachable;
            return changed;
        }

        public bool RssiRxChanged(int? rssi)
        {
            bool changed = !_HasRssiRx || _LastRssiRx != rssi;
            _HasRssiRx = true;
            _LastRssiRx = rssi;
            return changed;
        }

        public bool RssiTxChanged(int? rssi)
        {
            bool changed = !_HasRssiTx || _LastRssiTx != rssi;
            _HasRssiTx = true;
            _LastRssiTx = rssi;
            return changed;
        }

        /// <summary>
        /// Forgets the values kept, so the next ones are sent in any case.
        /// </summary>
        public void ResetValues()
        {
            _HasValue = _HasReachable = _HasRssiRx = _HasRssiTx = false;
            _LastValue = null;
            _LastReachable = null;
            _LastRssiRx = _LastRssiTx = null;
        }
        #endregion Values

        #region ISharedPropertyCandidate
        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            HomematicDeviceChannel other = (HomematicDeviceChannel)isc;
            ID = other.ID;
            Name = other.Name;
            ChannelType = other.ChannelType;
            HierarchicalName = other.HierarchicalName;
            Address = other.Address;
            IseId = other.IseId;
            Parent = other.Parent;
            ParentType = other.ParentType;
            Interface = other.Interface;
            Type = other.Type;
            Room = other.Room;
            Function = other.Function;
            PropertyName = other.PropertyName;
            DataType = other.DataType;
            Unit = other.Unit;
            Direction = other.Direction;
            Index = other.Index;
            Operations = other.Operations;
            PollingIntervalSeconds = other.PollingIntervalSeconds;
            ReadMasterValues = other.ReadMasterValues;
        }

        /// <summary>
        /// A datapoint or controller sends its value in the type of its value type (a master value
        /// as text); a device or channel entry sends nothing itself.
        /// </summary>
        public override Type GetTypeSending()
        {
            switch (ChannelType)
            {
                case ChannelType.State:
                case ChannelType.Controller:
                case ChannelType.Sysvar:
                    return HomematicValueTypes.GetType(DataType) ?? typeof(string);
                case ChannelType.MasterValue:
                    return typeof(string);
                default:
                    return null;
            }
        }

        /// <summary>
        /// A writable datapoint, a controller and a master value take a value of their type (or
        /// a text, which is sent as it is).
        /// </summary>
        public override Type[] GetTypeReceiving()
        {
            switch (ChannelType)
            {
                case ChannelType.State:
                    return SupportsWrite() ? new Type[] { HomematicValueTypes.GetType(DataType) ?? typeof(string), typeof(string) } : null;
                case ChannelType.Controller:
                    return new Type[] { HomematicValueTypes.GetType(DataType) ?? typeof(string), typeof(string) };
                case ChannelType.MasterValue:
                    return new Type[] { typeof(string), typeof(int), typeof(float), typeof(bool) };
                default:
                    return null;
            }
        }

        public object Clone()
        {
            HomematicDeviceChannel clone = (HomematicDeviceChannel)MemberwiseClone();
            clone.ResetValues();
            return clone;
        }
        #endregion ISharedPropertyCandidate
    }
}
