using System;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// RSP.P-STATUS: The answer to a process status request.
    /// </summary>
    public class ProcessStatusResponseChild : CommonResponseChild
    {
    }
}
