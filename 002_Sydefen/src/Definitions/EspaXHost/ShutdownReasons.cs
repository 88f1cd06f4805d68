using System.ComponentModel;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// Why a shutdown is commanded.
    /// </summary>
    public enum ShutdownReasons
    {
        [Description("NORMAL")]
        Normal,
        [Description("MAINTENANCE")]
        Maintenance,
    }
}
