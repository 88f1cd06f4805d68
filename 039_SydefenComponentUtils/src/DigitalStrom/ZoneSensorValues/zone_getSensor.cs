/*
 * Models the zone sensor reply used by Zone_ReadSensorValues. FromJson deserializes with
 * Converter.Settings into the ok flag and a Result that names the zone by id and name and carries
 * a Values array. Each Value entry can carry humidity, temperature, CO2 concentration and
 * brightness, each paired with the time of its reading.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Globalization;

namespace Sydefen.ComponentUtils.DigitalStrom.ZoneSensorValues
{
    public class ZoneSensorValues
    {
        [JsonProperty("result")]
        public Result Result { get; set; }

        [JsonProperty("ok")]
        public bool Ok { get; set; }

        public static ZoneSensorValues FromJson(string json)
        {
            return JsonConvert.DeserializeObject<ZoneSensorValues>(json, Converter.Settings);
        }

    }

    public class Result
    {
        /// <summary>
        /// Zone_ReadSensorValues compares this id with the requested zone and returns false on a
        /// mismatch.
        /// </summary>
        [JsonProperty("id")]
        public long Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("values")]
        public Value[] Values { get; set; }
    }

    /// <summary>
    /// Every field is nullable and ignores null, so keys an entry lacks stay null on reading and
    /// are left out when the object is written back with ToJson. An entry may hold only some
    /// readings, such as a temperature and its time.
    /// </summary>
    public class Value
    {
        [JsonProperty("HumidityValue", NullValueHandling = NullValueHandling.Ignore)]
        public double? HumidityValue { get; set; }

        [JsonProperty("HumidityValueTime", NullValueHandling = NullValueHandling.Ignore)]
        public DateTimeOffset? HumidityValueTime { get; set; }

        [JsonProperty("TemperatureValue", NullValueHandling = NullValueHandling.Ignore)]
        public double? TemperatureValue { get; set; }

        [JsonProperty("TemperatureValueTime", NullValueHandling = NullValueHandling.Ignore)]
        public DateTimeOffset? TemperatureValueTime { get; set; }

        [JsonProperty("CO2ConcentrationValue", NullValueHandling = NullValueHandling.Ignore)]
        public double? CO2ConcentrationValue { get; set; }

        [JsonProperty("CO2ConcentrationValueTime", NullValueHandling = NullValueHandling.Ignore)]
        public DateTimeOffset? CO2ConcentrationValueTime { get; set; }

        [JsonProperty("BrightnessValue", NullValueHandling = NullValueHandling.Ignore)]
        public double? BrightnessValue { get; set; }

        [JsonProperty("BrightnessValueTime", NullValueHandling = NullValueHandling.Ignore)]
        public DateTimeOffset? BrightnessValueTime { get; set; }
    }

    public static class Serialize
    {
        public static string ToJson(this ZoneSensorValues self) => JsonConvert.SerializeObject(self, Converter.Settings);
    }

    internal static class Converter
    {
        /// <summary>
        /// IsoDateTimeConverter with AssumeUniversal reads the time strings into DateTimeOffset,
        /// taking a time without an offset as UTC.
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
