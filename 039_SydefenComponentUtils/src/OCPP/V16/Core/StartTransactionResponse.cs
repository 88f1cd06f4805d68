/*
 * Reply to StartTransactionRequest carrying the assigned transactionId and the status of the
 * idTag.
 */
namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    using global::System.Runtime.Serialization;
    using global::Newtonsoft.Json;
    using global::Newtonsoft.Json.Converters;

    /// <summary>Response to request for starting a transaction.</summary>
    public class StartTransactionResponse : ResponseBase<StartTransactionRequest, StartTransactionResponse>
    {
        [JsonProperty("transactionId", Required = Required.Always)]
        public long TransactionId { get; set; }

        /// <summary>
        /// Initialised to a new IdTagInfo so the required idTagInfo is never null; its Status keeps
        /// the enum default until set.
        /// </summary>
        [JsonProperty("idTagInfo", Required = Required.Always)]
        public IdTagInfo IdTagInfo { get; set; } = new IdTagInfo();

        public StartTransactionResponse(StartTransactionRequest request, Result result) : base(request, result)
        {
        }

        public StartTransactionResponse()
        {
        }
    }
}
