using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    /// <summary>
    /// The charging profiles asked for under the request id, per EVSE and source.
    /// </summary>
    public class ReportChargingProfilesRequest : Core.RequestBase<ReportChargingProfilesRequest>
    {
        [JsonProperty("customData", Required = Required.Default)]
        public CustomData CustomData { get; }

        [JsonProperty("requestId", Required = Required.Always)]
        public int RequestId { get; set; }

        [JsonProperty("chargingLimitSource", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        public ChargingLimitSource ChargingLimitSource { get; set; }

        [JsonProperty("tbc", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public bool Tbc { get; set; }

        [JsonProperty("evseId", Required = Required.Always)]
        public int EvseId { get; set; }

        /// <summary>
        /// The profiles as they came.
        /// </summary>
        [JsonProperty("chargingProfile", Required = Required.Always)]
        public JArray ChargingProfile { get; set; } = new JArray();
    }
}
