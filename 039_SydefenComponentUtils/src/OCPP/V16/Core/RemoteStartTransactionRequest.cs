/*
 * Asks to start a transaction for the required idTag; the charging profile is left out while null.
 */
namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    using global::Newtonsoft.Json;

    public class RemoteStartTransactionRequest : RequestBase<RemoteStartTransactionRequest>
    {
        /// <summary>
        /// ConnectorId is a plain int, so it is always written, as 0 when unset.
        /// </summary>
        [JsonProperty("connectorId", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public int ConnectorId { get; set; }

        [JsonProperty("idTag", Required = Required.Always)]
        public string IdTag { get; set; }

        [JsonProperty("chargingProfile", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public ChargingProfile ChargingProfile { get; set; }
    }
}
