using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.eKey
{
    /// <summary>
    /// A finger scanner of the eKey controller, found by its serial number in the received
    /// telegrams; its shared properties (fingers of every user, keys, relays or inputs) are made by
    /// the component. Its key in the list is its ID as text.
    /// </summary>
    [Serializable]
    public class eKeyScanner : SharedPropertyCandidateEntry
    {
        public int ID { get; set; }

        public string SerialNumber { get; set; } = string.Empty;

        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            eKeyScanner other = (eKeyScanner)isc;
            Name = other.Name;
            ID = other.ID;
            SerialNumber = other.SerialNumber;
        }

        public override Type GetTypeSending()
        {
            return typeof(bool);
        }

        public override Type[] GetTypeReceiving()
        {
            return null;
        }
    }
}
