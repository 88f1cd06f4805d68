using System.ComponentModel;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// The result of a process.
    /// </summary>
    public enum ProcessResults
    {
        [Description("NONE")]
        None,
        [Description("POSITIVE")]
        Positive,
        [Description("POSITIVE-CONFIRMED")]
        PositiveConfirmed,
        [Description("NEGATIVE")]
        Negative,
        [Description("NEGATIVE-CONFIRMED")]
        NegativeConfirmed,
        [Description("CONVERSATION")]
        Conversation,
        [Description("CONVERSATION-NOTE")]
        ConversationNote,
        [Description("CONVERSATION-PRIO")]
        ConversationPrio,
        [Description("CONVERSATION-STOP")]
        ConversationStop,

        // other names of the same values (the component's); left out of XML
        [XmlIgnore] ConversationPriority = ConversationPrio,
    }
}
