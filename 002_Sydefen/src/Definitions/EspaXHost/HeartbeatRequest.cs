using System;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// The datagram of an REQ.HEARTBEAT message.
    /// </summary>
    [XmlRoot("ESPA-X", Namespace = EspaXNamespace)]
    public class HeartbeatRequest : CommonRoot
    {
        [XmlElement("REQ.HEARTBEAT")]
        public HeartbeatRequestChild HeartbeatRequestChild { get; set; }

        protected override CommonChild Message
        {
            get { return HeartbeatRequestChild; }
        }
    }
}
