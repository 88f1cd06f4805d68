using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    /// <summary>
    /// Installs a charging profile on an EVSE (0 = the whole station).
    /// </summary>
    public class SetChargingProfileRequest : Core.RequestBase<SetChargingProfileRequest>
    {
        [JsonProperty("customData", Required = Required.Default)]
        public CustomData CustomData { get; }

        [JsonProperty("evseId", Required = Required.Always)]
        public int EvseId { get; set; }

        /// <summary>
        /// The profile as it is sent.
        /// </summary>
        [JsonProperty("chargingProfile", Required = Required.Always)]
        public JObject ChargingProfile { get; set; } = new JObject();
    }
}
