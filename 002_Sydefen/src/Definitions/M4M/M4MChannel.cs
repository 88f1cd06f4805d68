using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.M4M
{
    /// <summary>
    /// A meter of the M4M component: its Modbus unit (DeviceID). The component gives it a shared
    /// property per value of its register map (the name followed by the value's suffix);
    /// LastValues keeps the last value of each, so only changes are sent.
    /// </summary>
    [Serializable]
    public class M4MChannel : SharedPropertyCandidateEntry, ICloneable
    {
        /// <summary>Number of the channel; its key in the channel list is the number as text.</summary>
        public int ID { get; set; }
        public byte DeviceID { get; set; } = 1;

        /// <summary>The last value of each suffix.</summary>
        [XmlIgnore]
        [field: NonSerialized]
        public Dictionary<string, object> LastValues { get; } = new Dictionary<string, object>();

        /// <summary>
        /// Whether the value of the suffix differs from the last one; the new value is kept.
        /// </summary>
        public bool ValueChanged(string suffix, object value)
        {
            object last;
            bool changed = !LastValues.TryGetValue(suffix, out last) || !object.Equals(last, value);
            LastValues[suffix] = value;
            return changed;
        }

        public override object GetIdentifier()
        {
            return ID;
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            M4MChannel c = (M4MChannel)isc;
            Name = c.Name;
            ID = c.ID;
            DeviceID = c.DeviceID;
        }

        /// <summary>The meter's values are numbers.</summary>
        public override Type GetTypeSending()
        {
            return typeof(double);
        }

        public override Type[] GetTypeReceiving()
        {
            return null;
        }

        public object Clone()
        {
            M4MChannel c = new M4MChannel();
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
