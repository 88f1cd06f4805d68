namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    using global::Newtonsoft.Json;
    using global::Newtonsoft.Json.Converters;

    /// <summary>Reply to DataTransferRequest.</summary>
    public class DataTransferResponse : ResponseBase<DataTransferRequest, DataTransferResponse>
    {
        [JsonProperty("status", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        public DataTransferResponseStatus Status { get; set; }

        [JsonProperty("data", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Data { get; set; }

        public DataTransferResponse(DataTransferRequest request, Result result) : base(request, result)
        {
        }

        public DataTransferResponse()
        {
        }
    }
}
