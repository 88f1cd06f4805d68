/*
 * Models the full controller description that GetControlerInfo parses, with State, Effects,
 * PanelLayout and Rhythm objects nested under ControllerInfoResponse. Every property is a
 * reference or a nullable value, so keys missing from the body stay null instead of failing
 * deserialization. Input enters only through ControllerInfoResponse.FromJson and output leaves
 * through the ToJson extension, and both use this namespace's own Converter.Settings.
 */
namespace Sydefen.ComponentUtils.Nanoleaf.ControllerInfoResponse
{
    using System;
    using System.Collections.Generic;

    using System.Globalization;
    using Newtonsoft.Json;

    /// <summary>
    /// With NullValueHandling.Ignore, an explicit JSON null is treated like an absent key when
    /// reading. When writing with ToJson, any property still null is left out of the output.
    /// </summary>
    public class ControllerInfoResponse
    {
        [JsonProperty("name", NullValueHandling = NullValueHandling.Ignore)]
        public string Name { get; set; }

        [JsonProperty("serialNo", NullValueHandling = NullValueHandling.Ignore)]
        public string SerialNo { get; set; }

        [JsonProperty("manufacturer", NullValueHandling = NullValueHandling.Ignore)]
        public string Manufacturer { get; set; }

        [JsonProperty("firmwareVersion", NullValueHandling = NullValueHandling.Ignore)]
        public string FirmwareVersion { get; set; }

        [JsonProperty("hardwareVersion", NullValueHandling = NullValueHandling.Ignore)]
        public string HardwareVersion { get; set; }

        [JsonProperty("model", NullValueHandling = NullValueHandling.Ignore)]
        public string Model { get; set; }

        /// <summary>
        /// Holds the power, brightness, hue, saturation and colour temperature readings; it stays
        /// null when the body has no "state" key.
        /// </summary>
        [JsonProperty("state", NullValueHandling = NullValueHandling.Ignore)]
        public State State { get; set; }

        [JsonProperty("effects", NullValueHandling = NullValueHandling.Ignore)]
        public Effects Effects { get; set; }

        /// <summary>
        /// Reached as PanelLayout.Layout.PositionData for per-panel entries; each level can be null
        /// on its own, so callers must check each step.
        /// </summary>
        [JsonProperty("panelLayout", NullValueHandling = NullValueHandling.Ignore)]
        public PanelLayout PanelLayout { get; set; }

        [JsonProperty("rhythm", NullValueHandling = NullValueHandling.Ignore)]
        public Rhythm Rhythm { get; set; }

        public static ControllerInfoResponse FromJson(string json) => JsonConvert.DeserializeObject<ControllerInfoResponse>(json, Converter.Settings);
    }

    public class Effects
    {
        [JsonProperty("select", NullValueHandling = NullValueHandling.Ignore)]
        public string Select { get; set; }

        [JsonProperty("effectsList", NullValueHandling = NullValueHandling.Ignore)]
        public List<string> EffectsList { get; set; }
    }

    public class PanelLayout
    {
        [JsonProperty("layout", NullValueHandling = NullValueHandling.Ignore)]
        public Layout Layout { get; set; }

        [JsonProperty("globalOrientation", NullValueHandling = NullValueHandling.Ignore)]
        public GlobalOrientation GlobalOrientation { get; set; }
    }

    /// <summary>
    /// A value with its allowed max and min, for example {"value":50,"max":100,"min":0}. State
    /// reuses this same shape for brightness, hue, saturation and colour temperature, so the class
    /// is not tied to orientation alone.
    /// </summary>
    public class GlobalOrientation
    {
        [JsonProperty("value", NullValueHandling = NullValueHandling.Ignore)]
        public long? Value { get; set; }

        [JsonProperty("max", NullValueHandling = NullValueHandling.Ignore)]
        public long? Max { get; set; }

        [JsonProperty("min", NullValueHandling = NullValueHandling.Ignore)]
        public long? Min { get; set; }
    }

