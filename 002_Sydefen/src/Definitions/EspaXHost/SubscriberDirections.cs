using System.ComponentModel;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// The direction of a participant's call.
    /// </summary>
    public enum SubscriberDirections
    {
        [Description("")]
        Unknown,
        [Description("INCOMING")]
        Incoming,
        [Description("OUTGOING")]
        Outgoing,
    }
}
