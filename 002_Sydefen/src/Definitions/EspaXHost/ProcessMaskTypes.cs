using System.ComponentModel;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// What a process stop or status request covers.
    /// </summary>
    public enum ProcessMaskTypes
    {
        [Description("STATE")]
        State,
    }
}
