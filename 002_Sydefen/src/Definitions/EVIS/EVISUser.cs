using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.EVIS
{
    /// <summary>
    /// A user of the EVIS readers: the card user ID, the reader it belongs to and the person's
    /// name. Its key in the list is its ID as text.
    /// </summary>
    [Serializable]
    public class EVISUser : SharedPropertyCandidateEntry
    {
        public int ID { get; set; }

        public string UserId { get; set; } = string.Empty;

        public int ReaderId { get; set; }

        public string UserName { get; set; } = string.Empty;

        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            EVISUser other = (EVISUser)isc;
            Name = other.Name;
            ID = other.ID;
            UserId = other.UserId;
            ReaderId = other.ReaderId;
            UserName = other.UserName;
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
