/*
 * Request for a transaction's status, with an optional transaction id.
 */
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public class GetTransactionStatusRequest : Core.RequestBase<GetTransactionStatusRequest>
    {
        [JsonProperty("customData", Required = Required.Default)]
        public CustomData CustomData { get; }


        /// <summary>
        /// A null id is left out of the output, and a missing key reads back as null.
        /// </summary>
        [JsonProperty("transactionId", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string TransactionId { get; set; }
    }
}
