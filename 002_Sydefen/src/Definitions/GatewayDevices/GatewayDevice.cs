using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.GatewayDevices
{
    /// <summary>
    /// An entry of a REST gateway component's device list (ProCyteza, Veldaza): a zone, a room (in a
    /// zone) or a device (in a room) with its ids, its parent entry (ID, -1 for none) and its kind, one
    /// of the product's kinds (TTypes). Entries are keyed by ID. Each product's entry names its kinds
    /// of zones and rooms and the kind a new entry gets.
    /// </summary>
    [Serializable]
    public abstract class GatewayDevice<TDevice, TTypes> : SharedPropertyCandidateEntry, ICloneable
        where TDevice : GatewayDevice<TDevice, TTypes>, new()
        where TTypes : struct
    {
        protected GatewayDevice(TTypes defaultType)
        {
            DeviceType = defaultType;
        }

        /// <summary>Number of the entry; its key in the device list is the number as text.</summary>
        public int ID { get; set; }
        public int ParentId { get; set; } = -1;
        public int ZoneId { get; set; }
        public int RoomId { get; set; }
        public int DeviceId { get; set; }
        public TTypes DeviceType { get; set; }

        /// <summary>The kind of the product's zone entries.</summary>
        protected internal abstract TTypes ZoneType { get; }

        /// <summary>The kind of the product's room entries.</summary>
        protected internal abstract TTypes RoomType { get; }

        public override object GetIdentifier()
        {
            return ID;
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            TDevice d = (TDevice)isc;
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
            TDevice d = new TDevice();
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
