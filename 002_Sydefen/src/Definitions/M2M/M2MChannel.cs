using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.M2M
{
    /// <summary>
    /// A meter of the M2M component: its Modbus unit (DeviceID). The component gives it a shared
    /// property per value of its register map (the name followed by the M2MNamesEntry suffix);
    /// Values keeps the last value of each, so only changes are sent.
    /// </summary>
    [Serializable]
    public class M2MChannel : SharedPropertyCandidateEntry, ICloneable
    {
        /// <summary>Number of the channel; its key in the channel list is the number as text.</summary>
        public int ID { get; set; }
        public byte DeviceID { get; set; } = 1;

        /// <summary>The last value of each suffix.</summary>
        [XmlIgnore]
        [field: NonSerialized]
        public Dictionary<string, object> Values { get; } = new Dictionary<string, object>();

        /// <summary>
        /// Whether the value of the suffix differs from the last one; the new value is kept.
        /// </summary>
        public bool ValueChanged(string suffix, object value)
        {
            object last;
            bool changed = !Values.TryGetValue(suffix, out last) || !object.Equals(last, value);
            Values[suffix] = value;
            return changed;
        }

        public override object GetIdentifier()
        {
            return ID;
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            M2MChannel c = (M2MChannel)isc;
            Name = c.Name;
            ID = c.ID;
            DeviceID = c.DeviceID;
        }

        /// <summary>The first value of the map (the system voltage).</summary>
        public override Type GetTypeSending()
        {
            return M2MSPTypeSending.CHANNEL_1_3PHASE_SYSTEM_VOLTAGE;
        }

        public override Type[] GetTypeReceiving()
        {
            return null;
        }

        public object Clone()
        {
            M2MChannel c = new M2MChannel();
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
