/*
 * Request reporting a firmware status, with an optional request id and customData.
 */
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public class FirmwareStatusNotificationRequest : Core.RequestBase<FirmwareStatusNotificationRequest>
    {
        [JsonProperty("customData", Required = Required.Default)]
        public CustomData CustomData { get; }
        /// <summary>
        /// Required.Always makes Newtonsoft throw if this key is missing or null, both when reading
        /// and when writing.
        /// </summary>
        [JsonProperty("status", Required = Required.Always)]
        public FirmwareStatus Status { get; set; }
        /// <summary>
        /// Required.Default lets the key be absent on read. As an int it is never null, so it is
        /// written every time, as 0 when unset.
        /// </summary>
        [JsonProperty("requestId", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public int RequestId { get; set; }
    }
}
