using System;

namespace Sydefen.Definitions.Fidelio
{
    /// <summary>
    /// A row of the Fidelio component's message table (DateTime.MinValue: not confirmed, not
    /// deleted).
    /// </summary>
    public class FidelioMessageDBRecord
    {
        public long DBID { get; set; }
        public int MessageNumber { get; set; }
        public int ReservationNumber { get; set; }
        public DateTime Received { get; set; }
        public DateTime Confirmed { get; set; }
        public DateTime Deleted { get; set; }
        public string content { get; set; } = "";
    }
}
