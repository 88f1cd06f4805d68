/*
 * Reads a numeric state reply such as {"value":50,"max":100,"min":0} into three nullable longs;
 * GetState uses it for brightness, hue, saturation and colour temperature. ToJson writes it back
 * through this namespace's Converter.Settings.
 */
namespace Sydefen.ComponentUtils.Nanoleaf.ValueResponse
{
    using System;

    using System.Globalization;
    using Newtonsoft.Json;

    public class ValueResponse
    {
        [JsonProperty("value", NullValueHandling = NullValueHandling.Ignore)]
        public long? Value { get; set; }

        [JsonProperty("max", NullValueHandling = NullValueHandling.Ignore)]
        public long? Max { get; set; }

        [JsonProperty("min", NullValueHandling = NullValueHandling.Ignore)]
        public long? Min { get; set; }
        /// <summary>
        /// Missing keys leave their property null, so a body of {} gives a non-null object whose
        /// Value is null. Callers such as GetState then report success with a null state.
        /// </summary>
        public static ValueResponse FromJson(string json) => JsonConvert.DeserializeObject<ValueResponse>(json, Converter.Settings);



    }
    public static class Serialize
    {
        public static string ToJson(this ValueResponse self) => JsonConvert.SerializeObject(self, Converter.Settings);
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
