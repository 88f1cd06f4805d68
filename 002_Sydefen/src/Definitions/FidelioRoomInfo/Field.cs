using System.Xml.Serialization;

namespace Sydefen.Definitions.FidelioRoomInfo
{
    /// <summary>
    /// A field of a row: its name (one of EventElements or ReservationElements) and its value.
    /// </summary>
    public class Field
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlText]
        public string Value { get; set; }
    }
}
