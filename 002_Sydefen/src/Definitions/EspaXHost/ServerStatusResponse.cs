using System;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// The datagram of an RSP.S-STATUS message.
    /// </summary>
    [XmlRoot("ESPA-X", Namespace = EspaXNamespace)]
    public class ServerStatusResponse : CommonRoot
    {
        [XmlElement("RSP.S-STATUS")]
        public ServerStatusResponseChild ServerStatusResponseChild { get; set; }

        protected override CommonChild Message
        {
            get { return ServerStatusResponseChild; }
        }
    }
}
