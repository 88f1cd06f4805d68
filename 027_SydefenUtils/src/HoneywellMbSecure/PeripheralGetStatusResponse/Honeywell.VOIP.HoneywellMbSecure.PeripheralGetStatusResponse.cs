/*
 * Typed Json.NET shape for the peripheral status reply: a state array whose entries carry an id
 * read through FluffyParseStringConverter, the trouble, omit, bypass and update sub-objects, and
 * activeTroubles.
 */
using Newtonsoft.Json;
using System;

namespace Sydefen.Utils.HoneywellMbSecure.PeripheralGetStatusResponse
{
  public class Peripheral_GetStatusResponse
  {
    /// <summary>
    /// Stays null when the reply has no state property, so callers must check it before iterating.
    /// </summary>
    [JsonProperty("state")]
    public State[] State { get; set; }

    public static Peripheral_GetStatusResponse FromJson(string json) => JsonConvert.DeserializeObject<Peripheral_GetStatusResponse>(json, Converter.Settings);
  }

  public class State
  {
    [JsonProperty("id")]
    [JsonConverter(typeof(FluffyParseStringConverter))]
    public long Id { get; set; }

    [JsonProperty("troubleState")]
    public BypassStateClass TroubleState { get; set; }

    [JsonProperty("omitState")]
    public BypassStateClass OmitState { get; set; }

    [JsonProperty("bypassState")]
    public BypassStateClass BypassState { get; set; }

    [JsonProperty("updateState")]
    public BypassStateClass UpdateState { get; set; }

    [JsonProperty("activeTroubles")]
    public ActiveTroubles ActiveTroubles { get; set; }
  }
}
