/*
 * XML data model for a hotel room list read reply: Params holds a SaltoDBHotelRoomList plus an EOF
 * string, and each room element is read into the shared door type.
 */
using Sydefen.ComponentUtils.Salto.SaltoDBDoor;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Sydefen.ComponentUtils.Salto.SaltoDBRoomListReadResponse
{
    [XmlRoot(ElementName = "SaltoDBHotelRoomList")]
    public class SaltoDBHotelRoomList
    {
        /// <summary>
        /// The element is named SaltoDBHotelRoom but the property is SaltoDBRoom; the attribute
        /// ties the two together, and rooms keep only the fields the door type maps.
        /// </summary>
        [XmlElement(ElementName = "SaltoDBHotelRoom")]
        public List<SaltoDBDoor.SaltoDBDoor> SaltoDBRoom { get; set; }
    }

    [XmlRoot(ElementName = "Params")]
    public class Params
    {

        [XmlElement(ElementName = "SaltoDBHotelRoomList")]
        public SaltoDBHotelRoomList SaltoDBHotelRoomList { get; set; }

        [XmlElement(ElementName = "EOF")]
        public string EOF { get; set; }
    }

    [XmlRoot(ElementName = "RequestResponse")]
    public class RequestResponse
    {

        [XmlElement(ElementName = "RequestName")]
        public string RequestName { get; set; }

        [XmlElement(ElementName = "Params")]
        public Params Params { get; set; }
    }
}
