using System.ComponentModel;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// Why the client logs out.
    /// </summary>
    public enum LogoutReason
    {
        [Description("NORMAL")]
        Normal,
        [Description("SHUTDOWN")]
        Shutdown,
    }
}
