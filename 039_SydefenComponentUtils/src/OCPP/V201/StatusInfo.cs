using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    /// <summary>
    /// More information about the status of a response: a predefined reason code and free text.
    /// </summary>
    public class StatusInfo
    {
        [JsonProperty("customData", Required = Required.Default)]
        public CustomData CustomData { get; }

        [JsonProperty("reasonCode", Required = Required.Always)]
        public string ReasonCode { get; set; }

        [JsonProperty("additionalInfo", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string AdditionalInfo { get; set; }
    }
}
