using System.Xml.Serialization;

namespace Sydefen.Definitions.MultiIO
{
    /// <summary>
    /// The transport a MultiIO component talks over. The component writes the names in capitals
    /// (TCP, UDP, HTTP), the editors as words (Tcp, Udp, Http): both name the same values.
    /// </summary>
    public enum MultiIOTransportTypes
    {
        Unused = 0,
        Tcp = 1,
        Udp = 2,
        Http = 3,
        SNMP = 4,
        [XmlIgnore] TCP = Tcp,
        [XmlIgnore] UDP = Udp,
        [XmlIgnore] HTTP = Http
    }
}
