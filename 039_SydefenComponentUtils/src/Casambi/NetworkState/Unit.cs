namespace Sydefen.ComponentUtils.Casambi.NetworkState
{
    using Newtonsoft.Json;
    using Sydefen.ComponentUtils.Casambi.UnitState;

    /// <summary>
    /// One unit of a network's state: the unit's fields (UnitBase) and its controls (rows of
    /// controls).
    /// </summary>
    public class Unit : UnitBase
    {
        [JsonProperty("controls")]
        public Control[][] Controls { get; set; }
    }
}
