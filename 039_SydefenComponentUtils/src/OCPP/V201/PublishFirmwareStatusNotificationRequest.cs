using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    /// <summary>
    /// Progress of publishing a firmware, with the locations it is published at.
    /// </summary>
    public class PublishFirmwareStatusNotificationRequest : Core.RequestBase<PublishFirmwareStatusNotificationRequest>
    {
        [JsonProperty("customData", Required = Required.Default)]
        public CustomData CustomData { get; }

        [JsonProperty("status", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        public PublishFirmwareStatus Status { get; set; }

        [JsonProperty("location", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public ICollection<string> Location { get; set; }

        [JsonProperty("requestId", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public int? RequestId { get; set; }
    }
}
