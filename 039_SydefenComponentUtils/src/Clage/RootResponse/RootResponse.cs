/*
 * Json.NET model of the root reply that Init fetches to check the connection. Only Server.Name
 * affects the result. The Services list describes the service entries the server reports. Nullable
 * values stay null when a key is missing, and FromJson and ToJson use the Converter settings
 * declared at the end.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Sydefen.ComponentUtils.Clage.RootResponse
{
    public partial class RootResponse
    {
        [JsonProperty("version")]
        public string Version { get; set; }

        [JsonProperty("error")]
        public long? Error { get; set; }

        [JsonProperty("time")]
        public long? Time { get; set; }

        [JsonProperty("success")]
        public bool? Success { get; set; }

        /// <summary>
        /// Each entry may hold any mix of the service keys below. A key the entry lacks stays null.
        /// </summary>
        [JsonProperty("services")]
        public List<Service> Services { get; set; }

        /// <summary>
        /// Init reports success only when this object and its Name are both non-null, and returns
        /// that Name to its caller.
        /// </summary>
        [JsonProperty("server")]
        public Server Server { get; set; }
    }

    public partial class Server
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("channel")]
        public long? Channel { get; set; }

        [JsonProperty("address")]
        public long? Address { get; set; }

        [JsonProperty("version")]
        public string Version { get; set; }

        [JsonProperty("iot")]
        public Iot Iot { get; set; }
    }

    public partial class Iot
    {
        [JsonProperty("state")]
        public string State { get; set; }
    }

    public partial class Service
    {
        /// <summary>
        /// With NullValueHandling.Ignore, a null value is left out when written back with ToJson,
        /// and a JSON null is skipped when read.
        /// </summary>
        [JsonProperty("deviceList", NullValueHandling = NullValueHandling.Ignore)]
        public string DeviceList { get; set; }

        [JsonProperty("deviceStatus", NullValueHandling = NullValueHandling.Ignore)]
        public string DeviceStatus { get; set; }

        [JsonProperty("deviceSetpoint", NullValueHandling = NullValueHandling.Ignore)]
        public string DeviceSetpoint { get; set; }

        [JsonProperty("deviceSetup", NullValueHandling = NullValueHandling.Ignore)]
        public string DeviceSetup { get; set; }

        [JsonProperty("deviceLogs", NullValueHandling = NullValueHandling.Ignore)]
        public string DeviceLogs { get; set; }

        [JsonProperty("fileList", NullValueHandling = NullValueHandling.Ignore)]
        public string FileList { get; set; }

        [JsonProperty("timerList", NullValueHandling = NullValueHandling.Ignore)]
        public string TimerList { get; set; }
    }

    public partial class RootResponse
    {
        /// <summary>
        /// Returns null for the JSON literal null, which Init treats as failure through its null
        /// check, and throws on malformed text.
        /// </summary>
        public static RootResponse FromJson(string json) => JsonConvert.DeserializeObject<RootResponse>(json, Converter.Settings);
    }

    public static class Serialize
    {
        public static string ToJson(this RootResponse self) => JsonConvert.SerializeObject(self, Converter.Settings);
    }

    internal static class Converter
    {
        /// <summary>
        /// Uses the same settings as the other response models, so date-like strings such as
        /// version values stay plain strings.
        /// </summary>
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
            DateParseHandling = DateParseHandling.None,
            Converters = {
                new IsoDateTimeConverter { DateTimeStyles = DateTimeStyles.AssumeUniversal }
            }
        };
    }
}
