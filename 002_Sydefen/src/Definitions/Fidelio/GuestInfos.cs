using System;

namespace Sydefen.Definitions.Fidelio
{
    /// <summary>
    /// A guest checked in to a room: the reservation, names, language, stay, the guest's place in
    /// the room (GuestIndex, 1-based, 0 while not in a room), the location the guest locator
    /// reported and the reservation's database row.
    /// </summary>
    public class GuestInfos
    {
        public int ReservationNumber;
        public string Name = "";
        public string FirstName = "";
        public GuestLanguage Language;
        public DateTime ArrivalDate;
        public DateTime DepartureDate;
        public int GuestIndex;
        public long DbId = -1;
        public string location = "";

        public void CopyFrom(GuestInfos other)
        {
            if (other == null)
            {
                return;
            }
            ReservationNumber = other.ReservationNumber;
            Name = other.Name;
            FirstName = other.FirstName;
            Language = other.Language;
            ArrivalDate = other.ArrivalDate;
            DepartureDate = other.DepartureDate;
            GuestIndex = other.GuestIndex;
            DbId = other.DbId;
            location = other.location;
        }
    }
}