    public class Layout
    {
        /// <summary>
        /// NumPanels comes from the body as given and is not checked against the number of
        /// PositionData entries.
        /// </summary>
        [JsonProperty("numPanels", NullValueHandling = NullValueHandling.Ignore)]
        public long? NumPanels { get; set; }

        [JsonProperty("sideLength", NullValueHandling = NullValueHandling.Ignore)]
        public long? SideLength { get; set; }

        [JsonProperty("positionData", NullValueHandling = NullValueHandling.Ignore)]
        public List<PositionDatum> PositionData { get; set; }
    }

    /// <summary>
    /// One panel entry in the layout. Its panelId, x, y and o are copied as they appear in the
    /// body, and any of them may be null.
    /// </summary>
    public class PositionDatum
    {
        [JsonProperty("panelId", NullValueHandling = NullValueHandling.Ignore)]
        public long? PanelId { get; set; }

        [JsonProperty("x", NullValueHandling = NullValueHandling.Ignore)]
        public long? X { get; set; }

        [JsonProperty("y", NullValueHandling = NullValueHandling.Ignore)]
        public long? Y { get; set; }

        [JsonProperty("o", NullValueHandling = NullValueHandling.Ignore)]
        public long? O { get; set; }
    }

    public class Rhythm
    {
        /// <summary>
        /// Only RhythmConnected ignores JSON nulls and has a fixed type. The object-typed
        /// properties below accept any JSON value: numbers, booleans, strings, objects or arrays.
        /// Those object-typed properties are written out as null by ToJson when they are unset.
        /// </summary>
        [JsonProperty("rhythmConnected", NullValueHandling = NullValueHandling.Ignore)]
        public bool? RhythmConnected { get; set; }

        [JsonProperty("rhythmActive")]
        public object RhythmActive { get; set; }

        [JsonProperty("rhythmId")]
        public object RhythmId { get; set; }

        [JsonProperty("hardwareVersion")]
        public object HardwareVersion { get; set; }

        [JsonProperty("firmwareVersion")]
        public object FirmwareVersion { get; set; }

        [JsonProperty("auxAvailable")]
        public object AuxAvailable { get; set; }

        [JsonProperty("rhythmMode")]
        public object RhythmMode { get; set; }

        [JsonProperty("rhythmPos")]
        public object RhythmPos { get; set; }
    }

    /// <summary>
    /// Brightness, Hue, Sat and Ct all use the value/max/min shape of GlobalOrientation, so reading
    /// a current level means reading, for example, State.Brightness.Value.
    /// </summary>
    public class State
    {
        [JsonProperty("on", NullValueHandling = NullValueHandling.Ignore)]
        public On On { get; set; }

        [JsonProperty("brightness", NullValueHandling = NullValueHandling.Ignore)]
        public GlobalOrientation Brightness { get; set; }

        [JsonProperty("hue", NullValueHandling = NullValueHandling.Ignore)]
        public GlobalOrientation Hue { get; set; }

        [JsonProperty("sat", NullValueHandling = NullValueHandling.Ignore)]
        public GlobalOrientation Sat { get; set; }

        [JsonProperty("ct", NullValueHandling = NullValueHandling.Ignore)]
        public GlobalOrientation Ct { get; set; }

        [JsonProperty("colorMode", NullValueHandling = NullValueHandling.Ignore)]
        public string ColorMode { get; set; }
    }

    /// <summary>
    /// Wraps the power flag as {"value":true} or {"value":false}; Value stays null if the key is
    /// absent.
    /// </summary>
    public class On
    {
        [JsonProperty("value", NullValueHandling = NullValueHandling.Ignore)]
        public bool? Value { get; set; }
    }

    /// <summary>
    /// Serialize and Converter reuse the same names in each response namespace; keeping each pair
    /// in its own namespace stops them from clashing.
    /// </summary>
    public static class Serialize
    {
        public static string ToJson(this ControllerInfoResponse self) => JsonConvert.SerializeObject(self, Converter.Settings);
    }

    internal static class Converter
    {
        /// <summary>
        /// Same settings as the other response namespaces: metadata keys are read as data and
        /// date-like strings stay strings.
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
