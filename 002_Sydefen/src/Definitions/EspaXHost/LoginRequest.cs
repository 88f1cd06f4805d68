using System;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// The datagram of an REQ.LOGIN message.
    /// </summary>
    [XmlRoot("ESPA-X", Namespace = EspaXNamespace)]
    public class LoginRequest : CommonRoot
    {
        [XmlElement("REQ.LOGIN")]
        public LoginRequestChild LoginRequestChild { get; set; }

        protected override CommonChild Message
        {
            get { return LoginRequestChild; }
        }
    }
}
