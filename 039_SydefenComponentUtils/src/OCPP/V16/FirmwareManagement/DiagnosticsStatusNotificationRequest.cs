namespace Sydefen.ComponentUtils.OCPP.V16.FirmwareManagement
{
    using global::Newtonsoft.Json;
    using global::Newtonsoft.Json.Converters;

    /// <summary>Progress of a diagnostics upload.</summary>
    public class DiagnosticsStatusNotificationRequest : RequestBase<DiagnosticsStatusNotificationRequest>
    {
        [JsonProperty("status", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        public DiagnosticsStatusNotificationRequestStatus Status { get; set; }
    }
}
