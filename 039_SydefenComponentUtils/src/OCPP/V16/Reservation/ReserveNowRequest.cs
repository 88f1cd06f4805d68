namespace Sydefen.ComponentUtils.OCPP.V16.Reservation
{
    using global::System;
    using global::System.Collections.Generic;
    using global::Newtonsoft.Json;

    /// <summary>Reserves a connector for an identifier until the expiry date.</summary>
    public class ReserveNowRequest : RequestBase<ReserveNowRequest>
    {
        [JsonProperty("connectorId", Required = Required.Always)]
        public int ConnectorId { get; set; }

        [JsonProperty("expiryDate", Required = Required.Always)]
        public DateTime ExpiryDate { get; set; }

        [JsonProperty("idTag", Required = Required.Always)]
        public string IdTag { get; set; }

        [JsonProperty("parentIdTag", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string ParentIdTag { get; set; }

        [JsonProperty("reservationId", Required = Required.Always)]
        public int ReservationId { get; set; }
    }
}
