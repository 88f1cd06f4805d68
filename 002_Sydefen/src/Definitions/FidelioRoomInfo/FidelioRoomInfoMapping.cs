using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.FidelioRoomInfo
{
    /// <summary>
    /// Maps a room of the hotel system (its room id or room number, the entry's Name) to the base
    /// name of the calendar output its events and reservations go to.
    /// </summary>
    [Serializable]
    public class FidelioRoomInfoMapping : SharedPropertyCandidateEntry, ICloneable
    {
        public string CalendarOutputBaseName { get; set; } = "";

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            FidelioRoomInfoMapping other = isc as FidelioRoomInfoMapping;
            if (other == null)
            {
                return;
            }
            Name = other.Name;
            SPID = other.SPID;
            CalendarOutputBaseName = other.CalendarOutputBaseName;
        }

        public override Type GetTypeSending()
        {
            return typeof(string);
        }

        public override Type[] GetTypeReceiving()
        {
            return new Type[0];
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
