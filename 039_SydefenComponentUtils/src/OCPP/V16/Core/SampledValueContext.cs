using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    /// <summary>
    /// Type of detail value of a sampled value; the JsonProperty strings hold the dotted protocol
    /// names. Member order matches ReadingContext, so numeric casts between the two keep their
    /// meaning.
    /// </summary>
    public enum SampledValueContext
    {
        [JsonProperty("Interruption.Begin")]
        Interruption_Begin,
        [JsonProperty("Interruption.End")]
        Interruption_End,
        [JsonProperty("Sample.Clock")]
        Sample_Clock,
        [JsonProperty("Sample.Periodic")]
        Sample_Periodic,
        [JsonProperty("Transaction.Begin")]
        Transaction_Begin,
        [JsonProperty("Transaction.End")]
        Transaction_End,
        Trigger,
        Other
    }
}
