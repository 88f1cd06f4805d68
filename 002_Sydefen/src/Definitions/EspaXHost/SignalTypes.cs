using System.ComponentModel;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// How a call is signalled.
    /// </summary>
    public enum SignalTypes
    {
        [Description("STANDARD")]
        Standard,
        [Description("SPECIAL")]
        Special,
        [Description("URGENT")]
        Urgent,
        [Description("EMERGENCY")]
        Emergency,
    }
}
