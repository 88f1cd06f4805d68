using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Lutron
{
    /// <summary>
    /// A button or LED of a Lutron device (its integration ID and component number), found in its
    /// list by its ID. Its data points are named after it with the suffix of each
    /// (HelperFunctions).
    /// </summary>
    [Serializable]
    public class LutronDeviceComponent : SharedPropertyCandidateEntry, ICloneable
    {
        public int ID { get; set; }

        public int DeviceId { get; set; }

        public int ComponentNumber { get; set; }

        public ComponentTypes ComponentType { get; set; }

        public override object GetIdentifier()
        {
            return ID;
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            LutronDeviceComponent other = (LutronDeviceComponent)isc;
            ID = other.ID;
            Name = other.Name;
            DeviceId = other.DeviceId;
            ComponentNumber = other.ComponentNumber;
            ComponentType = other.ComponentType;
        }

        public override Type GetTypeSending()
        {
            return typeof(DataPoint.DataPointBooleanValue);
        }

        public override Type[] GetTypeReceiving()
        {
            return new Type[] { typeof(DataPoint.DataPointBooleanValue) };
        }

        public object Clone()
        {
            LutronDeviceComponent copy = new LutronDeviceComponent();
            copy.CopyFrom(this);
            copy.SPID = SPID;
            return copy;
        }
    }
}
