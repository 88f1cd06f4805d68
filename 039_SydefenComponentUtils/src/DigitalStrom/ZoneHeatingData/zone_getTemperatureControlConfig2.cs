/*
 * Models the zone temperature controller configuration reply. FromJson deserializes with
 * Converter.Settings into the ok flag and a Result, and ToJson writes it back with the same
 * settings. The Result holds the mode string, the named target temperatures and fixed values, and
 * three nested objects: controller parameters, zone follower settings and the manual control
 * value.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Sydefen.ComponentUtils.DigitalStrom.ZoneHeatingData
{
    public class ZoneHeatingConfiguration
    {
        [JsonProperty("result")]
        public Result Result { get; set; }

        [JsonProperty("ok")]
        public bool Ok { get; set; }

        public static ZoneHeatingConfiguration FromJson(string json)
        {
            return JsonConvert.DeserializeObject<ZoneHeatingConfiguration>(json, Converter.Settings);
        }
    }

    public class Result
    {
        [JsonProperty("mode")]
        public string Mode { get; set; }

        /// <summary>
        /// Keys are mode names from the server; the values are temperatures, such as 21.5.
        /// </summary>
        [JsonProperty("targetTemperatures")]
        public Dictionary<string, double> TargetTemperatures { get; set; }

        /// <summary>
        /// Values are long, unlike TargetTemperatures, so each entry is held as a whole number.
        /// </summary>
        [JsonProperty("fixedValues")]
        public Dictionary<string, long> FixedValues { get; set; }

        [JsonProperty("controlMode")]
        public ControlMode ControlMode { get; set; }

        [JsonProperty("zoneFollowerMode")]
        public ZoneFollowerMode ZoneFollowerMode { get; set; }

        [JsonProperty("manualMode")]
        public ManualMode ManualMode { get; set; }
    }

    /// <summary>
    /// Every controller parameter is nullable, so one the server omits stays null. ctrlImin and
    /// ctrlImax are the only doubles; the rest are whole numbers or a bool.
    /// </summary>
    public class ControlMode
    {
        [JsonProperty("emergencyValue")]
        public long? EmergencyValue { get; set; }

        [JsonProperty("ctrlKp")]
        public long? CtrlKp { get; set; }

        [JsonProperty("ctrlTs")]
        public long? CtrlTs { get; set; }

        [JsonProperty("ctrlTi")]
        public long? CtrlTi { get; set; }

        [JsonProperty("ctrlKd")]
        public long? CtrlKd { get; set; }

        [JsonProperty("ctrlImin")]
        public double? CtrlImin { get; set; }

        [JsonProperty("ctrlImax")]
        public double? CtrlImax { get; set; }

        [JsonProperty("ctrlYmin")]
        public long? CtrlYmin { get; set; }

        [JsonProperty("ctrlYmax")]
        public long? CtrlYmax { get; set; }

        [JsonProperty("ctrlAntiWindUp")]
        public bool? CtrlAntiWindUp { get; set; }
    }

    /// <summary>
    /// Unlike ControlMode, ManualMode and ZoneFollowerMode use non-nullable longs, so a missing key
    /// inside them reads as 0. If the whole object is missing, the property on Result is null
    /// instead.
    /// </summary>
    public class ManualMode
    {
        [JsonProperty("controlValue")]
        public long ControlValue { get; set; }
    }

    public class ZoneFollowerMode
    {
        [JsonProperty("referenceZone")]
        public long ReferenceZone { get; set; }

        [JsonProperty("ctrlOffset")]
        public long CtrlOffset { get; set; }
    }

    public static class Serialize
    {
        public static string ToJson(this ZoneHeatingConfiguration self) => JsonConvert.SerializeObject(self, Converter.Settings);
    }

    internal static class Converter
    {
        /// <summary>
        /// Same Json.NET settings as the other reply models. With DateParseHandling.None, no string
        /// in this reply becomes a date unless its property is typed as one.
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
