/*
 * Asks for the given connector to be unlocked; connectorId is the only field and is required.
 */
namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    using global::Newtonsoft.Json;
    using global::Newtonsoft.Json.Converters;

    public class UnlockConnectorRequest : RequestBase<UnlockConnectorRequest>
    {
        [JsonProperty("connectorId", Required = Required.Always)]
        public int ConnectorId { get; set; }
    }
}
