using System;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// The datagram of an RSP.LOGIN message.
    /// </summary>
    [XmlRoot("ESPA-X", Namespace = EspaXNamespace)]
    public class LoginResponse : CommonRoot
    {
        [XmlElement("RSP.LOGIN")]
        public LoginResponseChild LoginResponseChild { get; set; }

        protected override CommonChild Message
        {
            get { return LoginResponseChild; }
        }
    }
}
