using System;
using Sydefen.Definitions.Colors;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Feig
{
    /// <summary>
    /// A group of users of the FEIG access component: its name, colour in the calendar and unique
    /// ID (the group calendars' output ID). Its key in the list is its ID as text.
    /// </summary>
    [Serializable]
    public class Group : SharedPropertyCandidateEntry
    {
        public int ID { get; set; }

        public ArgbColor Color { get; set; }

        public Guid Guid { get; set; } = Guid.NewGuid();

        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            Group other = (Group)isc;
            Name = other.Name;
            ID = other.ID;
            Color = other.Color;
            Guid = other.Guid;
        }

        public override Type GetTypeSending()
        {
            return null;
        }

        public override Type[] GetTypeReceiving()
        {
            return null;
        }
    }
}
