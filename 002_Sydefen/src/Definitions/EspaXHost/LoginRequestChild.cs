using System;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// REQ.LOGIN: The login of the client with its name and software, user and password.
    /// </summary>
    public class LoginRequestChild : CommonChild
    {
        [XmlElement("CP-CLIENT")]
        public string Client { get; set; }

        [XmlElement("CP-CLIENTSW")]
        public string ClientSW { get; set; }

        [XmlElement("CP-USER")]
        public string User { get; set; }

        [XmlElement("CP-PASSWORD")]
        public string Password { get; set; }
    }
}
