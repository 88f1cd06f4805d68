using System.ComponentModel;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// The health of the server.
    /// </summary>
    public enum ServerHealthStates
    {
        [Description("")]
        NoData,
        [Description("OK")]
        Ok,
        [Description("PROBLEM")]
        Problem,
        [Description("OUT-OF-SERVICE")]
        OutOfService,
    }
}
