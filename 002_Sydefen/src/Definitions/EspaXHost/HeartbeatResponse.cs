using System;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// The datagram of an RSP.HEARTBEAT message.
    /// </summary>
    [XmlRoot("ESPA-X", Namespace = EspaXNamespace)]
    public class HeartbeatResponse : CommonRoot
    {
        [XmlElement("RSP.HEARTBEAT")]
        public HeartbeatResponseChild HeartbeatResponseChild { get; set; }

        protected override CommonChild Message
        {
            get { return HeartbeatResponseChild; }
        }
    }
}
