namespace Sydefen.ComponentUtils.OCPP.V16.RemoteTrigger
{
    using global::Newtonsoft.Json;
    using global::Newtonsoft.Json.Converters;

    /// <summary>Reply to TriggerMessageRequest.</summary>
    public class TriggerMessageResponse : ResponseBase<TriggerMessageRequest, TriggerMessageResponse>
    {
        [JsonProperty("status", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        public TriggerMessageResponseStatus Status { get; set; }

        public TriggerMessageResponse(TriggerMessageRequest request, Result result) : base(request, result)
        {
        }

        public TriggerMessageResponse()
        {
        }
    }
}
