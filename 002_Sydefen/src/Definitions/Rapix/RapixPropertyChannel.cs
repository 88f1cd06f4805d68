using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Rapix
{
    /// <summary>
    /// An operating property of the Rapix controller: its number and name there; the entry's Name
    /// names its shared property (Property#Name).
    /// </summary>
    [Serializable]
    public class RapixPropertyChannel : SharedPropertyCandidateEntry, ICloneable
    {
        /// <summary>
        /// Key of the entry in its list.
        /// </summary>
        public int ID { get; set; }

        public int PropertyId { get; set; }

        public string RapixName { get; set; } = "";

        public string GetSpNameFromPropertyChannelName()
        {
            return HelperFunctions.GetSpNameFromPropertyChannelName(this);
        }

        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            RapixPropertyChannel other = isc as RapixPropertyChannel;
            if (other == null)
            {
                return;
            }
            Name = other.Name;
            SPID = other.SPID;
            ID = other.ID;
            PropertyId = other.PropertyId;
            RapixName = other.RapixName;
        }

        public override Type GetTypeSending()
        {
            return typeof(byte);
        }

        public override Type[] GetTypeReceiving()
        {
            return new Type[] { typeof(byte) };
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
