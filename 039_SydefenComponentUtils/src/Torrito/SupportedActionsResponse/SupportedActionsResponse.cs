using System.Text.Json.Serialization;
using System;

namespace Sydefen.ComponentUtils.Torrito.SupportedActionsResponse
{
    using System;

    using System.Globalization;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    public partial class SupportedActionsResponse
    {
        /// <summary>
        /// Kept as object[] so any element shape in the reply deserializes without a typed model.
        /// </summary>
        [JsonProperty("processAction")]
        public object[] ProcessAction { get; set; }

        /// <summary>
        /// Read as an array of numbers, so for example [1,2] lists two accepted light values.
        /// </summary>
        [JsonProperty("light")]
        public long[] Light { get; set; }

        [JsonProperty("startTime")]
        public object[] StartTime { get; set; }

        [JsonProperty("ventilationStep")]
        public long[] VentilationStep { get; set; }

        [JsonProperty("programId")]
        public object[] ProgramId { get; set; }

        [JsonProperty("targetTemperature")]
        public object[] TargetTemperature { get; set; }

        /// <summary>
        /// Nullable so that a missing key reads as null rather than false.
        /// </summary>
        [JsonProperty("deviceName")]
        public bool? DeviceName { get; set; }

        [JsonProperty("powerOn")]
        public bool? PowerOn { get; set; }

        [JsonProperty("powerOff")]
        public bool? PowerOff { get; set; }
    }

    public partial class SupportedActionsResponse
    {
        /// <summary>
        /// A body of JSON null returns null, and GetSupportedActions in Functions then reports
        /// false.
        /// </summary>
        public static SupportedActionsResponse FromJson(string json) => JsonConvert.DeserializeObject<SupportedActionsResponse>(json, Sydefen.ComponentUtils.Torrito.SupportedActionsResponse.Converter.Settings);
    }

    public static class Serialize
    {
        /// <summary>
        /// Writes with the same settings that FromJson reads with, so the two round-trip this
        /// class.
        /// </summary>
        public static string ToJson(this SupportedActionsResponse self) => JsonConvert.SerializeObject(self, Sydefen.ComponentUtils.Torrito.SupportedActionsResponse.Converter.Settings);
    }

    internal static class Converter
    {
        /// <summary>
        /// Ignore makes $id and $type plain properties. DateParseHandling.None keeps date-looking
        /// strings as strings. The ISO converter only affects DateTime members, of which this class
        /// has none.
        /// </summary>
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
            DateParseHandling = DateParseHandling.None,
            Converters =
            {
                new IsoDateTimeConverter { DateTimeStyles = DateTimeStyles.AssumeUniversal }
            },
        };
    }
}
