/*
 * Maps an application list response with Newtonsoft.Json: FromJson turns the result array into
 * Result elements and keeps totalCount as a string, and the ToJson extension writes it back with
 * the same settings.
 */
namespace Sydefen.ComponentUtils.Chirp.ApplicationsResponse
{
    using System;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;
    using System.Globalization;
    using Newtonsoft.Json.Linq;

    public partial class ApplicationsResponse
    {
        [JsonProperty("result")]
        public Result[] Result { get; set; }

        [JsonProperty("totalCount")]
        public String TotalCount { get; set; }
    }

    public partial class ApplicationsResponse
    {
        public static ApplicationsResponse FromJson(string json) => JsonConvert.DeserializeObject<ApplicationsResponse>(json, Converter.Settings);
    }

    public static class Serialize
    {
        public static string ToJson(this ApplicationsResponse self) => JsonConvert.SerializeObject(self, Converter.Settings);
    }

    internal static class Converter
    {
        /// <summary>
        /// Shared by FromJson and ToJson: $-prefixed metadata gets no special meaning, dates inside
        /// untyped values stay strings, and the ISO converter reads timestamps without an offset as
        /// UTC.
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
