using System.ComponentModel;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// The status of a participant (subscriber) of a process.
    /// </summary>
    public enum SubscriberResults
    {
        [Description("NONE")]
        None,
        [Description("REACHED")]
        Reached,
        [Description("ACCEPTED")]
        Accepted,
        [Description("REJECTED")]
        Rejected,
        [Description("BUSY")]
        Busy,
        [Description("NO-ANSWER")]
        NoAnswer,
        [Description("NOT-REACHED")]
        NotReached,
        [Description("OFF-DUTY")]
        OffDuty,
        [Description("CONVERSATION")]
        Conversation,
        [Description("WRONG-BEHAVIOUR")]
        WrongBehaviour,
    }
}
