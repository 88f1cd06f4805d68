/*
 * XML data model for the GetInfo reply: the RequestResponse root holds the request name and a
 * Params element whose protocol ID, protocol version, date-time and default language are all kept
 * as raw strings.
 */
using System.Xml.Serialization;

namespace Sydefen.ComponentUtils.Salto.GetInfoResponse
{
    [XmlRoot("RequestResponse")]
    public class RequestResponse
    {
        [XmlElement("RequestName")]
        public string RequestName { get; set; }

        [XmlElement("Params")]
        public Params Params { get; set; }
    }

    public class Params
    {
        [XmlElement("ProtocolID")]
        public string ProtocolID { get; set; }

        [XmlElement("ProtocolVersion")]
        public string ProtocolVersion { get; set; }

        /// <summary>
        /// DateTime is a string property here, so the text is stored exactly as sent and never
        /// parsed into a date.
        /// </summary>
        [XmlElement("DateTime")]
        public string DateTime { get; set; }
        [XmlElement("DefaultLanguage")]
        public string DefaultLanguage { get; set; }
    }
}
