/*
 * Maps the JSON reply that lists input states onto objects. FromJson reads a top-level "state"
 * array of StateElement entries. Each entry has a long id read through FluffyParseStringConverter,
 * five nested PurpleState objects that each hold one "state" string, and an activeTroubles object
 * with two string-encoded flags. ToJson writes the same shape back through Converter.Settings.
 */
namespace Sydefen.Utils.HoneywellMbSecure.InputGetStateResponse
{
    using Newtonsoft.Json;
    using PurpleParseStringConverter = Sydefen.Utils.HoneywellMbSecure.PeripheralGetStatusResponse.PurpleParseStringConverter;

    public partial class Input_GetStateResponse
    {
        [JsonProperty("state")]
        public StateElement[] State { get; set; }
    }

    public partial class Input_GetStateResponse
    {
        public static Input_GetStateResponse FromJson(string json) => JsonConvert.DeserializeObject<Input_GetStateResponse>(json, Converter.Settings);
    }

    public partial class StateElement
    {
        [JsonProperty("id")]
        [JsonConverter(typeof(FluffyParseStringConverter))]
        public long Id { get; set; }

        [JsonProperty("troubleState")]
        public PurpleState TroubleState { get; set; }

        [JsonProperty("releaseState")]
        public PurpleState ReleaseState { get; set; }

        [JsonProperty("omitState")]
        public PurpleState OmitState { get; set; }

        [JsonProperty("bypassState")]
        public PurpleState BypassState { get; set; }

        [JsonProperty("tamperState")]
        public PurpleState TamperState { get; set; }

        [JsonProperty("activeTroubles")]
        public ActiveTroubles ActiveTroubles { get; set; }
    }

    public partial class ActiveTroubles
    {
        /// <summary>
        /// This uses the converter from the peripheral status namespace. A flag binds only when its
        /// text passes bool.TryParse, such as "true" or "False", and any other text makes FromJson
        /// throw. ToJson writes each flag back as a quoted "true" or "false" rather than as a JSON
        /// boolean.
        /// </summary>
        [JsonProperty("circuitBreak")]
        [JsonConverter(typeof(PurpleParseStringConverter))]
        public bool CircuitBreak { get; set; }

        [JsonProperty("shortCircuit")]
        [JsonConverter(typeof(PurpleParseStringConverter))]
        public bool ShortCircuit { get; set; }
    }

    public partial class PurpleState
    {
        [JsonProperty("state")]
        public string State { get; set; }
    }

    public static class Serialize
    {
        public static string ToJson(this Input_GetStateResponse self) => JsonConvert.SerializeObject(self, Converter.Settings);
    }
}
