using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    /// <summary>
    /// Reply to the charging profiles report; it declares no field but optional customData and
    /// hands the request and result to the base.
    /// </summary>
    public class ReportChargingProfilesResponse : Core.ResponseBase<ReportChargingProfilesRequest, ReportChargingProfilesResponse>
    {
        [JsonProperty("customData", Required = Required.Default)]
        public CustomData CustomData { get; }

        public ReportChargingProfilesResponse(ReportChargingProfilesRequest request, Core.Result result) : base(request, result) { }
    }
}
