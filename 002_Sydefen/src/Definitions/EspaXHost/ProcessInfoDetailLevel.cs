using System.ComponentModel;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// How much process information the server sends (none, the process, its results, all).
    /// </summary>
    public enum ProcessInfoDetailLevel
    {
        [Description("NO")]
        No,
        [Description("PROCESS")]
        Process,
        [Description("RESULTS")]
        Results,
        [Description("ALL")]
        All,
    }
}
