/*
 * Models the daily forecast response that OpenWeatherMapWrapper.GetWeatherForecastData requests: a
 * City, Cod, Cnt and a List of ForecastElement entries, read by WeatherForecastDataDaily.FromJson
 * with Converter.Settings. Because the class has the same name as its namespace, outside code has
 * to write WeatherForecastDataDaily.WeatherForecastDataDaily, as the wrapper does.
 */
namespace Sydefen.Utils.Weather.WeatherForecastDataDaily
{
    using System;
    using System.Collections.Generic;



    public class WeatherForecastDataDaily
    {
        [Newtonsoft.Json.JsonProperty("city", Required = Newtonsoft.Json.Required.Default)]
        public City City { get; set; }

        /// <summary>
        /// Cod is read through ParseStringConverter instead of Newtonsoft's default long handling,
        /// so the accepted JSON forms are whatever that converter allows.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("cod", Required = Newtonsoft.Json.Required.Default)]
        [Newtonsoft.Json.JsonConverter(typeof(ParseStringConverter))]
        public long Cod { get; set; }

        [Newtonsoft.Json.JsonProperty("message", Required = Newtonsoft.Json.Required.Default)]
        public double Message { get; set; }

        [Newtonsoft.Json.JsonProperty("cnt", Required = Newtonsoft.Json.Required.Default)]
        public long Cnt { get; set; }

        [Newtonsoft.Json.JsonProperty("list", Required = Newtonsoft.Json.Required.Default)]
        public ForecastElement[] List { get; set; }

        /// <summary>
        /// All keys use Required.Default, so missing ones leave 0 or null. Exceptions from
        /// malformed text are caught by GetWeatherForecastData, which then returns false.
        /// </summary>
        public static WeatherForecastDataDaily FromJson(string json) => Newtonsoft.Json.JsonConvert.DeserializeObject<WeatherForecastDataDaily>(json, Converter.Settings);
    }

    public class City
    {
        [Newtonsoft.Json.JsonProperty("id", Required = Newtonsoft.Json.Required.Default)]
        public long Id { get; set; }

        [Newtonsoft.Json.JsonProperty("name", Required = Newtonsoft.Json.Required.Default)]
        public string Name { get; set; }

        [Newtonsoft.Json.JsonProperty("coord", Required = Newtonsoft.Json.Required.Default)]
        public Coord Coord { get; set; }

        [Newtonsoft.Json.JsonProperty("country", Required = Newtonsoft.Json.Required.Default)]
        public string Country { get; set; }

        [Newtonsoft.Json.JsonProperty("population", Required = Newtonsoft.Json.Required.Default)]
        public long Population { get; set; }

        [Newtonsoft.Json.JsonProperty("timezone", Required = Newtonsoft.Json.Required.Default)]
        public long Timezone { get; set; }

    }

    public class Coord
    {
        [Newtonsoft.Json.JsonProperty("lon", Required = Newtonsoft.Json.Required.Default)]
        public double Lon { get; set; }

        [Newtonsoft.Json.JsonProperty("lat", Required = Newtonsoft.Json.Required.Default)]
        public double Lat { get; set; }
    }
}
