/*
 * Sent to begin a transaction on a connector. connectorId, idTag, meterStart and timestamp are
 * required.
 */
namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    using global::System;
    using global::System.Collections.Generic;
    using global::Newtonsoft.Json;
    using global::Newtonsoft.Json.Converters;

    public class StartTransactionRequest : RequestBase<StartTransactionRequest>
    {
        [JsonProperty("connectorId", Required = Required.Always)]
        public int ConnectorId { get; set; }

        [JsonProperty("idTag", Required = Required.Always)]
        public string IdTag { get; set; }

        [JsonProperty("meterStart", Required = Required.Always)]
        public int MeterStart { get; set; }

        /// <summary>
        /// ReservationId is a plain int, so NullValueHandling.Ignore never omits it and 0 is
        /// written when no reservation was set.
        /// </summary>
        [JsonProperty("reservationId", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public int ReservationId { get; set; }

        [JsonProperty("timestamp", Required = Required.Always)]
        public DateTimeOffset Timestamp { get; set; }
    }
}
