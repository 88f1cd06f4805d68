using System;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// REQ.S-STATUS: Asks for the server's state.
    /// </summary>
    public class ServerStatusRequestChild : CommonChild
    {
    }
}
