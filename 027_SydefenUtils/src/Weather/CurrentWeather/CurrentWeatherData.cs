/*
 * Maps one current-conditions JSON document onto a tree of plain objects and back.
 * CurrentWeatherData.FromJson reads the text with Converter.Settings, and Newtonsoft fills each
 * property whose JSON key matches its JsonProperty name, creating the nested Coord, Weather, Main,
 * Wind, Precipitation, Clouds and Sys objects along the way. Serialize.ToJson writes an instance
 * out again with the same settings. Every property is marked Required.Default, so any key may be
 * missing. The property then keeps its CLR default: 0 for numbers, and null for strings, arrays
 * and nested objects. Callers must therefore check nested objects for null before reading into
 * them.
 */
namespace Sydefen.Utils.Weather.CurrentWeather
{
    using System;
    using System.Globalization;

    /// <summary>
    /// Numeric properties are non-nullable. A key the response leaves out reads as 0, the same as a
    /// real zero, while a JSON null for one of them makes Newtonsoft throw instead of leaving 0.
    /// </summary>
    public class CurrentWeatherData
    {
        [Newtonsoft.Json.JsonProperty("coord", Required = Newtonsoft.Json.Required.Default)]
        public Coord Coord { get; set; }

        [Newtonsoft.Json.JsonProperty("weather", Required = Newtonsoft.Json.Required.Default)]
        public Weather[] Weather { get; set; }

        [Newtonsoft.Json.JsonProperty("base", Required = Newtonsoft.Json.Required.Default)]
        public string Base { get; set; }

        [Newtonsoft.Json.JsonProperty("visibility", Required = Newtonsoft.Json.Required.Default)]
        public long Visibility { get; set; }

        [Newtonsoft.Json.JsonProperty("main", Required = Newtonsoft.Json.Required.Default)]
        public Main Main { get; set; }

        [Newtonsoft.Json.JsonProperty("wind", Required = Newtonsoft.Json.Required.Default)]
        public Wind Wind { get; set; }

        [Newtonsoft.Json.JsonProperty("rain", Required = Newtonsoft.Json.Required.Default)]
        public Precipitation  Rain { get; set; }

        [Newtonsoft.Json.JsonProperty("snow", Required = Newtonsoft.Json.Required.Default)]
        public Precipitation  Snow { get; set; }

        [Newtonsoft.Json.JsonProperty("clouds", Required = Newtonsoft.Json.Required.Default)]
        public Clouds Clouds { get; set; }

        [Newtonsoft.Json.JsonProperty("dt", Required = Newtonsoft.Json.Required.Default)]
        public long Dt { get; set; }

        [Newtonsoft.Json.JsonProperty("sys", Required = Newtonsoft.Json.Required.Default)]
        public Sys Sys { get; set; }

        [Newtonsoft.Json.JsonProperty("id", Required = Newtonsoft.Json.Required.Default)]
        public long Id { get; set; }

        [Newtonsoft.Json.JsonProperty("name", Required = Newtonsoft.Json.Required.Default)]
        public string Name { get; set; }

        [Newtonsoft.Json.JsonProperty("cod", Required = Newtonsoft.Json.Required.Default)]
        public long Cod { get; set; }

        /// <summary>
        /// Malformed text raises a Newtonsoft exception rather than returning null, while the JSON
        /// literal null yields a null result. GetCurrentWeatherData tests for that null but does
        /// not catch the exception.
        /// </summary>
        public static CurrentWeatherData FromJson(string json) => Newtonsoft.Json.JsonConvert.DeserializeObject<CurrentWeatherData>(json, Converter.Settings);
    }

    public class Clouds
    {
        [Newtonsoft.Json.JsonProperty("all", Required = Newtonsoft.Json.Required.Default)]
        public double All { get; set; }
    }

    public class Coord
    {
        [Newtonsoft.Json.JsonProperty("lon", Required = Newtonsoft.Json.Required.Default)]
        public double Lon { get; set; }

        [Newtonsoft.Json.JsonProperty("lat", Required = Newtonsoft.Json.Required.Default)]
        public double Lat { get; set; }
    }

    public class Main
    {
        [Newtonsoft.Json.JsonProperty("temp", Required = Newtonsoft.Json.Required.Default)]
        public double Temp { get; set; }

        [Newtonsoft.Json.JsonProperty("feels_like", Required = Newtonsoft.Json.Required.Default)]
        public double FeelsLike { get; set; }

