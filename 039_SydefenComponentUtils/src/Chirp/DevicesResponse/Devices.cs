/*
 * Maps a device list response with Newtonsoft.Json: FromJson turns the result array into
 * DeviceData records with names, identifiers, profile and battery status, and the ToJson extension
 * writes them back using the same serializer settings.
 */
namespace Sydefen.ComponentUtils.Chirp.DevicesResponse
{
    using System;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;
    using System.Globalization;
    using Newtonsoft.Json.Linq;

	public partial class DevicesResponse
    {
        [JsonProperty("result")]
        public DeviceData[] Result { get; set; }

        /// <summary>
        /// Declared as a string, so Newtonsoft stores the text of either a quoted or a bare numeric
        /// count.
        /// </summary>
        [JsonProperty("totalCount")]
        public String TotalCount { get; set; }
    }

    public partial class DeviceData
    {
        [JsonProperty("applicationID")]
        public string ApplicationId { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("devEUI")]
        public string DevEui { get; set; }

        [JsonProperty("deviceProfileID")]
        public string DeviceProfileId { get; set; }

        [JsonProperty("deviceProfileName")]
        public string DeviceProfileName { get; set; }

        /// <summary>
        /// A non-nullable long, so a JSON null here makes deserialization throw, whereas a missing
        /// property just leaves it at zero.
        /// </summary>
        [JsonProperty("deviceStatusBattery")]
        public long DeviceStatusBattery { get; set; }

        [JsonProperty("deviceStatusBatteryLevel")]
        public float DeviceStatusBatteryLevel { get; set; }

        [JsonProperty("deviceStatusBatteryLevelUnavailable")]
        public bool DeviceStatusBatteryLevelUnavailable { get; set; }

        [JsonProperty("deviceStatusExternalPowerSource")]
        public bool DeviceStatusExternalPowerSource { get; set; }

        [JsonProperty("deviceStatusMargin")]
        public long DeviceStatusMargin { get; set; }

        /// <summary>
        /// Nullable, so a null or missing lastSeenAt gives null; a timestamp without an offset is
        /// read as UTC through the converter settings.
        /// </summary>
        [JsonProperty("lastSeenAt")]
        public DateTimeOffset? LastSeenAt { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }

    public partial class DevicesResponse
    {
        public static DevicesResponse FromJson(string json) => JsonConvert.DeserializeObject<DevicesResponse>(json, Converter.Settings);
    }

    public static class Serialize
    {
        public static string ToJson(this DevicesResponse self) => JsonConvert.SerializeObject(self, Converter.Settings);
    }

    internal static class Converter
    {
        /// <summary>
        /// Metadata properties get no special meaning, untyped date text is not parsed, and
        /// timestamps lacking an offset are assumed to be UTC.
        /// </summary>
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
            DateParseHandling = DateParseHandling.None,
            Converters =
            {
                new IsoDateTimeConverter { DateTimeStyles = DateTimeStyles.AssumeUniversal }
            }
        };
    }
}
