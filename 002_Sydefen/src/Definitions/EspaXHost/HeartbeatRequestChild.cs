using System;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// REQ.HEARTBEAT: The client's heartbeat.
    /// </summary>
    public class HeartbeatRequestChild : CommonChild
    {
    }
}
