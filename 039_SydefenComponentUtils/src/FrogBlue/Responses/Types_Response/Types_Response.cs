/*
 * Deserializes a {"types":[...]} reply into TypesResponse.Types with Newtonsoft.Json, and
 * serializes it back through the ToJson extension. Both directions use the Converter settings
 * below.
 */
namespace Sydefen.ComponentUtils.FrogBlue.Responses.Types_Response
{
    using System;
    using System.Globalization;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    public class TypesResponse
    {
        /// <summary>
        /// Null when the key is missing; GetTypes then reports failure and returns an empty list.
        /// </summary>
        [JsonProperty("types")]
        public string[] Types { get; set; }

        public static TypesResponse FromJson(string json) => JsonConvert.DeserializeObject<TypesResponse>(json, Sydefen.ComponentUtils.FrogBlue.Responses.Types_Response.Converter.Settings);
    }

    public static class Serialize
    {
        public static string ToJson(this TypesResponse self) => JsonConvert.SerializeObject(self, Sydefen.ComponentUtils.FrogBlue.Responses.Types_Response.Converter.Settings);
    }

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
