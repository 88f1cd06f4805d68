/*
 * XML data model for a hotel suite list read reply: Params holds a SaltoDBHotelSuiteList plus an
 * EOF string, and each suite element is read into the shared door type.
 */
using Sydefen.ComponentUtils.Salto.SaltoDBDoor;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Sydefen.ComponentUtils.Salto.SaltoDBSuiteListReadResponse
{
    [XmlRoot(ElementName = "SaltoDBHotelSuiteList")]
    public class SaltoDBHotelSuiteList
    {

        /// <summary>
        /// The element SaltoDBHotelSuite maps to the property SaltoDBSuite through the attribute;
        /// suites keep only the fields the door type maps.
        /// </summary>
        [XmlElement(ElementName = "SaltoDBHotelSuite")]
        public List<SaltoDBDoor.SaltoDBDoor> SaltoDBSuite { get; set; }
    }

    [XmlRoot(ElementName = "Params")]
    public class Params
    {

        [XmlElement(ElementName = "SaltoDBHotelSuiteList")]
        public SaltoDBHotelSuiteList SaltoDBHotelSuiteList { get; set; }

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
