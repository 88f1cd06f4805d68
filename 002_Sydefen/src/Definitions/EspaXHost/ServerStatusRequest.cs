using System;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// The datagram of an REQ.S-STATUS message.
    /// </summary>
    [XmlRoot("ESPA-X", Namespace = EspaXNamespace)]
    public class ServerStatusRequest : CommonRoot
    {
        [XmlElement("REQ.S-STATUS")]
        public ServerStatusRequestChild ServerStatusRequestChild { get; set; }

        protected override CommonChild Message
        {
            get { return ServerStatusRequestChild; }
        }
    }
}
