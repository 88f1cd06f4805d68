using System;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// The datagram of an RSP.LOGOUT message.
    /// </summary>
    [XmlRoot("ESPA-X", Namespace = EspaXNamespace)]
    public class LogoutResponse : CommonRoot
    {
        [XmlElement("RSP.LOGOUT")]
        public LogoutResponseChild LogoutResponseChild { get; set; }

        protected override CommonChild Message
        {
            get { return LogoutResponseChild; }
        }
    }
}
