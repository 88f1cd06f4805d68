using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    /// <summary>
    /// A component of the device model, by name and instance, optionally of one EVSE.
    /// </summary>
    public class Component
    {
        [JsonProperty("customData", Required = Required.Default)]
        public CustomData CustomData { get; }

        [JsonProperty("name", Required = Required.Always)]
        public string Name { get; set; }

        [JsonProperty("instance", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Instance { get; set; }

        [JsonProperty("evse", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public EVSE Evse { get; set; }
    }
}
