/*
 * Reads a reply of the form {"value":true} into a nullable bool; GetState uses it for the power
 * state. ToJson writes it back through this namespace's own Converter.Settings.
 */
namespace Sydefen.ComponentUtils.Nanoleaf.TrueFalseResponse
{
    using System;

    using System.Globalization;
    using Newtonsoft.Json;

    public class TrueFalseResponse
    {
        [JsonProperty("value", NullValueHandling = NullValueHandling.Ignore)]
        public bool? Value { get; set; }
        /// <summary>
        /// A JSON null or a missing "value" both leave Value null, and the object itself is still
        /// non-null.
        /// </summary>
        public static TrueFalseResponse FromJson(string json) => JsonConvert.DeserializeObject<TrueFalseResponse>(json, Converter.Settings);



    }
    public static class Serialize
    {
        public static string ToJson(this TrueFalseResponse self) => JsonConvert.SerializeObject(self, Converter.Settings);
    }
    internal static class Converter
    {
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
            DateParseHandling = DateParseHandling.None,
            Converters =
            {
                new Newtonsoft.Json.Converters.IsoDateTimeConverter { DateTimeStyles = DateTimeStyles.AssumeUniversal }
            },
        };
    }
}
