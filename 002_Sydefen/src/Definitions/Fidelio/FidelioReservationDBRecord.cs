using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.Fidelio
{
    /// <summary>
    /// A row of the Fidelio component's reservation table, with the open messages of the guest.
    /// </summary>
    public class FidelioReservationDBRecord
    {
        public long DBID { get; set; }
        public DateTime CheckIn { get; set; }
        public DateTime CheckOut { get; set; }
        public int ReservationNumber { get; set; }
        public string Name { get; set; } = "";
        public string FirstName { get; set; } = "";
        public string Language { get; set; } = "";
        public DateTime Arrival { get; set; }
        public DateTime Departure { get; set; }
        public List<FidelioMessageDBRecord> Messages { get; set; } = new List<FidelioMessageDBRecord>();
    }
}
