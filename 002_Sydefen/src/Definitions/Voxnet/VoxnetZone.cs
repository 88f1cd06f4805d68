using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Voxnet
{
    /// <summary>
    /// A zone of the audio server (rooms switched and set together) by its number on the server; the
    /// channel is named by the user, its key in the list the channel ID as text.
    /// </summary>
    [Serializable]
    public class VoxnetZone : SharedPropertyCandidateEntry, ICloneable
    {
        public int ID { get; set; }

        public int ZoneNumber { get; set; }

        public override object GetIdentifier()
        {
            return ID;
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            VoxnetZone item = (VoxnetZone)isc;
            Name = item.Name;
            ID = item.ID;
            ZoneNumber = item.ZoneNumber;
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
            VoxnetZone clone = new VoxnetZone();
            clone.CopyFrom(this);
            clone.SPID = SPID;
            return clone;
        }
    }
}
