using System;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Cim
{
    /// <summary>
    /// A command a device control entry offers: the reference a control request names it by, the
    /// capability it is announced as, and the value its point sends when the request comes.
    /// </summary>
    [Serializable]
    public class DeviceControlCommand : SharedPropertyCandidateEntry, ICloneable
    {
        public int ID { get; set; }
        public string CommandReference { get; set; } = string.Empty;
        public string CapabilityName { get; set; } = string.Empty;
        public DataPointDataEdit Value { get; set; } = new DataPointDataEdit();

        public override object GetIdentifier()
        {
            return ID;
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            DeviceControlCommand c = (DeviceControlCommand)isc;
            Name = c.Name;
            ID = c.ID;
            CommandReference = c.CommandReference;
            CapabilityName = c.CapabilityName;
            Value = c.Value == null ? null : (DataPointDataEdit)c.Value.Clone();
        }

        public override Type GetTypeSending()
        {
            return typeof(DataPointValue);
        }

        public override Type[] GetTypeReceiving()
        {
            return null;
        }

        public object Clone()
        {
            DeviceControlCommand c = new DeviceControlCommand();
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
