using System.Xml.Serialization;

namespace Sydefen.Definitions.eKey
{
    /// <summary>
    /// The UDP protocol of the eKey controller. GET_PLUS reports digital inputs, the older ones
    /// (ALLECCO_96, ALLECCO_96a, GET, WIEGAND) relays; the connection info names the two kinds New
    /// and Legacy.
    /// </summary>
    public enum Protocoll
    {
        GET_PLUS = 0,
        ALLECCO_96 = 1,
        ALLECCO_96a = 2,
        GET = 3,
        WIEGAND = 4,
        [XmlIgnore] New = GET_PLUS,
        [XmlIgnore] Legacy = ALLECCO_96
    }
}
