namespace Sydefen.ComponentUtils.Clage.DeviceStateResponse
{
    using Newtonsoft.Json;
    using System.Collections.Generic;
    using System.Globalization;
    using Newtonsoft.Json.Converters;

    /// <summary>
    /// Top-level state reply from the gateway. Success, Error and Cached are nullable, so a missing
    /// field reads as null, not as false or zero.
    /// </summary>
    public class DeviceStateResponse
    {
        [JsonProperty("version")]
        public string Version { get; set; }

        [JsonProperty("error")]
        public long? Error { get; set; }

        [JsonProperty("time")]
        public long? Time { get; set; }

        [JsonProperty("success")]
        public bool? Success { get; set; }

        [JsonProperty("cached")]
        public bool? Cached { get; set; }

        [JsonProperty("devices")]
        public List<Device> Devices { get; set; }

        /// <summary>
        /// Returns null for the JSON text "null"; malformed JSON throws from Json.NET instead of
        /// returning a partial object.
        /// </summary>
        public static DeviceStateResponse FromJson(string json) => JsonConvert.DeserializeObject<DeviceStateResponse>(json, Converter.Settings);
    }

    /// <summary>
    /// Current state of one device. Status maps state names to integer values; a non-integer value
    /// in the reply makes deserialization throw.
    /// </summary>
    public class Device
    {
        /// <summary>
        /// Device ID as printed on the turbo
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// Bus-ID
        /// </summary>
        [JsonProperty("busId")]
        public long? BusId { get; set; }

        /// <summary>
        /// Friendly name of the device, if configured
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// Last known connection-state of the device
        /// </summary>
        [JsonProperty("connected")]
        public bool? Connected { get; set; }

        /// <summary>
        /// The signal-strength (ZigBee)
        /// </summary>
        [JsonProperty("signal")]
        public long? Signal { get; set; }

        /// <summary>
        /// Last known RSSI value (ZigBee)
        /// </summary>
        [JsonProperty("rssi")]
        public long? Rssi { get; set; }

        /// <summary>
        /// Last known LQI value (ZigBee)
        /// </summary>
        [JsonProperty("lqi")]
        public long? Lqi { get; set; }

        /// <summary>
        /// A dictionary containing the devices current state
        /// </summary>
        [JsonProperty("status")]
        public Dictionary<string, long> Status { get; set; }
    }



    public static class Serialize
    {
        /// <summary>
        /// Uses the same settings as reading, so written output matches the shape that was read.
        /// </summary>
        public static string ToJson(this DeviceStateResponse self) => JsonConvert.SerializeObject(self, Converter.Settings);
    }

    static class Converter
    {
        /// <summary>
        /// Date-like strings stay plain strings and "$"-prefixed metadata is ignored, so incoming
        /// content never selects the type that gets created.
        /// </summary>
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
            DateParseHandling = DateParseHandling.None,
            Converters =
            {
                new IsoDateTimeConverter {  DateTimeStyles = DateTimeStyles.AssumeUniversal }
            }
        };
    }
}
