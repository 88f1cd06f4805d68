/*
 * XML data model for a function list read reply: Params holds a SaltoDBFunctionList plus an EOF
 * string. Each function carries its ID, name and description, and a nested list of door
 * memberships, each pairing an ExtDoorID with a FunctionID.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Sydefen.ComponentUtils.Salto.SaltoDBDoor;

namespace Sydefen.ComponentUtils.Salto.SaltoDBFunctionListReadResponse
{
    /// <summary>
    /// XML element names here contain dots, which C# identifiers cannot, so the class names use
    /// underscores and the attribute supplies the real element name.
    /// </summary>
    [XmlRoot(ElementName = "SaltoDB.Membership.Door_Function")]
    public class SaltoDB_Membership_Door_Function
    {

        [XmlElement(ElementName = "ExtDoorID")]
        public string ExtDoorID { get; set; }

        [XmlElement(ElementName = "FunctionID")]
        public string FunctionID { get; set; }
    }

    [XmlRoot(ElementName = "SaltoDB.MembershipList.Door_Function")]
    public class SaltoDB_MembershipList_Door_Function
    {

        /// <summary>
        /// Membership elements sit directly inside the list element; because the element name is
        /// set explicitly, the property can have the shorter name Doors.
        /// </summary>
        [XmlElement(ElementName = "SaltoDB.Membership.Door_Function")]
        public List<SaltoDB_Membership_Door_Function> Doors { get; set; }
    }

    [XmlRoot(ElementName = "SaltoDBFunction")]
    public class SaltoDBFunction
    {
        [XmlElement(ElementName = "FunctionID")]
        public string FunctionID { get; set; }
        [XmlElement(ElementName = "Name")]
        public string Name { get; set; }
        [XmlElement(ElementName = "Description")]
        public string Description { get; set; }

        /// <summary>
        /// A single optional child element; if a function has none, Doors stays null rather than
        /// holding an empty list.
        /// </summary>
        [XmlElement(ElementName = "SaltoDB.MembershipList.Door_Function")]
        public SaltoDB_MembershipList_Door_Function Doors { get; set; }
    }

    [XmlRoot(ElementName = "SaltoDBFunctionList")]
    public class SaltoDBFunctionList
    {

        [XmlElement(ElementName = "SaltoDBFunction")]
        public List<SaltoDBFunction> SaltoDBFunction { get; set; }
    }

    [XmlRoot(ElementName = "Params")]
    public class Params
    {

        /// <summary>
        /// Each reply namespace defines its own Params and RequestResponse, so the namespace chosen
        /// decides which reply shape is read.
        /// </summary>
        [XmlElement(ElementName = "SaltoDBFunctionList")]
        public SaltoDBFunctionList SaltoDBFunctionList { get; set; }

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
