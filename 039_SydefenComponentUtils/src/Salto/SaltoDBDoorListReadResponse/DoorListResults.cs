/*
 * XML data model for a door list read reply: Params holds a SaltoDBDoorList of doors, each mapped
 * to the shared door type, plus an EOF value kept as a string.
 */
using Sydefen.ComponentUtils.Salto.SaltoDBDoor;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Sydefen.ComponentUtils.Salto.SaltoDBDoorListReadResponse
{
    [XmlRoot(ElementName = "SaltoDBDoorList")]
    public class SaltoDBDoorList
    {

        /// <summary>
        /// The type is written SaltoDBDoor.SaltoDBDoor because the bare name SaltoDBDoor resolves
        /// to the namespace of that name.
        /// </summary>
        [XmlElement(ElementName = "SaltoDBDoor")]
        public List<SaltoDBDoor.SaltoDBDoor> SaltoDBDoor { get; set; }
    }

    [XmlRoot(ElementName = "Params")]
    public class Params
    {

        [XmlElement(ElementName = "SaltoDBDoorList")]
        public SaltoDBDoorList SaltoDBDoorList { get; set; }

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
