/*
 * Models the zone temperature setpoint reply, with one value per control mode. FromJson
 * deserializes the string with Converter.Settings into the ok flag and Result, and the Serialize
 * extension writes an object back with the same settings.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Globalization;

namespace Sydefen.ComponentUtils.DigitalStrom.ZoneHeatingControlValues
{
    public class ZoneHeatingControlValues
    {
        [JsonProperty("result")]
        public Result Result { get; set; }

        /// <summary>
        /// Ok is a plain bool, so a reply without the key reads as false and
        /// Zone_ReadHeatingControlValues treats it as failed.
        /// </summary>
        [JsonProperty("ok")]
        public bool Ok { get; set; }

        public static ZoneHeatingControlValues FromJson(string json)
        {
            return JsonConvert.DeserializeObject<ZoneHeatingControlValues>(json, Converter.Settings);
        }

    }

    /// <summary>
    /// Every mode is nullable because the server may omit modes; the setpoints are doubles, so a
    /// value such as 21.5 is kept.
    /// </summary>
    public class Result
    {
        [JsonProperty("Off")]
        public double? Off { get; set; }

        [JsonProperty("Comfort")]
        public double? Comfort { get; set; }

        [JsonProperty("Economy")]
        public double? Economy { get; set; }

        [JsonProperty("NotUsed")]
        public double? NotUsed { get; set; }

        [JsonProperty("Night")]
        public double? Night { get; set; }

        [JsonProperty("Holiday")]
        public double? Holiday { get; set; }

        [JsonProperty("Cooling")]
        public double? Cooling { get; set; }

        [JsonProperty("CoolingOff")]
        public double? CoolingOff { get; set; }
    }

    public static class Serialize
    {
        public static string ToJson(this ZoneHeatingControlValues self) => JsonConvert.SerializeObject(self, Converter.Settings);
    }

    internal static class Converter
    {
        /// <summary>
        /// Same settings as the other reply models. Result here has no date-typed fields, so the
        /// date handling only matters if one is added.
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
