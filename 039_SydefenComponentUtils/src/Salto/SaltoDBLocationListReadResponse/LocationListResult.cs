/*
 * XML data model for a location list read reply: Params holds a SaltoDBLocationList plus an EOF
 * string. Each location carries an ID, name and description, along with a nested list of door
 * memberships, each pairing an ExtDoorID with a LocationID.
 */
using Sydefen.ComponentUtils.Salto.SaltoDBFunctionListReadResponse;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Sydefen.ComponentUtils.Salto.SaltoDBLocationListReadResponse
{
    /// <summary>
    /// Dotted element names cannot be C# identifiers, so these classes use underscores and the
    /// attribute gives the dotted name the XML uses.
    /// </summary>
    [XmlRoot(ElementName = "SaltoDB.Membership.Door_Location")]
    public class SaltoDB_Membership_Door_Location
    {

        [XmlElement(ElementName = "ExtDoorID")]
        public string ExtDoorID { get; set; }

        [XmlElement(ElementName = "LocationID")]
        public string LocationID { get; set; }
    }

    [XmlRoot(ElementName = "SaltoDB.MembershipList.Door_Location")]
    public class SaltoDB_MembershipList_Door_Location
    {

        /// <summary>
        /// Repeated membership elements are read straight from inside the list element, in document
        /// order, into Doors.
        /// </summary>
        [XmlElement(ElementName = "SaltoDB.Membership.Door_Location")]
        public List<SaltoDB_Membership_Door_Location> Doors { get; set; }
    }

    [XmlRoot(ElementName = "SaltoDBLocation")]
    public class SaltoDBLocation
    {
        [XmlElement(ElementName = "LocationID")]
        public string LocationID { get; set; }
        [XmlElement(ElementName = "Name")]
        public string Name { get; set; }
        [XmlElement(ElementName = "Description")]
        public string Description { get; set; }

        /// <summary>
        /// A location with no membership element keeps Doors null, so callers walking doors must
        /// allow for that.
        /// </summary>
        [XmlElement(ElementName = "SaltoDB.MembershipList.Door_Location")]
        public SaltoDB_MembershipList_Door_Location Doors { get; set; }
    }

    [XmlRoot(ElementName = "SaltoDBLocationList")]
    public class SaltoDBLocationList
    {

        [XmlElement(ElementName = "SaltoDBLocation")]
        public List<SaltoDBLocation> SaltoDBLocation { get; set; }
    }

    [XmlRoot(ElementName = "Params")]
    public class Params
    {

        [XmlElement(ElementName = "SaltoDBLocationList")]
        public SaltoDBLocationList SaltoDBLocationList { get; set; }

        /// <summary>
        /// EOF is read as raw text next to the list; this model gives it no meaning.
        /// </summary>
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
