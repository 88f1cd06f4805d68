/*
 * Turns the JSON reply of the user-session login into a UserStructure holding the session id, and
 * the sites and networks keyed by id, and can write it back as JSON. Both directions use
 * Converter.Settings, so reading and writing follow the same rules.
 */
namespace Sydefen.ComponentUtils.Casambi.UserStructure
{
    using System;
    using System.Collections.Generic;

    using System.Globalization;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    /// <summary>
    /// Authenticates our session/account, fetches network list and roles, and stores them in a long-lived session.
    /// </summary>
    public class UserStructure
    {
        /// <summary>
        /// After a successful parse, Functions.GetStructureUserSession copies this value into
        /// connection.SessionToken.
        /// </summary>
        [JsonProperty("sessionId")]
        public string SessionId { get; set; }

        [JsonProperty("sites")]
        public Dictionary<string, Site> Sites { get; set; }

        [JsonProperty("networks")]
        public Dictionary<string, NetworksStructure.Network> Networks { get; set; }

        /// <summary>
        /// Gives null for the JSON literal null. Malformed JSON throws a Json.NET exception.
        /// </summary>
        public static UserStructure FromJson(string json) => JsonConvert.DeserializeObject<UserStructure>(json, Converter.Settings);
    }

    public class Site
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("address")]
        public string Address { get; set; }

        [JsonProperty("role")]
        public string Role { get; set; }

        /// <summary>
        /// Networks listed under this site use the same Network type as the top-level Networks map.
        /// </summary>
        [JsonProperty("networks")]
        public Dictionary<string, NetworksStructure.Network> Networks { get; set; }
    }

    public static class Serialize
    {
        public static string ToJson(this UserStructure self) => JsonConvert.SerializeObject(self, Converter.Settings);
    }

    internal static class Converter
    {
        /// <summary>
        /// Ignores $-prefixed metadata properties and leaves date-like strings as plain strings.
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
