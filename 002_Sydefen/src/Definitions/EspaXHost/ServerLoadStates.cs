using System.ComponentModel;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// The load of the server.
    /// </summary>
    public enum ServerLoadStates
    {
        [Description("")]
        Unknown,
        [Description("NO")]
        No,
        [Description("LOW")]
        Low,
        [Description("NORMAL")]
        Normal,
        [Description("MEDIUM")]
        Medium,
        [Description("HEAVY")]
        Heavy,
        [Description("FULL")]
        Full,
        [Description("OVERLOAD")]
        Overload,
    }
}
