/*
 * Defines Newtonsoft.Json models for one day of a daily weather forecast, and the serializer
 * settings used to write a WeatherForecastDataDaily back to JSON. Each class maps lowercase JSON
 * keys to properties through JsonProperty, and ForecastElement nests Temp, FeelsLike and an array
 * of Weather entries. The settings give metadata properties no special handling and keep date-like
 * strings as strings. They also format DateTime values as ISO text assumed to be UTC.
 * ParseStringConverter reads and writes long values as JSON strings and is not part of the shared
 * settings.
 */
namespace Sydefen.Utils.Weather.WeatherForecastDataDaily
{
    using Newtonsoft.Json;
    using System;
    using System.Globalization;

    public class ForecastElement
    {

        /// <summary>
        /// dt, sunrise and sunset are kept as raw numbers, and nothing here converts them to dates.
        /// </summary>
        [JsonProperty("dt")]
        public long Dt { get; set; }

        [JsonProperty("sunrise")]
        public long Sunrise { get; set; }

        [JsonProperty("sunset")]
        public long Sunset { get; set; }

        [JsonProperty("temp")]
        public Temp Temp { get; set; }

        [JsonProperty("feels_like")]
        public FeelsLike FeelsLike { get; set; }

        [JsonProperty("pressure")]
        public long Pressure { get; set; }

        [JsonProperty("humidity")]
        public long Humidity { get; set; }

        /// <summary>
        /// An array, so a day can carry several conditions. It stays null if the key is absent.
        /// </summary>
        [JsonProperty("weather")]
        public Weather[] Weather { get; set; }

        [JsonProperty("speed")]
        public double Speed { get; set; }

        [JsonProperty("deg")]
        public long Deg { get; set; }

        [JsonProperty("clouds")]
        public long Clouds { get; set; }

        /// <summary>
        /// Nullable because these keys can be absent, which leaves the value null. With
        /// NullValueHandling.Ignore a null is left out when writing, and a JSON null is skipped
        /// when reading.
        /// </summary>
        /// <summary>
        /// Probability of precipitation, 0 to 1.
        /// </summary>
        [JsonProperty("pop", NullValueHandling = NullValueHandling.Ignore)]
        public double? Pop { get; set; }

        [JsonProperty("rain", NullValueHandling = NullValueHandling.Ignore)]
        public double? Rain { get; set; }

        [JsonProperty("snow", NullValueHandling = NullValueHandling.Ignore)]
        public double? Snow { get; set; }
    }

    public class FeelsLike
    {
        [JsonProperty("day")]
        public double Day { get; set; }

        [JsonProperty("night")]
        public double Night { get; set; }

        [JsonProperty("eve")]
        public double Eve { get; set; }

        [JsonProperty("morn")]
        public double Morn { get; set; }
    }

    public class Temp
    {    
        [JsonProperty("day")]
        public double Day { get; set; }

        [JsonProperty("min")]
        public double Min { get; set; }

        [JsonProperty("max")]
        public double Max { get; set; }

        [JsonProperty("night")]
        public double Night { get; set; }

        [JsonProperty("eve")]
        public double Eve { get; set; }

        [JsonProperty("morn")]
        public double Morn { get; set; }
    }

    public class Weather
    {
        [JsonProperty("id")]
        public long Id { get; set; }

        [JsonProperty("main")]
        public string Main { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("icon")]
        public string Icon { get; set; }
    }

    public static class Serialize
    {
        /// <summary>
        /// Extension method: forecast.ToJson() serializes with the shared Converter settings.
        /// </summary>
        public static string ToJson(this WeatherForecastDataDaily self) => JsonConvert.SerializeObject(self, Sydefen.Utils.Weather.WeatherForecastDataDaily.Converter.Settings);
    }
    
    internal static class Converter
    {
        /// <summary>
        /// With MetadataPropertyHandling.Ignore, keys such as $id or $type are not read as
        /// metadata.
        /// </summary>
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
            DateParseHandling = DateParseHandling.None,
            Converters =
            {
                new Newtonsoft.Json.Converters.IsoDateTimeConverter { DateTimeStyles = DateTimeStyles.AssumeUniversal }
            }
        };
    }

    internal class ParseStringConverter : JsonConverter
    {
        /// <summary>
        /// Claims both long and long?, so once registered it handles every such property.
        /// </summary>
        public override bool CanConvert(Type t) => t == typeof(long) || t == typeof(long?);

        /// <summary>
        /// Expects a JSON string: "42" yields 42, a JSON null yields null, and a non-numeric string
        /// such as "4x" throws.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type t, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null) return null;
            var value = serializer.Deserialize<string>(reader);
            long l;
            if (Int64.TryParse(value, out l))
            {
                return l;
            }
            throw new Exception("Cannot unmarshal type long");
        }

        public override void WriteJson(JsonWriter writer, object untypedValue, JsonSerializer serializer)
        {
            if (untypedValue == null)
            {
                serializer.Serialize(writer, null);
                return;
            }
            // Writes the number as text, so 42 becomes "42", which ReadJson parses back.
            var value = (long)untypedValue;
            serializer.Serialize(writer, value.ToString());
            return;
        }

        /// <summary>
        /// A shared instance to add to a converters list.
        /// </summary>
        public static readonly ParseStringConverter Singleton = new ParseStringConverter();
    }
}
