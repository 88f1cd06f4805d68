using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    /// <summary>
    /// The running cost of a transaction, sent to the charging station.
    /// </summary>
    public class CostUpdatedRequest : Core.RequestBase<CostUpdatedRequest>
    {
        [JsonProperty("customData", Required = Required.Default)]
        public CustomData CustomData { get; }

        [JsonProperty("totalCost", Required = Required.Always)]
        public decimal TotalCost { get; set; }

        [JsonProperty("transactionId", Required = Required.Always)]
        public string TransactionId { get; set; }
    }
}
