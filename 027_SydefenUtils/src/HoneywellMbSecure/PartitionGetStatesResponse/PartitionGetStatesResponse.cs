/*
 * Models the partition state reply. FromJson reads a "state" array of State entries, each with a
 * long id and nested objects for alarm, trouble, releases, omit, bypass, ready, set and test
 * status. The nested values stay as raw strings. ToJson serializes back through the same shared
 * Settings. JSON objects with matching shapes reuse one class: trouble and releases share
 * ReleasesStateClass, and omit, bypass and set share BypassStateClass.
 */
namespace Sydefen.Utils.HoneywellMbSecure.PartitionGetStatesResponse
{
    using Newtonsoft.Json;
    using System.Globalization;

    public partial class Partition_GetStatesResponse
    {
        [JsonProperty("state")]
        public State[] State { get; set; }
    }

    public partial class Partition_GetStatesResponse
    {
        public static Partition_GetStatesResponse FromJson(string json) => JsonConvert.DeserializeObject<Partition_GetStatesResponse>(json, Converter.Settings);
    }

    public partial class State
    {
        [JsonProperty("id")]
        [JsonConverter(typeof(ParseStringConverter))]
        public long Id { get; set; }

        [JsonProperty("alarmState")]
        public AlarmState AlarmState { get; set; }

        /// <summary>
        /// Trouble reuses the releases shape, so it also carries the informational and prevent*
        /// members. Any of them missing from the JSON stays null.
        /// </summary>
        [JsonProperty("troubleState")]
        public ReleasesStateClass TroubleState { get; set; }

        [JsonProperty("releasesState")]
        public ReleasesStateClass ReleasesState { get; set; }

        [JsonProperty("omitState")]
        public BypassStateClass OmitState { get; set; }

        [JsonProperty("bypassState")]
        public BypassStateClass BypassState { get; set; }

        [JsonProperty("readyState")]
        public ReadyState ReadyState { get; set; }

        [JsonProperty("setState")]
        public BypassStateClass SetState { get; set; }

        [JsonProperty("testState")]
        public TestState TestState { get; set; }
    }

    public partial class AlarmState
    {
        [JsonProperty("state")]
        public string State { get; set; }

        [JsonProperty("fire")]
        public string Fire { get; set; }

        [JsonProperty("panic")]
        public string Panic { get; set; }

        [JsonProperty("intruder")]
        public string Intruder { get; set; }

        [JsonProperty("tamper")]
        public string Tamper { get; set; }

        [JsonProperty("technical")]
        public string Technical { get; set; }

        [JsonProperty("always")]
        public string Always { get; set; }
    }

    public partial class BypassStateClass
    {
        [JsonProperty("state")]
        public string State { get; set; }
    }

    public partial class ReadyState
    {
        [JsonProperty("readyForUnset")]
        public string ReadyForUnset { get; set; }

        [JsonProperty("readyForPartSet")]
        public string ReadyForPartSet { get; set; }

        [JsonProperty("readyForPartSetNight")]
        public string ReadyForPartSetNight { get; set; }

        [JsonProperty("readyForFullSet")]
        public string ReadyForFullSet { get; set; }
    }

    public partial class ReleasesStateClass
    {
        [JsonProperty("state")]
        public string State { get; set; }

        [JsonProperty("informational")]
        public string Informational { get; set; }

        /// <summary>
        /// Only this member ignores nulls. A JSON null is skipped on read, and a null value is left
        /// out of ToJson output, while the other prevent* members are written as explicit nulls.
        /// </summary>
        [JsonProperty("preventUnset", NullValueHandling = NullValueHandling.Ignore)]
        public string PreventUnset { get; set; }

        [JsonProperty("preventPartSet")]
        public string PreventPartSet { get; set; }

        [JsonProperty("preventPartSetNight")]
        public string PreventPartSetNight { get; set; }

        [JsonProperty("preventFullSet")]
        public string PreventFullSet { get; set; }
    }

    public partial class TestState
    {
        [JsonProperty("walk")]
        public string Walk { get; set; }

        [JsonProperty("maintenance")]
        public string Maintenance { get; set; }
    }

    public static class Serialize
    {
        public static string ToJson(this Partition_GetStatesResponse self) => JsonConvert.SerializeObject(self, Converter.Settings);
    }

    internal static class Converter
    {
        /// <summary>
        /// FromJson and ToJson both use these settings. Ignoring metadata means keys such as $type
        /// or $id get no special handling. DateParseHandling.None keeps any date-looking text in
        /// the string members exactly as received instead of turning it into a DateTime. The ISO
        /// converter affects DateTime members only.
        /// </summary>
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
            DateParseHandling = DateParseHandling.None,
            Converters =
            {
                new Newtonsoft.Json.Converters.IsoDateTimeConverter { DateTimeStyles = DateTimeStyles.AssumeUniversal }
            },
        };
    }
}
