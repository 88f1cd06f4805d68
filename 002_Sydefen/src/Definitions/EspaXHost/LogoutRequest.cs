using System;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// The datagram of an REQ.LOGOUT message.
    /// </summary>
    [XmlRoot("ESPA-X", Namespace = EspaXNamespace)]
    public class LogoutRequest : CommonRoot
    {
        [XmlElement("REQ.LOGOUT")]
        public LogoutRequestChild LogoutRequestChild { get; set; }

        protected override CommonChild Message
        {
            get { return LogoutRequestChild; }
        }
    }
}
