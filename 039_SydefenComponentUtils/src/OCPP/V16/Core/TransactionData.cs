/*
 * One timestamped group of sampled values, used as an element of
 * StopTransactionRequest.TransactionData. Both its keys are required.
 */
namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    using global::Newtonsoft.Json;
    using global::System;
    using global::System.CodeDom.Compiler;
    using global::System.Collections.Generic;
    using global::System.Collections.ObjectModel;
    using global::System.ComponentModel;
    using global::System.Diagnostics;
    using global::System.Linq;
    using global::System.Text.RegularExpressions;
    using global::System.Threading;
    using global::System.Threading.Tasks;

    /// <summary>Transaction data of <see cref="StopTransactionRequest" />; contains data that was sampled during the time of the transaction.</summary>
    public class TransactionData
    {
        public TransactionData()
        {
            // Starting with an empty collection keeps the required sampledValue non-null, so a new
            // instance serializes it as an empty array, not a null that Required.Always rejects.
            this.SampledValue = new Collection<SampledValue>();
        }

        [JsonProperty("timestamp", Required = Required.Always)]
        public DateTimeOffset Timestamp { get; set; }

        [JsonProperty("sampledValue", Required = Required.Always)]
        public ICollection<SampledValue> SampledValue { get; set; }
    }
}
