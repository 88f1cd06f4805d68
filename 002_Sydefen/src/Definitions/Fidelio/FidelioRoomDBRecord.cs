using System.Collections.Generic;

namespace Sydefen.Definitions.Fidelio
{
    /// <summary>
    /// A row of the Fidelio component's room state table, with the reservations it names.
    /// </summary>
    public class FidelioRoomDBRecord
    {
        public long DBID { get; set; }
        public int RoomNumber { get; set; }
        public string ReservationsString { get; set; } = "";
        public int MaidState { get; set; }
        public int ClassOfService { get; set; }
        public bool DoNotDisturb { get; set; }
        public List<FidelioReservationDBRecord> Reservations { get; set; } = new List<FidelioReservationDBRecord>();
    }
}
