using System;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// CMD.SHUTDOWN: Tells the other side to shut down, with the reason and the mode.
    /// </summary>
    public class ShutdownCommandChild : CommonChild
    {
        [XmlElement("CP-REASON")]
        public string Reason { get; set; }

        [XmlElement("CP-MODE")]
        public string Mode { get; set; }
    }
}
