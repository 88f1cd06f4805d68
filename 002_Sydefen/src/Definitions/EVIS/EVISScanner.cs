using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.EVIS
{
    /// <summary>
    /// A card reader on the EVIS bus, by its bus address; its shared properties (status, cards
    /// detected, exports) are made by the component. Its key in the list is its ID as text.
    /// </summary>
    [Serializable]
    public class EVISScanner : SharedPropertyCandidateEntry
    {
        public int ID { get; set; }

        public byte Address { get; set; }

        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            EVISScanner other = (EVISScanner)isc;
            Name = other.Name;
            ID = other.ID;
            Address = other.Address;
        }

        public override Type GetTypeSending()
        {
            return typeof(object);
        }

        public override Type[] GetTypeReceiving()
        {
            return null;
        }
    }
}
