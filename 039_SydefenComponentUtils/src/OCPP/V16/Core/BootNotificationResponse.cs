namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    using global::System;
    using global::System.Collections.Generic;
    using global::Newtonsoft.Json;
    using global::Newtonsoft.Json.Converters;

    /// <summary>Reply to BootNotificationRequest: registration status, the central system's time and the heartbeat interval in seconds.</summary>
    public class BootNotificationResponse : ResponseBase<BootNotificationRequest, BootNotificationResponse>
    {
        [JsonProperty("status", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        public BootNotificationResponseStatus Status { get; set; }

        [JsonProperty("currentTime", Required = Required.Always)]
        public DateTime CurrentTime { get; set; }

        [JsonProperty("interval", Required = Required.Always)]
        public int Interval { get; set; }

        public BootNotificationResponse(BootNotificationRequest request, Result result) : base(request, result)
        {
        }

        public BootNotificationResponse()
        {
        }
    }
}
