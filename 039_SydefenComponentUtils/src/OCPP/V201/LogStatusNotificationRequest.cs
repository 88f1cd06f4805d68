/*
 * Request reporting a log upload status together with the id of the request it belongs to.
 */
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public class LogStatusNotificationRequest : Core.RequestBase<LogStatusNotificationRequest>
    {
        [JsonProperty("customData", Required = Required.Default)]
        public CustomData CustomData { get; }

        [JsonProperty("status", Required = Required.Always)]
        public UploadLogStatus Status { get; set; }

        /// <summary>
        /// Required.Always applies, but an int always holds a value, so an unset id is written as
        /// 0.
        /// </summary>
        [JsonProperty("requestId", Required = Required.Always)]
        public int RequestId { get; set; }
    }
}
