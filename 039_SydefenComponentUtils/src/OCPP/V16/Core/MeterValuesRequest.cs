/*
 * Meter readings for one connector. The required connectorId and meterValue are always serialized,
 * and transactionId is optional in the schema.
 */
namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    using global::System.Collections.Generic;
    using global::System.Collections.ObjectModel;
    using global::Newtonsoft.Json;
    using global::Newtonsoft.Json.Converters;

    public class MeterValuesRequest : RequestBase<MeterValuesRequest>
    {
        public MeterValuesRequest()
        {
            // Starting with an empty collection keeps the required meterValue non-null, which
            // Required.Always demands; a new request therefore writes an empty array.
            this.MeterValue = new Collection<MeterValue>();
        }

        [JsonProperty("connectorId", Required = Required.Always)]
        public int ConnectorId { get; set; }

        /// <summary>
        /// A plain long is never null, so NullValueHandling.Ignore never drops it and 0 is written
        /// when unset.
        /// </summary>
        [JsonProperty("transactionId", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public long TransactionId { get; set; }

        [JsonProperty("meterValue", Required = Required.Always)]
        public ICollection<MeterValue> MeterValue { get; set; }
    }
}
