using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    /// <summary>
    /// Reply to the event notification; it declares just optional customData and forwards the
    /// request and result to the base.
    /// </summary>
    public class NotifyEventResponse : Core.ResponseBase<NotifyEventRequest, NotifyEventResponse>
    {
        [JsonProperty("customData", Required = Required.Default)]
        public CustomData CustomData { get; }

        public NotifyEventResponse(NotifyEventRequest request, Core.Result result) : base(request, result) { }
    }
}
