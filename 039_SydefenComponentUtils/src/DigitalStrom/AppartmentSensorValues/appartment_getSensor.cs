/*
 * Maps the apartment sensor reply into typed objects: FromJson hands the whole string to Json.NET
 * with Converter.Settings. The result is a root with an ok flag and a result. The result holds
 * weather data, an outdoor temperature reading and one entry per zone with its id, name and Values
 * array. The JsonProperty attributes fix the JSON keys, so renaming a C# property leaves the wire
 * format unchanged.
 */
using Newtonsoft.Json;
using System;

namespace Sydefen.ComponentUtils.DigitalStrom.AppartmentSensorValues
{
    public class AppartmentSensorValues
    {
        [JsonProperty("result")]
        public Result Result { get; set; }

        [JsonProperty("ok")]
        public bool Ok { get; set; }

        public static AppartmentSensorValues FromJson(string json)
        {
            return JsonConvert.DeserializeObject<AppartmentSensorValues>(json, Converter.Settings);
        }
    }

    public class Result
    {
        [JsonProperty("weather")]
        public Weather Weather { get; set; }

        [JsonProperty("outdoor")]
        public Outdoor Outdoor { get; set; }

        [JsonProperty("zones")]
        public Zone[] Zones { get; set; }
    }

    public class Outdoor
    {
        [JsonProperty("temperature")]
        public Temperature Temperature { get; set; }
    }

    public class Temperature
    {
        [JsonProperty("value")]
        public double Value { get; set; }

        [JsonProperty("time")]
        public DateTimeOffset Time { get; set; }
    }

    public class Weather
    {
        [JsonProperty("WeatherIconId")]
        public string WeatherIconId { get; set; }

        /// <summary>
        /// Both weather ids are read through ParseStringConverter into long values. Ok and Zone.Id
        /// are plain value types, so a missing key leaves them false or 0.
        /// </summary>
        [JsonProperty("WeatherConditionId")]
        [JsonConverter(typeof(ParseStringConverter))]
        public long WeatherConditionId { get; set; }

        [JsonProperty("WeatherServiceId")]
        [JsonConverter(typeof(ParseStringConverter))]
        public long WeatherServiceId { get; set; }

        [JsonProperty("WeatherServiceTime")]
        public DateTimeOffset WeatherServiceTime { get; set; }
    }

    public class Zone
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("values")]
        public Value[] Values { get; set; }
    }
}