        [Newtonsoft.Json.JsonProperty("pressure", Required = Newtonsoft.Json.Required.Default)]
        public double Pressure{ get; set; }

        [Newtonsoft.Json.JsonProperty("humidity", Required = Newtonsoft.Json.Required.Default)]
        public double Humidity{ get; set; }

        [Newtonsoft.Json.JsonProperty("temp_min", Required = Newtonsoft.Json.Required.Default)]
        public double TempMin{ get; set; }

        [Newtonsoft.Json.JsonProperty("temp_max", Required = Newtonsoft.Json.Required.Default)]
        public double TempMax{ get; set; }

        [Newtonsoft.Json.JsonProperty("sea_level", Required = Newtonsoft.Json.Required.Default)]
        public double SeaLevel{ get; set; }

        [Newtonsoft.Json.JsonProperty("grnd_level", Required = Newtonsoft.Json.Required.Default)]
        public double GrndLevel{ get; set; }

    }

    /// <summary>
    /// Both keys are read into non-nullable doubles, so a missing key becomes 0. For example, a
    /// rain object holding only "1h": 0.4 gives last1h 0.4 and last3h 0.
    /// </summary>
    public class Precipitation
    {
        [Newtonsoft.Json.JsonProperty("3h", Required = Newtonsoft.Json.Required.Default)]
        public double last3h{ get; set; }

        [Newtonsoft.Json.JsonProperty("1h", Required = Newtonsoft.Json.Required.Default)]
        public double last1h{ get; set; }
    }

    public class Sys
    {
        [Newtonsoft.Json.JsonProperty("message", Required = Newtonsoft.Json.Required.Default)]
        public double Message { get; set; }

        [Newtonsoft.Json.JsonProperty("country", Required = Newtonsoft.Json.Required.Default)]
        public string Country { get; set; }

        [Newtonsoft.Json.JsonProperty("sunrise", Required = Newtonsoft.Json.Required.Default)]
        public long Sunrise { get; set; }

        [Newtonsoft.Json.JsonProperty("sunset", Required = Newtonsoft.Json.Required.Default)]
        public long Sunset { get; set; }
    }
    public class Weather
    {
        [Newtonsoft.Json.JsonProperty("id", Required = Newtonsoft.Json.Required.Default)]
        public long Id { get; set; }

        [Newtonsoft.Json.JsonProperty("main", Required = Newtonsoft.Json.Required.Default)]
        public string Main { get; set; }

        [Newtonsoft.Json.JsonProperty("description", Required = Newtonsoft.Json.Required.Default)]
        public string Description { get; set; }

        [Newtonsoft.Json.JsonProperty("icon", Required = Newtonsoft.Json.Required.Default)]
        public string Icon { get; set; }
    }

    public class Wind
    {
        [Newtonsoft.Json.JsonProperty("speed", Required = Newtonsoft.Json.Required.Default)]
        public double Speed { get; set; }

        [Newtonsoft.Json.JsonProperty("deg", Required = Newtonsoft.Json.Required.Default)]
        public double Deg { get; set; }
    }

    public static class Serialize
    {
        /// <summary>
        /// Extension method, called as data.ToJson(). It shares Converter.Settings with FromJson,
        /// so both directions use the same date rules. Null properties are written as JSON null,
        /// not left out, because no null handling is set.
        /// </summary>
        public static string ToJson(this CurrentWeatherData self) => Newtonsoft.Json.JsonConvert.SerializeObject(self, Sydefen.Utils.Weather.CurrentWeather.Converter.Settings);
    }

    internal static class Converter
    {
        /// <summary>
        /// One settings instance is reused by every FromJson and ToJson call in this namespace.
        /// DateParseHandling.None keeps date-like strings as strings when reading untyped tokens.
        /// The IsoDateTimeConverter reads ISO text without an offset as UTC for DateTime or
        /// DateTimeOffset properties.
        /// </summary>
        public static readonly Newtonsoft.Json.JsonSerializerSettings Settings = new Newtonsoft.Json.JsonSerializerSettings
        {
            DateParseHandling = Newtonsoft.Json.DateParseHandling.None,
            Converters =
            {
                new Newtonsoft.Json.Converters.IsoDateTimeConverter { DateTimeStyles = DateTimeStyles.AssumeUniversal }
            },
        };
    }
}
