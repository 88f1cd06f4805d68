using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Globalization;

namespace Sydefen.ComponentUtils.DigitalStrom.ZoneHeatingControlValues
{
    /// <summary>
    /// Root of the zone/getTemperatureControlValues reply.
    /// </summary>
    public class ZoneHeatingControlValues
    {
        [JsonProperty("result")]
        public Result Result { get; set; }

        [JsonProperty("ok")]
        public bool Ok { get; set; }

        public static ZoneHeatingControlValues FromJson(string json)
        {
            return JsonConvert.DeserializeObject<ZoneHeatingControlValues>(json, Converter.Settings);
        }

    }

    /// <summary>
    /// Every mode is nullable because the server may omit modes; numbers are read as whole values,
    /// so a reply with decimals would fail to deserialize.
    /// </summary>
    public class Result
    {
        [JsonProperty("Off")]
        public long? Off { get; set; }

        [JsonProperty("Comfort")]
        public long? Comfort { get; set; }

        [JsonProperty("Economy")]
        public long? Economy { get; set; }

        [JsonProperty("NotUsed")]
        public long? NotUsed { get; set; }

        [JsonProperty("Night")]
        public long? Night { get; set; }

        [JsonProperty("Holiday")]
        public long? Holiday { get; set; }

        [JsonProperty("Cooling")]
        public long? Cooling { get; set; }

        [JsonProperty("CoolingOff")]
        public long? CoolingOff { get; set; }
    }

    public static class Serialize
    {
        public static string ToJson(this ZoneHeatingControlValues self) => JsonConvert.SerializeObject(self, Converter.Settings);
    }

    /// <summary>
    /// Same settings as the other reply namespaces; each namespace keeps its own copy.
    /// </summary>
    internal static class Converter
    {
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
