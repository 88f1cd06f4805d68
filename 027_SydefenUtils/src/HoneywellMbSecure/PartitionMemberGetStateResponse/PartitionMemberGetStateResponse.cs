/*
 * Models the partition member state reply. FromJson reads the "states" array into State entries,
 * each with a long id and five nested objects that each hold one "state" string. ToJson writes the
 * same shape back with this namespace's Settings. All five nested objects use AlarmStateClass
 * because they share that single-field shape.
 */
namespace Sydefen.Utils.HoneywellMbSecure.PartitionMemberGetStateResponse
{
    using Newtonsoft.Json;
    using System.Globalization;

    public partial class PartitionMember_GetStateResponse
    {
        /// <summary>
        /// The JSON key is the plural "states" while the property is State. Only the attribute
        /// string decides binding, so the property can be renamed freely, but a changed key leaves
        /// the array null.
        /// </summary>
        [JsonProperty("states")]
        public State[] State { get; set; }
    }

    public partial class PartitionMember_GetStateResponse
    {
        public static PartitionMember_GetStateResponse FromJson(string json) => JsonConvert.DeserializeObject<PartitionMember_GetStateResponse>(json, Converter.Settings);
    }

    public partial class State
    {
        [JsonProperty("id")]
        [JsonConverter(typeof(ParseStringConverter))]
        public long Id { get; set; }

        [JsonProperty("alarmState")]
        public AlarmStateClass AlarmState { get; set; }

        [JsonProperty("troubleState")]
        public AlarmStateClass TroubleState { get; set; }

        [JsonProperty("releaseState")]
        public AlarmStateClass ReleaseState { get; set; }

        [JsonProperty("omitState")]
        public AlarmStateClass OmitState { get; set; }

        [JsonProperty("bypassState")]
        public AlarmStateClass BypassState { get; set; }
    }

    public partial class AlarmStateClass
    {
        [JsonProperty("state")]
        public string State { get; set; }
    }

    public static class Serialize
    {
        public static string ToJson(this PartitionMember_GetStateResponse self) => JsonConvert.SerializeObject(self, Converter.Settings);
    }

    internal static class Converter
    {
        /// <summary>
        /// These are the same settings as the partition reply: date-like strings stay as text, and
        /// $-prefixed metadata keys get no special handling.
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
