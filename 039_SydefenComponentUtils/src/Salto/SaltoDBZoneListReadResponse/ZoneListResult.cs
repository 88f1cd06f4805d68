/*
 * XML data model for a zone list read reply: Params holds a SaltoDBZoneList plus an EOF string.
 * Each zone carries its ExtZoneID, name, description, low and free-assignment settings as text,
 * and a nested list of door memberships, each pairing an ExtZoneID with an ExtDoorID.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Sydefen.ComponentUtils.Salto.SaltoDBZoneListReadResponse
{
    /// <summary>
    /// The dotted element name cannot be a C# identifier, so the class uses underscores and the
    /// attribute gives the name the XML actually uses.
    /// </summary>
    [XmlRoot(ElementName = "SaltoDB.Membership.Door_Zone")]
    public class SaltoDB_Membership_Door_Zone
    {

        [XmlElement(ElementName = "ExtZoneID")]
        public string ExtZoneID { get; set; }

        [XmlElement(ElementName = "ExtDoorID")]
        public string ExtDoorID { get; set; }
    }

    [XmlRoot(ElementName = "SaltoDB.MembershipList.Door_Zone")]
    public class SaltoDB_MembershipList_Door_Zone
    {

        /// <summary>
        /// Membership elements are read directly from inside the list element, in document order,
        /// into Doors.
        /// </summary>
        [XmlElement(ElementName = "SaltoDB.Membership.Door_Zone")]
        public List<SaltoDB_Membership_Door_Zone> Doors { get; set; }
    }

    [XmlRoot(ElementName = "SaltoDBZone")]
    public class SaltoDBZone
    {
        [XmlElement(ElementName = "ExtZoneID")]
        public string ExtZoneID { get; set; }
        [XmlElement(ElementName = "Name")]
        public string Name { get; set; }
        [XmlElement(ElementName = "Description")]
        public string Description { get; set; }

        /// <summary>
        /// IsLow, IsFreeAssignment and FreeAssignmentGroup stay strings, so any flag or number in
        /// them reaches the caller unconverted.
        /// </summary>
        [XmlElement(ElementName = "IsLow")]
        public string IsLow { get; set; }

        [XmlElement(ElementName = "IsFreeAssignment")]
        public string IsFreeAssignment { get; set; }

        [XmlElement(ElementName = "FreeAssignmentGroup")]
        public string FreeAssignmentGroup { get; set; }

        /// <summary>
        /// A zone with no membership element keeps Doors null rather than an empty list.
        /// </summary>
        [XmlElement(ElementName = "SaltoDB.MembershipList.Door_Zone")]
        public SaltoDB_MembershipList_Door_Zone Doors { get; set; }
    }

    [XmlRoot(ElementName = "SaltoDBZoneList")]
    public class SaltoDBZoneList
    {

        [XmlElement(ElementName = "SaltoDBZone")]
        public List<SaltoDBZone> SaltoDBZone { get; set; }
    }

    [XmlRoot(ElementName = "Params")]
    public class Params
    {

        [XmlElement(ElementName = "SaltoDBZoneList")]
        public SaltoDBZoneList SaltoDBZoneList { get; set; }

        /// <summary>
        /// EOF is read as raw text next to the zone list; this model does not interpret it.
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
