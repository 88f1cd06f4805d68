namespace Sydefen.Definitions.FidelioRoomInfo
{
    /// <summary>
    /// A guest's room reservation as the room info interface returns it, as text.
    /// </summary>
    public class FidelioRoomInfoReservation
    {
        public string RoomNumber { get; set; } = "";
        public string ReservationNumber { get; set; } = "";
        public string GuestArrival { get; set; } = "";
        public string GuestDeparture { get; set; } = "";
        public string GuestFirstname { get; set; } = "";
        public string GuestName { get; set; } = "";
        public string Notes { get; set; } = "";
        public string ReservationComment1 { get; set; } = "";
        public string ReservationComment2 { get; set; } = "";
    }
}
