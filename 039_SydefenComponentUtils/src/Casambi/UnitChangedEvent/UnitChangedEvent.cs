namespace Sydefen.ComponentUtils.Casambi.UnitChangedEvent
{
    using System.Collections.Generic;
    using Newtonsoft.Json;

    /// <summary>
    /// A "unitChanged" message of the bridge's web socket, e.g.
    /// {"vid":"alddhh2u","method":"unitChanged","id":"alddgp8u","changes":{"DimmerControl":{"value":0.75}}}:
    /// the network (vid), the unit (id) and the changed controls with their new values.
    /// </summary>
    public class UnitChangedEvent
    {
        [JsonProperty("vid")]
        public string Vid { get; set; }

        [JsonProperty("method")]
        public string Method { get; set; }

        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("changes")]
        public Dictionary<string, Change> Changes { get; set; }

        public static UnitChangedEvent FromJson(string json) => JsonConvert.DeserializeObject<UnitChangedEvent>(json, UserStructure.Converter.Settings);
    }

    /// <summary>
    /// The new value of one control of the unit.
    /// </summary>
    public class Change
    {
        [JsonProperty("value")]
        public double? Value { get; set; }
    }
}
