/*
 * Maps gateway statistics with Newtonsoft.Json: FromJson turns the result array into Result
 * entries, each with packet counters and a timestamp, and the ToJson extension writes them back
 * with the same settings.
 */
namespace Sydefen.ComponentUtils.Chirp.GatewayStatisticsResponse
{
    using System;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;
    using System.Globalization;
    using Newtonsoft.Json.Linq;

    public partial class GatewayStatisticsResponse
    {
        [JsonProperty("result")]
        public Result[] Result { get; set; }
    }

    public partial class Result
    {
        /// <summary>
        /// The counters are non-nullable longs, so a JSON null in any of them makes deserialization
        /// throw, unlike the nullable Timestamp.
        /// </summary>
        [JsonProperty("rxPacketsReceived")]
        public long RxPacketsReceived { get; set; }

        [JsonProperty("rxPacketsReceivedOK")]
        public long RxPacketsReceivedOk { get; set; }

        /// <summary>
        /// Null when the entry has no timestamp; a value without an offset is taken as UTC.
        /// </summary>
        [JsonProperty("timestamp")]
        public DateTimeOffset? Timestamp { get; set; }

        [JsonProperty("txPacketsEmitted")]
        public long TxPacketsEmitted { get; set; }

        [JsonProperty("txPacketsReceived")]
        public long TxPacketsReceived { get; set; }
    }

    public partial class GatewayStatisticsResponse
    {
        public static GatewayStatisticsResponse FromJson(string json) => JsonConvert.DeserializeObject<GatewayStatisticsResponse>(json, Converter.Settings);
    }

    public static class Serialize
    {
        public static string ToJson(this GatewayStatisticsResponse self) => JsonConvert.SerializeObject(self, Converter.Settings);
    }

    internal static class Converter
    {
        /// <summary>
        /// The same settings drive both directions, so a round trip keeps offset handling
        /// consistent.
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
