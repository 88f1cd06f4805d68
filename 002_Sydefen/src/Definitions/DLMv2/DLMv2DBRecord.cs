using System;

namespace Sydefen.Definitions.DLMv2
{
    /// <summary>
    /// One charging transaction of a charge station as kept in the load management's charging history table.
    /// </summary>
    [Serializable]
    public class DLMv2DBRecord
    {
        public DLMv2DBRecord()
        {
        }

        public DLMv2DBRecord(string stationId, string stationName, long transactionId, string idTag, string user, long connectorId,
            DateTime started, DateTime finished, long meterStart, long meterEnd, long meterTransfered, bool pvOnly, long dbId = -1)
        {
            DBID = dbId;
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
            PvOnly = pvOnly;
        }

        /// <summary>
        /// The columns of GetCsv (the history import reads them in this order).
        /// </summary>
        public static string GetCsvHeader(string separator)
        {
            return string.Join(separator, "DBID", "StationId", "StationName", "TransactionId", "IdTag", "User", "ConnectorId",
                "Started", "Finished", "MeterStart", "MeterEnd", "MeterTransfered", "EnergyKWh", "PvOnly");
        }

        /// <summary>
        /// The record as a CSV line (see GetCsvHeader); the energy in kWh is the transferred Wh / 1000.
        /// </summary>
        public string GetCsv(string separator)
        {
            return string.Join(separator, DBID, StationId, StationName, TransactionId, IdTag, User, ConnectorId,
                StartedTimestamp.ToString("yyyy-MM-dd HH:mm:ss"), FinishedTimestamp.ToString("yyyy-MM-dd HH:mm:ss"),
                MeterStart, MeterEnd, MeterTransfered, (MeterTransfered / 1000.0).ToString(System.Globalization.CultureInfo.InvariantCulture), PvOnly);
        }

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
        /// <summary>
        /// Charged from the photovoltaic surplus only.
        /// </summary>
        public bool PvOnly { get; set; }
    }
}
