using System.ComponentModel;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// Why a process ended.
    /// </summary>
    public enum ProcessEndedReasons
    {
        [Description("")]
        Unknown,
        [Description("FINISHED")]
        Finished,
        [Description("CLIENT")]
        Client,
        [Description("SERVER")]
        Server,
        [Description("OPERATOR")]
        Operator,
        [Description("ABORTED")]
        Aborted,
        [Description("FAILURE")]
        Failure,
    }
}
