/*
 * Models the zone temperature control status reply. FromJson deserializes the string with this
 * file's Converter.Settings into a root holding the ok flag and a Result, and ToJson writes an
 * object back with the same settings. Every Result field is nullable, so a key the server leaves
 * out stays null instead of becoming 0 or a default time.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Globalization;

namespace Sydefen.ComponentUtils.DigitalStrom.ZoneHeatingControlStatus
{
    public class ZoneHeatingControlStatus
    {
        [JsonProperty("result")]
        public Result Result { get; set; }

        [JsonProperty("ok")]
        public bool Ok { get; set; }

        public static ZoneHeatingControlStatus FromJson(string json)
        {
            return JsonConvert.DeserializeObject<ZoneHeatingControlStatus>(json, Converter.Settings);
        }

    }

    public class Result
    {
        [JsonProperty("ControlMode")]
        public long? ControlMode { get; set; }

        [JsonProperty("ControlState")]
        public long? ControlState { get; set; }

        [JsonProperty("OperationMode")]
        public long? OperationMode { get; set; }

        /// <summary>
        /// The temperature and the nominal value are doubles, so a setpoint such as 21.5 is kept;
        /// the control value is a whole number.
        /// </summary>
        [JsonProperty("TemperatureValue")]
        public double? TemperatureValue { get; set; }

        [JsonProperty("TemperatureValueTime")]
        public DateTimeOffset? TemperatureValueTime { get; set; }

        [JsonProperty("NominalValue")]
        public double? NominalValue { get; set; }

        [JsonProperty("NominalValueTime")]
        public DateTimeOffset? NominalValueTime { get; set; }

        [JsonProperty("ControlValue")]
        public long? ControlValue { get; set; }

        [JsonProperty("ControlValueTime")]
        public DateTimeOffset? ControlValueTime { get; set; }
    }

    public static class Serialize
    {
        public static string ToJson(this ZoneHeatingControlStatus self) => JsonConvert.SerializeObject(self, Converter.Settings);
    }

    internal static class Converter
    {
        /// <summary>
        /// Json.NET settings shared by FromJson and ToJson. MetadataPropertyHandling.Ignore stops
        /// keys such as $type or $id from being read as metadata. DateParseHandling.None keeps date
        /// strings as strings in the reader, so IsoDateTimeConverter turns them into
        /// DateTimeOffset. AssumeUniversal reads a timestamp that has no offset as UTC.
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
