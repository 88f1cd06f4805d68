using System;

namespace Sydefen.Definitions.OCPP
{
    /// <summary>
    /// One charging transaction of a charge point as kept in the charging history table.
    /// </summary>
    [Serializable]
    public class OcppDBRecord
    {
        public long DBID { get; set; }
        public string StationId { get; set; }
        public string StationName { get; set; }
        public long TransactionId { get; set; }
        public string IdTag { get; set; }
        public string User { get; set; }
        public long ConnectorId { get; set; }
        public DateTime StartedTimestamp { get; set; }
        public DateTime FinishedTimestamp { get; set; }
        /// <summary>
        /// Meter readings (Wh) at start and end, and the energy charged.
        /// </summary>
        public long MeterStart { get; set; }
        public long MeterEnd { get; set; }
        public long MeterTransfered { get; set; }
    }
}
