namespace Sydefen.ComponentUtils.OCPP.V16.ListManagement
{
    using global::Newtonsoft.Json;
    using global::Newtonsoft.Json.Converters;

    /// <summary>Reply to SendLocalListRequest.</summary>
    public class SendLocalListResponse : ResponseBase<SendLocalListRequest, SendLocalListResponse>
    {
        [JsonProperty("status", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        public SendLocalListResponseStatus Status { get; set; }

        public SendLocalListResponse(SendLocalListRequest request, Result result) : base(request, result)
        {
        }

        public SendLocalListResponse()
        {
        }
    }
}
