/*
 * Reads a JSON error reply into a list of Error records through Newtonsoft.Json, using one shared
 * settings object. The settings keep date-like text as plain strings and skip metadata properties
 * such as "$type".
 */
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Sydefen.ComponentUtils.Husqvarna.CommandErrorResponse
{
    /// <summary>
    /// The reply to a refused action: its errors, each with status, code, title and detail.
    /// </summary>
    public class CommandErrorResponse
    {
        /// <summary>
        /// Starts as an empty list, so a reply without an "errors" key still yields a usable, empty
        /// collection.
        /// </summary>
        [JsonProperty("errors")]
        public List<Error> Errors { get; set; } = new List<Error>();

        /// <summary>
        /// All parsing goes through Converter.Settings, so changes there affect every reply.
        /// </summary>
        public static CommandErrorResponse FromJson(string json) => JsonConvert.DeserializeObject<CommandErrorResponse>(json, Converter.Settings);
    }

    public class Error
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("detail")]
        public string Detail { get; set; }
    }

    internal static class Converter
    {
        /// <summary>
        /// DateParseHandling.None leaves timestamps inside string fields unchanged. The ISO
        /// converter only acts on DateTime members, and the shown classes have none.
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
