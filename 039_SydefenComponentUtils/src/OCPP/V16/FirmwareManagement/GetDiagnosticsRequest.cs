namespace Sydefen.ComponentUtils.OCPP.V16.FirmwareManagement
{
    using global::System;
    using global::System.Collections.Generic;
    using global::Newtonsoft.Json;

    /// <summary>Asks the charge point to upload its diagnostics to a location.</summary>
    public class GetDiagnosticsRequest : RequestBase<GetDiagnosticsRequest>
    {
        [JsonProperty("location", Required = Required.Always)]
        public Uri Location { get; set; }

        [JsonProperty("retries", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public int? Retries { get; set; }

        [JsonProperty("retryInterval", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public int? RetryInterval { get; set; }

        [JsonProperty("startTime", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? StartTime { get; set; }

        [JsonProperty("stopTime", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? StopTime { get; set; }
    }
}
