using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Voxnet
{
    /// <summary>
    /// A user, room (amplifier) or source of the audio server: its name and ID on the server; the
    /// channel's name is "name(id)", its key in the list the channel ID as text.
    /// </summary>
    [Serializable]
    public class VoxnetResourceItem : SharedPropertyCandidateEntry, ICloneable
    {
        public int ID { get; set; }

        public string ResourceItemName { get; set; } = string.Empty;

        public string ResourceItemId { get; set; } = string.Empty;

        public ResourceItemType ResourceItemType { get; set; }

        public override object GetIdentifier()
        {
            return ID;
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            VoxnetResourceItem item = (VoxnetResourceItem)isc;
            Name = item.Name;
            ID = item.ID;
            ResourceItemName = item.ResourceItemName;
            ResourceItemId = item.ResourceItemId;
            ResourceItemType = item.ResourceItemType;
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
            VoxnetResourceItem clone = new VoxnetResourceItem();
            clone.CopyFrom(this);
            clone.SPID = SPID;
            return clone;
        }
    }
}
