/*
 * Maps an organization list response with Newtonsoft.Json: FromJson turns the result array into
 * Result elements and keeps totalCount as a string, and the ToJson extension writes it back with
 * the same settings.
 */
namespace Sydefen.ComponentUtils.Chirp.OrganizationsResponse
{
    using System;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;
    using System.Globalization;
    using Newtonsoft.Json.Linq;

    public partial class OrganizationsResponse
    {
        [JsonProperty("result")]
        public Result[] Result { get; set; }

        /// <summary>
        /// Declared as a string, so Newtonsoft stores the text of either a quoted or a bare numeric
        /// count.
        /// </summary>
        [JsonProperty("totalCount")]
        public String TotalCount { get; set; }
    }

    public partial class OrganizationsResponse
    {
        public static OrganizationsResponse FromJson(string json) => JsonConvert.DeserializeObject<OrganizationsResponse>(json, Converter.Settings);
    }

    public static class Serialize
    {
        public static string ToJson(this OrganizationsResponse self) => JsonConvert.SerializeObject(self, Converter.Settings);
    }

    internal static class Converter
    {
        /// <summary>
        /// Metadata properties get no special meaning, untyped date text is not parsed, and
        /// timestamps without an offset are treated as UTC.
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
