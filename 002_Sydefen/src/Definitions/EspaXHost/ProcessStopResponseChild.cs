using System;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// RSP.P-STOP: The answer to a process stop.
    /// </summary>
    public class ProcessStopResponseChild : CommonResponseChild
    {
    }
}
