using System;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// The part every ESPA-X message has: its invoke ID (an attribute) and the session it belongs to
    /// (left out when empty).
    /// </summary>
    public abstract class CommonChild
    {
        [XmlAttribute("invokeID")]
        public string InvokeId { get; set; }

        [XmlElement("CP-SESSION")]
        public string SessionId { get; set; }
    }
}
