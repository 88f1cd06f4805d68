using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.ChargeHistoryBridge
{
    /// <summary>
    /// One message between a charge history bridge and the charging backends (OCPP, DLMv2) on the
    /// shared property that joins them: who sent it, the ID tag or station it is about, what it is
    /// (DataKey) and the value (a history as SortedList of HistoryRecord by start time, or a text
    /// with ';' separated fields).
    /// </summary>
    [Serializable]
    [DataContract]
    public class ChargeHistoryBridgeData
    {
        public ChargeHistoryBridgeData(ChargeHistoryBridgeDataSender sender, string idTagOrStationName, bool isStationName = false)
        {
            Sender = sender;
            IdTagOrStationName = idTagOrStationName;
            IsStationName = isStationName;
            DataKey = ChargeHistoryBridgeDataKeys.None;
        }

        [DataMember]
        public ChargeHistoryBridgeDataSender Sender { get; set; }

        /// <summary>
        /// The ID tag of a user, or the name of a station when IsStationName is set.
        /// </summary>
        [DataMember]
        public string IdTagOrStationName { get; set; }

        [DataMember]
        public bool IsStationName { get; set; }

        [DataMember]
        public ChargeHistoryBridgeDataKeys DataKey { get; set; }

        [DataMember]
        public object DataValue { get; set; }

        /// <summary>
        /// One charging session of a history.
        /// </summary>
        [Serializable]
        public class HistoryRecord
        {
            /// <summary>
            /// Fields of the consumption plot message (DataValue split at ';'): the ID tag or
            /// station, then local file and web address of each plot; Cnt is their number.
            /// </summary>
            public enum PlotFileInfos
            {
                IdTagOrStationName,
                CurrentMonthFilePath,
                CurrentMonthFileHttpUrl,
                CurrentYearFilePath,
                CurrentYearFileHttpUrl,
                LastMonthFilePath,
                LastMonthFileHttpUrl,
                LastYearFilePath,
                LastYearFileHttpUrl,
                AllYearsFilePath,
                AllYearsFileHttpUrl,
                Cnt
            }

            public string StationId { get; set; }

            public string StationName { get; set; }

            public long ConnectorId { get; set; }

            public long TransactionId { get; set; }

            public string IdTag { get; set; }

            public string User { get; set; }

            /// <summary>
            /// Meter readings in Wh; null when not known.
            /// </summary>
            public long? MeterStart { get; set; }

            public long? MeterEnd { get; set; }

            public long? MeterTransfered { get; set; }

            public DateTime? StartedTimestamp { get; set; }

            public DateTime? FinishedTimestamp { get; set; }

            public string StartedTimestampFormatted { get; set; }

            public string FinishedTimestampFormatted { get; set; }

            /// <summary>
            /// true when the session was charged with solar power only; null when not known.
            /// </summary>
            public bool? PvOnly { get; set; }
        }
    }
}
