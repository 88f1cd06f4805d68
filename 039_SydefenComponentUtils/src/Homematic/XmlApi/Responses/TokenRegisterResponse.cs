using System.Xml.Serialization;

namespace Sydefen.ComponentUtils.Homematic.XmlApi.TokenRegisterResponse
{
    /// <summary>
    /// Answer of tokenregister.cgi: the new session token (sid) as the text of its token element.
    /// </summary>
    [XmlRoot(ElementName = "tokenRegister")]
    public class Tokenregister
    {
        [XmlElement(ElementName = "token")]
        public Token Token { get; set; }
    }

    public class Token
    {
        [XmlText]
        public string Text { get; set; }
    }
}
