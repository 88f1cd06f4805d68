/*
 * Reply to the charging profiles query. It holds a required status, optional status details and
 * optional customData, and is bound to its request through the base.
 */
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public class GetChargingProfilesResponse : Core.ResponseBase<GetChargingProfilesRequest, GetChargingProfilesResponse>
    {
        [JsonProperty("customData", Required = Required.Default)]
        public CustomData CustomData { get; }

        /// <summary>
        /// Required.Always makes a missing or null status throw on read or write.
        /// </summary>
        [JsonProperty("status", Required = Required.Always)]
        public GetChargingProfileStatus Status { get; set; }

        /// <summary>
        /// Omitted when null and read back as null when absent.
        /// </summary>
        [JsonProperty("statusInfo", NullValueHandling = NullValueHandling.Ignore)]
        public StatusInfo StatusInfo { get; set; }
    
        public GetChargingProfilesResponse(GetChargingProfilesRequest request, Core.Result result) : base(request, result) { }
    }
}
