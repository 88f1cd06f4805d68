using System.Runtime.Serialization;

namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    /// <summary>
    /// Type of detail value of a sampled value; the EnumMember values hold the dotted protocol
    /// names. Member order matches ReadingContext, so numeric casts between the two keep their
    /// meaning.
    /// </summary>
    public enum SampledValueContext
    {
        [EnumMember(Value = "Interruption.Begin")]
        Interruption_Begin,
        [EnumMember(Value = "Interruption.End")]
        Interruption_End,
        [EnumMember(Value = "Sample.Clock")]
        Sample_Clock,
        [EnumMember(Value = "Sample.Periodic")]
        Sample_Periodic,
        [EnumMember(Value = "Transaction.Begin")]
        Transaction_Begin,
        [EnumMember(Value = "Transaction.End")]
        Transaction_End,
        Trigger,
        Other
    }
}
