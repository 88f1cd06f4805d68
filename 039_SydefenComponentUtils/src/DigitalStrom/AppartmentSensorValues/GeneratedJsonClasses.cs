/*
 * Declares Json.NET data classes for apartment-wide sensor readings, together with shared
 * serializer settings. Value holds optional temperature, humidity, CO2 and brightness readings,
 * each paired with its timestamp; null members are left out when writing. The ToJson extension
 * serializes an AppartmentSensorValues with Converter.Settings.
 */
using Newtonsoft.Json;
using System;
using System.Globalization;

namespace Sydefen.ComponentUtils.DigitalStrom.AppartmentSensorValues
{
    public class Value {
        [JsonProperty("TemperatureValue", NullValueHandling = NullValueHandling.Ignore)]
        public double? TemperatureValue { get; set; }

        [JsonProperty("TemperatureValueTime", NullValueHandling = NullValueHandling.Ignore)]
        public DateTimeOffset? TemperatureValueTime { get; set; }

        [JsonProperty("HumidityValue", NullValueHandling = NullValueHandling.Ignore)]
        public double? HumidityValue { get; set; }

        [JsonProperty("HumidityValueTime", NullValueHandling = NullValueHandling.Ignore)]
        public DateTimeOffset? HumidityValueTime { get; set; }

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
        public static string ToJson(this AppartmentSensorValues self) => JsonConvert.SerializeObject(self, Converter.Settings);
    }

    internal static class Converter
    {
        /// <summary>
        /// DateParseHandling.None stops the reader from turning date-like strings into dates on its
        /// own. IsoDateTimeConverter then handles the DateTimeOffset members, and AssumeUniversal
        /// treats a timestamp without an offset as UTC. Metadata properties such as "$type" are
        /// read as ordinary data.
        /// </summary>
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
            DateParseHandling = DateParseHandling.None,
            Converters = {
            new Newtonsoft.Json.Converters.IsoDateTimeConverter { DateTimeStyles = DateTimeStyles.AssumeUniversal }
        },
        };
    }
}
