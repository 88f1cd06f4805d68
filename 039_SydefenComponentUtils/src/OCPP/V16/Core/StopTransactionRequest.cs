/*
 * Sent to end a transaction, with the required meterStop, timestamp and transactionId. The
 * optional idTag, reason and sampled transaction data are also carried.
 */
namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Collections.ObjectModel;
    using global::System.Runtime.Serialization;
    using global::Newtonsoft.Json;
    using global::Newtonsoft.Json.Converters;

    public class StopTransactionRequest : RequestBase<StopTransactionRequest>
    {
        public StopTransactionRequest()
        {
            // The collection starts empty, so transactionData is written as an empty array; it is
            // omitted only if set to null.
            this.TransactionData = new Collection<TransactionData>();
        }

        [JsonProperty("idTag", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string IdTag { get; set; }

        [JsonProperty("meterStop", Required = Required.Always)]
        public int MeterStop { get; set; }

        [JsonProperty("timestamp", Required = Required.Always)]
        public DateTimeOffset Timestamp { get; set; }

        [JsonProperty("transactionId", Required = Required.Always)]
        public long TransactionId { get; set; }

        /// <summary>
        /// A non-nullable enum, so it is always written by name and holds the enum's zero value
        /// when not set.
        /// </summary>
        [JsonProperty("reason", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(StringEnumConverter))]
        public StopTransactionRequestReason Reason { get; set; }

        [JsonProperty("transactionData", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public ICollection<TransactionData> TransactionData { get; set; }
    }
}
