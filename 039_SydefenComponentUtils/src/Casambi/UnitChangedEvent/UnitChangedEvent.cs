namespace Sydefen.ComponentUtils.Casambi.UnitChangedEvent
{
    using System.Collections.Generic;
    using Newtonsoft.Json;

    /// <summary>
    /// A "unitChanged" message of the web socket, as the component reads it: the wire the network
    /// was opened on and the unit's fields (UnitBase, as a network state's unit has them) with one
    /// row of controls, e.g. {"method":"unitChanged","wire":1,"id":8,"on":true,"dimLevel":0.75,
    /// "controls":[{"type":"Dimmer","value":0.75}]}. (The wrapper's comment also names a form
    /// with a text id and "changes"; its id does not parse here, and the wrapper reports that.)
    /// </summary>
    public class UnitChangedEvent : NetworkState.UnitBase
    {
        [JsonProperty("vid")]
        public string Vid { get; set; }

        [JsonProperty("method")]
        public string Method { get; set; }

        [JsonProperty("wire")]
        public int? Wire { get; set; }

        [JsonProperty("controls")]
        public UnitState.Control[] Controls { get; set; } = new UnitState.Control[0];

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
