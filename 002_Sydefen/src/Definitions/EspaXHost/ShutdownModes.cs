using System.ComponentModel;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// How to shut down.
    /// </summary>
    public enum ShutdownModes
    {
        [Description("GRACEFUL")]
        Graceful,
        [Description("IMMEDIATE")]
        Immediate,
    }
}
