/*
 * XML data model for a locker list read reply: Params holds a SaltoDBLockerList plus an EOF
 * string, and each locker element is read into the shared door type.
 */
using Sydefen.ComponentUtils.Salto.SaltoDBDoor;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Sydefen.ComponentUtils.Salto.SaltoDBLockerListReadResponse
{
    [XmlRoot(ElementName = "SaltoDBLockerList")]
    public class SaltoDBLockerList
    {

        /// <summary>
        /// Locker elements are named SaltoDBLocker but deserialize into the door type, so only
        /// fields that type maps are kept.
        /// </summary>
        [XmlElement(ElementName = "SaltoDBLocker")]
        public List<SaltoDBDoor.SaltoDBDoor> SaltoDBLocker { get; set; }
    }

    [XmlRoot(ElementName = "Params")]
    public class Params
    {

        [XmlElement(ElementName = "SaltoDBLockerList")]
        public SaltoDBLockerList SaltoDBLockerList { get; set; }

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
