using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    /// <summary>
    /// Asks a local controller to download a firmware and publish it to its charging stations.
    /// </summary>
    public class PublishFirmwareRequest : Core.RequestBase<PublishFirmwareRequest>
    {
        [JsonProperty("customData", Required = Required.Default)]
        public CustomData CustomData { get; }

        [JsonProperty("location", Required = Required.Always)]
        public string Location { get; set; }

        [JsonProperty("retries", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public int? Retries { get; set; }

        [JsonProperty("checksum", Required = Required.Always)]
        public string Checksum { get; set; }

        [JsonProperty("requestId", Required = Required.Always)]
        public int RequestId { get; set; }

        [JsonProperty("retryInterval", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public int? RetryInterval { get; set; }
    }
}
