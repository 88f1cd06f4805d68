using System;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// RSP.S-STATUS: The answer to the server state request.
    /// </summary>
    public class ServerStatusResponseChild : CommonResponseChild
    {
    }
}
