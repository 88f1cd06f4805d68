using System.Collections.Generic;
using System.Xml.Serialization;

namespace Sydefen.ComponentUtils.Homematic.XmlApi.RssiListResponse
{
    /// <summary>
    /// Answer of rssilist.cgi: the radio levels received and sent per device address.
    /// </summary>
    [XmlRoot(ElementName = "rssiList")]
    public class RssiList
    {
        [XmlElement(ElementName = "rssi")]
        public List<Rssi> Rssi { get; set; }
    }

    public class Rssi
    {
        [XmlAttribute(AttributeName = "device")]
        public string Device { get; set; }

        [XmlAttribute(AttributeName = "rx")]
        public string Rx { get; set; }

        [XmlAttribute(AttributeName = "tx")]
        public string Tx { get; set; }
    }
}
