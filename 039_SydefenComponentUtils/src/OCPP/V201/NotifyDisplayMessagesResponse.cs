using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    /// <summary>
    /// Reply to the display messages notification; it declares no field but optional customData and
    /// hands the request and result to the base.
    /// </summary>
    public class NotifyDisplayMessagesResponse : Core.ResponseBase<NotifyDisplayMessagesRequest, NotifyDisplayMessagesResponse>
    {
        [JsonProperty("customData", Required = Required.Default)]
        public CustomData CustomData { get; }

        public NotifyDisplayMessagesResponse(NotifyDisplayMessagesRequest request, Core.Result result) : base(request, result) { }
    }
}
