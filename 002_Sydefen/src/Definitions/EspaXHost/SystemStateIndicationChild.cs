using System;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// IND.S-STATE: The server's state: its health, its load and whether it is the hot standby.
    /// </summary>
    public class SystemStateIndicationChild : CommonChild
    {
        [XmlElement("S-HEALTH")]
        public string Health { get; set; }

        [XmlElement("S-LOAD")]
        public string Load { get; set; }

        [XmlElement("S-HOTSTANDBY")]
        public string HotStandby { get; set; }
    }
}
