using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    /// <summary>
    /// Reply to the charging needs notification. It holds a required status, optional status
    /// details and optional customData, and is built from the request it answers and a Core.Result.
    /// </summary>
    public class NotifyEVChargingNeedsResponse : Core.ResponseBase<NotifyEVChargingNeedsRequest, NotifyEVChargingNeedsResponse>
    {
        [JsonProperty("customData", Required = Required.Default)]
        public CustomData CustomData { get; }

        [JsonProperty("status", Required = Required.Always)]
        public NotifyEVChargingNeedsStatus Status { get; set; }

        /// <summary>
        /// Omitted when null, so a plain accept-or-reject reply carries only the status.
        /// </summary>
        [JsonProperty("statusInfo", NullValueHandling = NullValueHandling.Ignore)]
        public StatusInfo StatusInfo { get; set; }

        public NotifyEVChargingNeedsResponse(NotifyEVChargingNeedsRequest request, Core.Result result) : base(request, result) { }
    }
}
