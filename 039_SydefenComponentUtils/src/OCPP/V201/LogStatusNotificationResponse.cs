/*
 * Reply to the log status notification; it declares no field but optional customData.
 */
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public class LogStatusNotificationResponse : Core.ResponseBase<LogStatusNotificationRequest, LogStatusNotificationResponse>
    {
        [JsonProperty("customData", Required = Required.Default)]
        public CustomData CustomData { get; }

        /// <summary>
        /// Passes the answered request and the Core.Result to the base unchanged.
        /// </summary>
        public LogStatusNotificationResponse(LogStatusNotificationRequest request, Core.Result result) : base(request, result) { }
    }
}
