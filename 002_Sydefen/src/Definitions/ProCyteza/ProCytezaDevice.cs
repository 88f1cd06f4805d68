using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.ProCyteza
{
    /// <summary>
    /// An entry of the ProCyteza component's device list: a zone, a room (in a zone) or a device (in
    /// a room) with its ids, its parent entry (ID, -1 for none) and its kind. Entries are keyed by
    /// ID; a device's data points are named by HelperFunctions.GetSpNameFromChannelName.
    /// </summary>
    [Serializable]
    public class ProCytezaDevice : SharedPropertyCandidateEntry, ICloneable
    {
        /// <summary>Number of the entry; its key in the device list is the number as text.</summary>
        public int ID { get; set; }
        public int ParentId { get; set; } = -1;
        public int ZoneId { get; set; }
        public int RoomId { get; set; }
        public int DeviceId { get; set; }
        public ProCytezaDeviceTypes DeviceType { get; set; } = ProCytezaDeviceTypes.Light;

        public override object GetIdentifier()
        {
            return ID;
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            ProCytezaDevice d = (ProCytezaDevice)isc;
            Name = d.Name;
            ID = d.ID;
            ParentId = d.ParentId;
            ZoneId = d.ZoneId;
            RoomId = d.RoomId;
            DeviceId = d.DeviceId;
            DeviceType = d.DeviceType;
        }

        /// <summary>A device has several data points of different types: none stands for the entry.</summary>
        public override Type GetTypeSending()
        {
            return null;
        }

        public override Type[] GetTypeReceiving()
        {
            return null;
        }

        public object Clone()
        {
            ProCytezaDevice d = new ProCytezaDevice();
            d.CopyFrom(this);
            d.SPID = SPID;
            d.SetInUse(GetInUse());
            return d;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
