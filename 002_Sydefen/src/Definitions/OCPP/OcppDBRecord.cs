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
        public DateTime? StartedTimestamp { get; set; }
        public DateTime? FinishedTimestamp { get; set; }
        /// <summary>
        /// Meter readings (Wh) at start and end, and the energy charged.
        /// </summary>
        public long? MeterStart { get; set; }
        public long? MeterEnd { get; set; }
        public long MeterTransfered { get; set; }

        public OcppDBRecord()
        {
        }

        public OcppDBRecord(string stationId, string stationName, long transactionId, string idTag, string user, long connectorId,
            DateTime? started, DateTime? finished, long? meterStart, long? meterEnd, long meterTransfered, long dbId = -1)
        {
            StationId = stationId;
            StationName = stationName;
            TransactionId = transactionId;
            IdTag = idTag;
            User = user;
            ConnectorId = connectorId;
            StartedTimestamp = started;
            FinishedTimestamp = finished;
            MeterStart = meterStart;
            MeterEnd = meterEnd;
            MeterTransfered = meterTransfered;
            DBID = dbId;
        }

        /// <summary>
        /// The fields of a CSV line, separated by semicolons, in the order GetCsv writes them (the
        /// history import reads this order back).
        /// </summary>
        public static string GetCsvHeader()
        {
            return "DBID;StationId;StationName;TransactionId;IdTag;User;ConnectorId;StartedTimestamp;FinishedTimestamp;MeterStart;MeterEnd;MeterTransfered";
        }

        public string GetCsv()
        {
            return string.Join(";", DBID, StationId, StationName, TransactionId, IdTag, User, ConnectorId,
                StartedTimestamp, FinishedTimestamp, MeterStart, MeterEnd, MeterTransfered);
        }
    }
}
