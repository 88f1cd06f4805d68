using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    /// <summary>
    /// Asks for the charging profiles installed; the station answers with ReportChargingProfiles under the request id.
    /// </summary>
    public class GetChargingProfilesRequest : Core.RequestBase<GetChargingProfilesRequest>
    {
        [JsonProperty("customData", Required = Required.Default)]
        public CustomData CustomData { get; }

        [JsonProperty("requestId", Required = Required.Always)]
        public int RequestId { get; set; }

        [JsonProperty("evseId", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public int? EvseId { get; set; }
    }
}
