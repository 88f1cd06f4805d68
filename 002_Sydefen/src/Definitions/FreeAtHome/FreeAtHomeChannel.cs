using System;
using System.Collections.Generic;
using System.Globalization;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.FreeAtHome
{
    /// <summary>
    /// An entry of the free@home channel tree, by its ID: a System Access Point, device, channel
    /// or datapoint with its free@home id, the ID of its parent entry and its name in the tree
    /// (hierarchical name, the name of its data point). Inputs and outputs marked as data point
    /// become data points of their type (TypeInt: the datapoint's pairing id); a device marked
    /// so shows whether it is online.
    /// </summary>
    [Serializable]
    public class FreeAtHomeChannel : SharedPropertyCandidateEntry, ICloneable
    {
        [NonSerialized]
        private Dictionary<string, object> _LastValues;

        public int ID { get; set; }

        public ChannelType ChannelType { get; set; }

        public string DisplayName { get; set; } = "";

        public string FloorId { get; set; } = "";

        public string RoomId { get; set; } = "";

        public string FreeAtHomeId { get; set; } = "";

        public string FreeAtHomeHierarchickalId { get; set; } = "";

        public int ParentId { get; set; }

        public string HierarchicalName { get; set; } = "";

        public bool UseAsDatapoint { get; set; }

        public bool Writeable { get; set; }

        public int TypeInt { get; set; }

        /// <summary>
        /// The datapoint's type as text (its pairing id).
        /// </summary>
        public string TypeString
        {
            get { return TypeInt.ToString(CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// True when the value of the given name differs from the one last kept (or none was
        /// kept); the value is kept.
        /// </summary>
        public bool ValueChanged(string valueName, object value)
        {
            if (_LastValues == null)
            {
                _LastValues = new Dictionary<string, object>();
            }
            object last;
            bool changed = !_LastValues.TryGetValue(valueName, out last) || !Equals(last, value);
            _LastValues[valueName] = value;
            return changed;
        }

        /// <summary>
        /// A value as the System Access Point takes it: a bool as 1 or 0, a number in invariant
        /// form, anything else as its text. False (with the reason) for no value.
        /// </summary>
        public bool EncodeValue(object value, out string encoded, out string error)
        {
            error = "";
            encoded = "";
            if (value == null)
            {
                error = "No value to send to " + HierarchicalName;
                return false;
            }
            if (value is bool)
            {
                encoded = (bool)value ? "1" : "0";
            }
            else if (value is IFormattable)
            {
                encoded = ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
            }
            else
            {
                encoded = value.ToString();
            }
            return true;
        }

        /// <summary>
        /// A value the System Access Point reports, as the datapoint sends it (its text).
        /// </summary>
        public object DecodeValue(string value)
        {
            return value;
        }

        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            FreeAtHomeChannel other = (FreeAtHomeChannel)isc;
            ID = other.ID;
            Name = other.Name;
            ChannelType = other.ChannelType;
            DisplayName = other.DisplayName;
            FloorId = other.FloorId;
            RoomId = other.RoomId;
            FreeAtHomeId = other.FreeAtHomeId;
            FreeAtHomeHierarchickalId = other.FreeAtHomeHierarchickalId;
            ParentId = other.ParentId;
            HierarchicalName = other.HierarchicalName;
            UseAsDatapoint = other.UseAsDatapoint;
            Writeable = other.Writeable;
            TypeInt = other.TypeInt;
        }

        /// <summary>
        /// A datapoint sends its value as the System Access Point gives it (text).
        /// </summary>
        public override Type GetTypeSending()
        {
            return ChannelType == ChannelType.Input || ChannelType == ChannelType.Output ? typeof(string) : null;
        }

        /// <summary>
        /// A writable input takes a value (sent as its text).
        /// </summary>
        public override Type[] GetTypeReceiving()
        {
            return Writeable && ChannelType == ChannelType.Input ? new Type[] { typeof(object) } : null;
        }

        public object Clone()
        {
            FreeAtHomeChannel clone = (FreeAtHomeChannel)MemberwiseClone();
            clone._LastValues = null;
            return clone;
        }
    }
}
