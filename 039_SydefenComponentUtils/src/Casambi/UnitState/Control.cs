namespace Sydefen.ComponentUtils.Casambi.UnitState
{
    using Newtonsoft.Json;

    /// <summary>
    /// One control of a unit as the Casambi API reports it (in a unit's "controls" and in a
    /// "unitChanged" event): its type (Dimmer, Vertical, CCT, Colorsource, Color, White) and the
    /// fields of that type; levels, hue and saturation are fractions (0..1).
    /// </summary>
    public class Control
    {
        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("value")]
        public double? Value { get; set; }

        [JsonProperty("level")]
        public double? Level { get; set; }

        /// <summary>
        /// Colour temperature (Kelvin) of a CCT control, with its range.
        /// </summary>
        [JsonProperty("tw")]
        public double? Tw { get; set; }

        [JsonProperty("min")]
        public long? Min { get; set; }

        [JsonProperty("max")]
        public long? Max { get; set; }

        /// <summary>
        /// The colour source of a Colorsource control (e.g. "RGB", "XY", "TW").
        /// </summary>
        [JsonProperty("source")]
        public string Source { get; set; }

        [JsonProperty("hue")]
        public double? Hue { get; set; }

        [JsonProperty("sat")]
        public double? Sat { get; set; }

        [JsonProperty("x")]
        public double? X { get; set; }

        [JsonProperty("y")]
        public double? Y { get; set; }

        /// <summary>
        /// The colour as "rgb(r, g, b)".
        /// </summary>
        [JsonProperty("rgb")]
        public string Rgb { get; set; }
    }
}
