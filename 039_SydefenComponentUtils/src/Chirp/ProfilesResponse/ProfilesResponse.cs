/*
 * JSON model for a page of device profiles, with the total count and one summary per profile, plus
 * FromJson and ToJson helpers that use this namespace's settings.
 */
using System;

using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Sydefen.ComponentUtils.Chirp.ProfileResponse;

namespace Sydefen.ComponentUtils.Chirp.ProfilesResponse
{
    public class ProfilesResponse
    {
        /// <summary>
        /// totalCount arrives as a string and is converted by the ParseStringConverter from the
        /// ProfileResponse namespace, which this namespace imports.
        /// </summary>
        [JsonProperty("totalCount")]
        [JsonConverter(typeof(ParseStringConverter))]
        public long TotalCount { get; set; }

        [JsonProperty("result")]
        public ProfilesResponseResult[] Result { get; set; }

		public static ProfilesResponse FromJson(string json) => JsonConvert.DeserializeObject<ProfilesResponse>(json, Converter.Settings);
	}

    public class ProfilesResponseResult
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("organizationID")]
        [JsonConverter(typeof(ParseStringConverter))]
        public long OrganizationId { get; set; }

        [JsonProperty("networkServerID")]
        [JsonConverter(typeof(ParseStringConverter))]
        public long NetworkServerId { get; set; }

        [JsonProperty("createdAt")]
        public DateTimeOffset? CreatedAt { get; set; }

        [JsonProperty("updatedAt")]
        public DateTimeOffset? UpdatedAt { get; set; }

        [JsonProperty("networkServerName")]
        public string NetworkServerName { get; set; }
    }

    public static class Serialize
    {
        public static string ToJson(this ProfilesResponse self) => JsonConvert.SerializeObject(self, Converter.Settings);
    }

    /// <summary>
    /// Same settings as in ProfileResponse: metadata keys are not read as metadata, and date
    /// strings are left to the ISO converter, which assumes UTC when no offset is given.
    /// </summary>
    internal static class Converter
    {
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
            DateParseHandling = DateParseHandling.None,
            Converters =
            {
                new IsoDateTimeConverter { DateTimeStyles = DateTimeStyles.AssumeUniversal }
            },
        };
    }
}
