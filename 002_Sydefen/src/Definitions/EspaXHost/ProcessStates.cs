using System.ComponentModel;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// The state of a process.
    /// </summary>
    public enum ProcessStates
    {
        [Description("")]
        Unknown,
        [Description("QUEUED")]
        Queued,
        [Description("PREPARED")]
        Prepared,
        [Description("ACTIVE")]
        Active,
        [Description("CONVERSATION-SETUP")]
        ConversationSetup,
        [Description("CONVERSATION")]
        Conversation,
        [Description("POST-PROCESSING")]
        PostProcessing,

        // other names of the same values (the component's); left out of XML
        [XmlIgnore] Postprocessing = PostProcessing,
    }
}
