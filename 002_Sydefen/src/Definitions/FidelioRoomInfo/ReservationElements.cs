namespace Sydefen.Definitions.FidelioRoomInfo
{
    /// <summary>
    /// Field names of a reservation in queries and replies of the room info interface.
    /// </summary>
    public static class ReservationElements
    {
        public const string RoomNumber = "RoomNumber";
        public const string GuestNum = "GuestNum";
        public const string GuestArrival = "GuestArrival";
        public const string GuestDeparture = "GuestDeparture";
        public const string GuestFirstname = "GuestFirstname";
        public const string GuestName = "GuestName";
        public const string Notes = "Notes";
        public const string ReservationComment1 = "ReservationComment1";
        public const string ReservationComment2 = "ReservationComment2";
    }
}
