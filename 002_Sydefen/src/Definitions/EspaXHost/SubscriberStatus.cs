using System.ComponentModel;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// How far the handling of a participant is.
    /// </summary>
    public enum SubscriberStatus
    {
        [Description("")]
        Unknown,
        [Description("QUEUED")]
        Queued,
        [Description("PROCESSING")]
        Processing,
        [Description("COMPLETED")]
        Completed,
    }
}
