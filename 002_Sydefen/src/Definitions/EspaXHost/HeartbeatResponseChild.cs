using System;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// RSP.HEARTBEAT: The answer to the heartbeat.
    /// </summary>
    public class HeartbeatResponseChild : CommonResponseChild
    {
    }
}
