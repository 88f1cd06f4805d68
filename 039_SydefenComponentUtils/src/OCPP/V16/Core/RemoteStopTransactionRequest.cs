/*
 * Asks to stop the transaction whose id is given; transactionId is required and held as a long.
 */
namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    using global::Newtonsoft.Json;

    public class RemoteStopTransactionRequest : RequestBase<RemoteStopTransactionRequest>
    {
        [JsonProperty("transactionId", Required = Required.Always)]
        public long TransactionId { get; set; }
    }
}
