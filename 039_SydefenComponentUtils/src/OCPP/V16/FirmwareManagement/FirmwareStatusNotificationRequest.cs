namespace Sydefen.ComponentUtils.OCPP.V16.FirmwareManagement
{
    using global::Newtonsoft.Json;
    using global::Newtonsoft.Json.Converters;

    /// <summary>Progress of a firmware update.</summary>
    public class FirmwareStatusNotificationRequest : RequestBase<FirmwareStatusNotificationRequest>
    {
        [JsonProperty("status", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        public FirmwareStatusNotificationRequestStatus Status { get; set; }
    }
}
