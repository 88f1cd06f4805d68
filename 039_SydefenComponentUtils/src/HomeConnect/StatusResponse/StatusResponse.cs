/*
 * Data classes for a status reply shaped as data.status[], each entry with a key, a value and an
 * optional unit. Value is a struct with one nullable slot per JSON scalar type, and implicit
 * conversions let a value be built by plain assignment. Both directions use Converter.Settings,
 * which registers ValueConverter.
 */
using Newtonsoft.Json;
using System;

namespace Sydefen.ComponentUtils.HomeConnect.StatusResponse
{
    public partial class StatusResponse
    {
        [Newtonsoft.Json.JsonProperty("data")]
        public Data? Data { get; set; }
    }

    public partial class Data
    {
        [Newtonsoft.Json.JsonProperty("status")]
        public Status[]? Status { get; set; }
    }

    public partial class Status
    {
        [Newtonsoft.Json.JsonProperty("key")]
        public string? Key { get; set; }

        [Newtonsoft.Json.JsonProperty("value")]
        public Value Value { get; set; }

        /// <summary>
        /// NullValueHandling.Ignore omits unit from ToJson output when it is null.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("unit", NullValueHandling = NullValueHandling.Ignore)]
        public string? Unit { get; set; }
    }
    public partial struct Value
    {
        public bool? Bool;
        public double? Double;
        public string String;

        /// <summary>
        /// Each conversion fills one slot and leaves the others null. For example, Value v = 2.5
        /// sets only Double.
        /// </summary>
        public static implicit operator Value(bool Bool) => new Value { Bool = Bool };
        public static implicit operator Value(double Double) => new Value { Double = Double };
        public static implicit operator Value(string String) => new Value { String = String };
    }

    public partial class StatusResponse
    {
        public static StatusResponse FromJson(string json) => JsonConvert.DeserializeObject<StatusResponse>(json, Sydefen.ComponentUtils.HomeConnect.StatusResponse.Converter.Settings);
    }

    public static class Serialize
    {
        public static string ToJson(this StatusResponse self) => JsonConvert.SerializeObject(self, Sydefen.ComponentUtils.HomeConnect.StatusResponse.Converter.Settings);
    }

    internal static class Converter
    {
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
            DateParseHandling = DateParseHandling.None,
            Converters =
            {
                ValueConverter.Singleton,
                new Newtonsoft.Json.Converters.IsoDateTimeConverter { DateTimeStyles = System.Globalization.DateTimeStyles.AssumeUniversal }
            }
        };
    }
}
