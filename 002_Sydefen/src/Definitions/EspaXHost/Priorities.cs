using System.ComponentModel;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// The priority of a process.
    /// </summary>
    public enum Priorities
    {
        [Description("LOW")]
        Low,
        [Description("STANDARD")]
        Standard,
        [Description("MEDIUM")]
        Medium,
        [Description("HIGH")]
        High,
        [Description("EMERGENCY")]
        Emergency,
    }
}
