namespace Sydefen.ComponentUtils.OCPP.V16.SmartCharging
{
    using global::System;
    using global::System.Collections.Generic;
    using global::Newtonsoft.Json;
    using global::Newtonsoft.Json.Converters;
    using Sydefen.ComponentUtils.OCPP.V16.Core;

    /// <summary>Reply to GetCompositeScheduleRequest; the schedule is only given when accepted.</summary>
    public class GetCompositeScheduleResponse : ResponseBase<GetCompositeScheduleRequest, GetCompositeScheduleResponse>
    {
        [JsonProperty("status", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        public GetCompositeScheduleResponseStatus Status { get; set; }

        [JsonProperty("connectorId", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public int? ConnectorId { get; set; }

        [JsonProperty("scheduleStart", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public DateTimeOffset? ScheduleStart { get; set; }

        [JsonProperty("chargingSchedule", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public ChargingSchedule ChargingSchedule { get; set; }

        public GetCompositeScheduleResponse(GetCompositeScheduleRequest request, Result result) : base(request, result)
        {
        }

        public GetCompositeScheduleResponse()
        {
        }
    }
}
