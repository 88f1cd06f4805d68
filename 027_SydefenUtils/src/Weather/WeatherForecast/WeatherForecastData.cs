/*
 * Models a forecast response as a list of timed entries plus the city they belong to.
 * WeatherForecastData.FromJson deserializes the text with Converter.Settings into ForecastElement
 * objects. Each element holds its own MainClass, Weather array, Clouds, Wind, optional Rain and
 * Snow, Sys and a parsed DtTxt timestamp. Serialize.ToJson reverses this with the same settings.
 * Unlike the current-weather model, precipitation amounts here are nullable, so an absent value
 * stays distinguishable from zero.
 */
namespace Sydefen.Utils.Weather.WeatherForecast
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    public class WeatherForecastData
    {
        [Newtonsoft.Json.JsonProperty("cod")]
        public long Cod { get; set; }

        [Newtonsoft.Json.JsonProperty("message")]
        public double Message { get; set; }

        /// <summary>
        /// Cnt is read as sent and is not checked against List. Loops should use List.Length and
        /// guard against a null List.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("cnt")]
        public long Cnt { get; set; }

        [Newtonsoft.Json.JsonProperty("list")]
        public ForecastElement[] List { get; set; }

        [Newtonsoft.Json.JsonProperty("city")]
        public City City { get; set; }

        public static WeatherForecastData FromJson(string json) => Newtonsoft.Json.JsonConvert.DeserializeObject<WeatherForecastData>(json, Converter.Settings);
    }

    public class City
    {
        [Newtonsoft.Json.JsonProperty("id")]
        public long Id { get; set; }

        [Newtonsoft.Json.JsonProperty("name")]
        public string Name { get; set; }

        [Newtonsoft.Json.JsonProperty("coord")]
        public Coord Coord { get; set; }

        [Newtonsoft.Json.JsonProperty("country")]
        public string Country { get; set; }

        [Newtonsoft.Json.JsonProperty("population")]
        public long Population { get; set; }
    }

    public class Coord
    {
        [Newtonsoft.Json.JsonProperty("lat")]
        public double Lat { get; set; }

        [Newtonsoft.Json.JsonProperty("lon")]
        public double Lon { get; set; }
    }

    public class ForecastElement
    {
        [Newtonsoft.Json.JsonProperty("dt")]
        public long Dt { get; set; }

        [Newtonsoft.Json.JsonProperty("main")]
        public MainClass Main { get; set; }

        [Newtonsoft.Json.JsonProperty("weather")]
        public Weather[] Weather { get; set; }

        [Newtonsoft.Json.JsonProperty("clouds")]
        public Clouds Clouds { get; set; }

        [Newtonsoft.Json.JsonProperty("wind")]
        public Wind Wind { get; set; }

        /// <summary>
        /// NullValueHandling.Ignore skips a JSON null on reading, leaving the property null. On
        /// writing it omits the key when the property is null, so ToJson output only contains rain
        /// or snow for entries that had it.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("rain", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public Precipitation Rain { get; set; }

        [Newtonsoft.Json.JsonProperty("snow", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public Precipitation Snow { get; set; }
        [Newtonsoft.Json.JsonProperty("sys")]
        public Sys Sys { get; set; }

        /// <summary>
        /// Read through the IsoDateTimeConverter in Converter.Settings. Text without an offset
        /// becomes a UTC value because of AssumeUniversal, and text that does not parse as a date
        /// makes FromJson throw.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("dt_txt")]
        public DateTimeOffset DtTxt { get; set; }
    }

    public class Clouds
    {
        /// <summary>
        /// Integer-typed here, whereas the current-weather Clouds.All is a double.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("all")]
        public long All { get; set; }
    }

    public class MainClass
    {
        [Newtonsoft.Json.JsonProperty("temp")]
        public double Temp { get; set; }

        [Newtonsoft.Json.JsonProperty("temp_min")]
        public double TempMin { get; set; }

        [Newtonsoft.Json.JsonProperty("temp_max")]
        public double TempMax { get; set; }

        [Newtonsoft.Json.JsonProperty("pressure")]
        public double Pressure { get; set; }

        [Newtonsoft.Json.JsonProperty("sea_level")]
        public double SeaLevel { get; set; }

        [Newtonsoft.Json.JsonProperty("grnd_level")]
        public double GrndLevel { get; set; }

        [Newtonsoft.Json.JsonProperty("humidity")]
        public double Humidity { get; set; }

        [Newtonsoft.Json.JsonProperty("temp_kf")]
        public double TempKf { get; set; }
    }

    /// <summary>
    /// A missing "3h" key leaves The3H null, so a value of 0 means a reported zero rather than no
    /// data.
    /// </summary>
    public class Precipitation
    {
        [Newtonsoft.Json.JsonProperty("3h", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public double? The3H { get; set; }
    }

    public class Sys
    {
        [Newtonsoft.Json.JsonProperty("pod")]
        public string Pod { get; set; }
    }

    public class Weather
    {
        [Newtonsoft.Json.JsonProperty("id")]
        public long Id { get; set; }

        [Newtonsoft.Json.JsonProperty("main")]
        public string Main { get; set; }

        [Newtonsoft.Json.JsonProperty("description")]
        public string Description { get; set; }

        [Newtonsoft.Json.JsonProperty("icon")]
        public string Icon { get; set; }
    }

    public class Wind
    {
        [Newtonsoft.Json.JsonProperty("speed")]
        public double Speed { get; set; }

        [Newtonsoft.Json.JsonProperty("deg")]
        public double Deg { get; set; }
    }

    public static class Serialize
    {
        /// <summary>
        /// Writes with the same settings. Null Rain, Snow and The3H values are left out, while
        /// other null properties appear as JSON null.
        /// </summary>
        public static string ToJson(this WeatherForecastData self) => Newtonsoft.Json.JsonConvert.SerializeObject(self, Converter.Settings);
    }

    internal static class Converter
    {
        /// <summary>
        /// Each weather namespace declares its own internal Converter with this same configuration.
        /// FromJson and ToJson here resolve to this one.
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
