using System;
using System.Collections.Generic;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Koubachi
{
    /// <summary>
    /// A device or plant of the user's Koubachi account that the component serves: its kind, the
    /// product a device is, the plant's id or the ids of the plants a device watches; the entry's
    /// Name names its shared properties.
    /// </summary>
    [Serializable]
    public class KoubachiChannel : SharedPropertyCandidateEntry, ICloneable
    {
        /// <summary>
        /// Key of the entry in its list.
        /// </summary>
        public int ID { get; set; }

        public ChannelType ChannelType { get; set; }

        public ProductType ProductType { get; set; }

        public string DeviceId { get; set; } = "";

        public long PlantId { get; set; }

        public List<long> PlantIds { get; set; } = new List<long>();

        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            KoubachiChannel other = isc as KoubachiChannel;
            if (other == null)
            {
                return;
            }
            Name = other.Name;
            SPID = other.SPID;
            ID = other.ID;
            ChannelType = other.ChannelType;
            ProductType = other.ProductType;
            DeviceId = other.DeviceId;
            PlantId = other.PlantId;
            PlantIds = new List<long>(other.PlantIds ?? new List<long>());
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
            KoubachiChannel clone = (KoubachiChannel)MemberwiseClone();
            clone.PlantIds = new List<long>(PlantIds ?? new List<long>());
            return clone;
        }
    }
}
