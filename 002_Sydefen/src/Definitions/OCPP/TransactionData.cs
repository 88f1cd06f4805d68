using System;

namespace Sydefen.Definitions.OCPP
{
    /// <summary>
    /// One charging transaction of a connector as the OCPP component keeps it: id, identifier and
    /// user, start and end (as the station reports them and as measured here) and the meter
    /// readings in Wh.
    /// </summary>
    [Serializable]
    public class TransactionData
    {
        public long TransactionId { get; set; } = -1;

        public int ConnectorId { get; set; }

        public string IdTag { get; set; } = "";

        public string User { get; set; } = "";

        public DateTimeOffset? Started { get; set; }

        public DateTimeOffset? StartedSelfMeassured { get; set; }

        public DateTimeOffset? Endet { get; set; }

        public DateTimeOffset? EndetSelfMeassured { get; set; }

        public int MeterStart { get; set; } = -1;

        public int MeterEnd { get; set; } = -1;

        /// <summary>
        /// Energy charged in Wh: MeterEnd - MeterStart, -1 while either reading is missing.
        /// </summary>
        public int MeterTransfered
        {
            get { return (MeterStart < 0 || MeterEnd < 0) ? -1 : MeterEnd - MeterStart; }
        }
    }
}
