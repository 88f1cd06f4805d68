/*
 * Maps a gateway list response with Newtonsoft.Json: FromJson fills Result entries with names,
 * timestamps, a location and numeric ids, and the ToJson extension writes them back. TotalCount,
 * OrganizationId and NetworkServerId are read and written through ParseStringConverter from the
 * profile response namespace. Id falls back to GatewayId when no id is present.
 */
namespace Sydefen.ComponentUtils.Chirp.GatewaysResponse
{
    using System;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;
    using System.Globalization;
    using Newtonsoft.Json.Linq;
    using Sydefen.ComponentUtils.Chirp.ProfileResponse;

    public partial class GatewaysResponse
    {
        /// <summary>
        /// Converted by ParseStringConverter rather than the default number handling, as are
        /// OrganizationId and NetworkServerId below.
        /// </summary>
        [JsonProperty("totalCount")]
        [JsonConverter(typeof(ParseStringConverter))]
        public long TotalCount { get; set; }

        [JsonProperty("result")]
        public Result[] Result { get; set; }
    }

    public partial class Result
    {
        /// <summary>
        /// Backing field for Id; when it is null or empty, Id reports GatewayId instead.
        /// </summary>
        private string _Id;

        [JsonProperty("gatewayId")]
        public string GatewayId { get; set; }

        /// <summary>
        /// For {"gatewayId":"a1"} with no id, Id reads "a1", and ToJson then writes "a1" under both
        /// id and gatewayId.
        /// </summary>
        [JsonProperty("id")]
        public string Id { get { if (string.IsNullOrEmpty(_Id)) return GatewayId; return _Id; } set { this._Id = value; } }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("createdAt")]
        public DateTimeOffset? CreatedAt { get; set; }

        [JsonProperty("updatedAt")]
        public DateTimeOffset? UpdatedAt { get; set; }

        [JsonProperty("firstSeenAt")]
        public DateTimeOffset? FirstSeenAt { get; set; }

        [JsonProperty("lastSeenAt")]
        public DateTimeOffset? LastSeenAt { get; set; }

        [JsonProperty("organizationID")]
        [JsonConverter(typeof(ParseStringConverter))]
        public long OrganizationId { get; set; }

        [JsonProperty("networkServerID")]
        [JsonConverter(typeof(ParseStringConverter))]
        public long NetworkServerId { get; set; }

        /// <summary>
        /// Null when the response has no location object.
        /// </summary>
        [JsonProperty("location")]
        public Location Location { get; set; }

        [JsonProperty("networkServerName")]
        public string NetworkServerName { get; set; }
    }

    public partial class Location
    {
        /// <summary>
        /// Latitude and longitude are doubles, while altitude and accuracy are whole numbers.
        /// </summary>
        [JsonProperty("latitude")]
        public double Latitude { get; set; }

        [JsonProperty("longitude")]
        public double Longitude { get; set; }

        [JsonProperty("altitude")]
        public long Altitude { get; set; }

        [JsonProperty("source")]
        public string Source { get; set; }

        [JsonProperty("accuracy")]
        public long Accuracy { get; set; }
    }

    public partial class GatewaysResponse
    {
        public static GatewaysResponse FromJson(string json) => JsonConvert.DeserializeObject<GatewaysResponse>(json, Converter.Settings);
    }

    public static class Serialize
    {
        public static string ToJson(this GatewaysResponse self) => JsonConvert.SerializeObject(self, Converter.Settings);
    }

    internal static class Converter
    {
        /// <summary>
        /// Metadata properties get no special meaning, and timestamps without an offset, such as
        /// createdAt, are assumed to be UTC.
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
