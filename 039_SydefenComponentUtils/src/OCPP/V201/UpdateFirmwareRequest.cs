using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    /// <summary>
    /// Asks the charging station to download and install a firmware.
    /// </summary>
    public class UpdateFirmwareRequest : Core.RequestBase<UpdateFirmwareRequest>
    {
        [JsonProperty("customData", Required = Required.Default)]
        public CustomData CustomData { get; }

        [JsonProperty("retries", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public int? Retries { get; set; }

        [JsonProperty("retryInterval", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public int? RetryInterval { get; set; }

        [JsonProperty("requestId", Required = Required.Always)]
        public int RequestId { get; set; }

        [JsonProperty("firmware", Required = Required.Always)]
        public Firmware Firmware { get; set; } = new Firmware();
    }
}
