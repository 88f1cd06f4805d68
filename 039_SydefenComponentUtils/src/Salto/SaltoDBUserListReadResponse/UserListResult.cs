/*
 * XML data model for a user list read reply: RequestResponse holds the request name and Params,
 * which carries a SaltoDBUserList and an EOF string. Each user maps its fields to flat elements
 * one to one, with a nested CurrentKeyPeriod and a group membership list whose entries pair an
 * ExtUserID with an ExtGroupID. Every model class here is a plain settable property bag, so
 * XmlSerializer builds it through the default constructor.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Sydefen.ComponentUtils.Salto.SaltoDBUserListReadResponse
{
    /// <summary>
    /// Used as the CurrentKeyPeriod child of a user; if that element is absent, the user's property
    /// stays null.
    /// </summary>
    [XmlRoot(ElementName = "CurrentKeyPeriod")]
    public class CurrentKeyPeriod
    {

        [XmlElement(ElementName = "StartDate")]
        public string StartDate { get; set; }

        [XmlElement(ElementName = "EndDate")]
        public string EndDate { get; set; }
    }

    /// <summary>
    /// Every user field except CurrentKeyPeriod and the group membership list is a string: flags,
    /// dates, periods and codes alike.
    /// Deserialization therefore never fails on their format, and any conversion is left to the
    /// caller.
    /// </summary>
    [XmlRoot(ElementName = "SaltoDBUser")]
    public class SaltoDBUser
    {
        /// <summary>
        /// Each property takes the element of the same name; where the element name holds a dot,
        /// the property puts an underscore in its place.
        /// </summary>
        [XmlElement(ElementName = "ExtUserID")]
        public string ExtUserID { get; set; }
        [XmlElement(ElementName = "Title")]
        public string Title { get; set; }
        [XmlElement(ElementName = "FirstName")]
        public string FirstName { get; set; }
        [XmlElement(ElementName = "LastName")]
        public string LastName { get; set; }
        [XmlElement(ElementName = "Office")]
        public string Office { get; set; }
        [XmlElement(ElementName = "AuditOpenings")]
        public string AuditOpenings { get; set; }
        [XmlElement(ElementName = "UseADA")]
        public string UseADA { get; set; }
        [XmlElement(ElementName = "UseAntipassback")]
        public string UseAntipassback { get; set; }
        [XmlElement(ElementName = "CalendarID")]
        public string CalendarID { get; set; }
        [XmlElement(ElementName = "UseLockCalendar")]
        public string UseLockCalendar { get; set; }
        /// <summary>
        /// The five GPF elements map one to one onto GPF1 to GPF5; an absent element leaves its
        /// property null, while an empty element gives an empty string.
        /// </summary>
        [XmlElement(ElementName = "GPF1")]
        public string GPF1 { get; set; }
        [XmlElement(ElementName = "GPF2")]
        public string GPF2 { get; set; }
        [XmlElement(ElementName = "GPF3")]
        public string GPF3 { get; set; }
        [XmlElement(ElementName = "GPF4")]
        public string GPF4 { get; set; }
        [XmlElement(ElementName = "GPF5")]
        public string GPF5 { get; set; }

        /// <summary>
        /// Element AutoKeyEdit.ROMCode becomes AutoKeyEdit_ROMCode, since a dot cannot appear in a
        /// C# property name.
        /// </summary>
        [XmlElement(ElementName = "AutoKeyEdit.ROMCode")]
        public string AutoKeyEdit_ROMCode { get; set; }

        [XmlElement(ElementName = "CurrentROMCode")]
        public string CurrentROMCode { get; set; }

        [XmlElement(ElementName = "UserActivation")]
        public string UserActivation { get; set; }

        /// <summary>
        /// The enabled flag and the expiration value arrive as two independent elements, and
        /// nothing in this class relates one to the other.
        /// </summary>
        [XmlElement(ElementName = "UserExpiration.Enabled")]
        public string UserExpiration_Enabled { get; set; }

        [XmlElement(ElementName = "UserExpiration")]
        public string UserExpiration { get; set; }

        [XmlElement(ElementName = "KeyExpirationDifferentFromUserExpiration")]
        public string KeyExpirationDifferentFromUserExpiration { get; set; }

        /// <summary>
        /// The update period and its unit come as separate elements and are kept apart here; a
        /// period is only meaningful when read together with its unit.
        /// </summary>
        [XmlElement(ElementName = "KeyRevalidation.UpdatePeriod")]
        public string KeyRevalidation_UpdatePeriod { get; set; }

        [XmlElement(ElementName = "KeyRevalidation.UnitOfUpdatePeriod")]
        public string KeyRevalidation_UnitOfUpdatePeriod { get; set; }

        /// <summary>
        /// CurrentKeyExists and CurrentKeyStatus are separate texts, so neither is derived from the
        /// other or from CurrentKeyPeriod.
        /// </summary>
        [XmlElement(ElementName = "CurrentKeyExists")]
        public string CurrentKeyExists { get; set; }

        /// <summary>
        /// One of the two nested objects on a user, with the group membership list. Its StartDate
        /// and EndDate are also plain text.
        /// </summary>
        [XmlElement(ElementName = "CurrentKeyPeriod")]
        public CurrentKeyPeriod CurrentKeyPeriod { get; set; }

        [XmlElement(ElementName = "CurrentKeyStatus")]
        public string CurrentKeyStatus { get; set; }

        [XmlElement(ElementName = "PINEnabled")]
        public string PINEnabled { get; set; }

        [XmlElement(ElementName = "PINCode")]
        public string PINCode { get; set; }

        [XmlElement(ElementName = "WiegandCode")]
        public string WiegandCode { get; set; }

        [XmlElement(ElementName = "IsBanned")]
        public string IsBanned { get; set; }

        [XmlElement(ElementName = "KeyIsCancellableThroughBlacklist")]
        public string KeyIsCancellableThroughBlacklist { get; set; }

        [XmlElement(ElementName = "LockdownEnabled")]
        public string LockdownEnabled { get; set; }

        [XmlElement(ElementName = "OverrideLockdown")]
        public string OverrideLockdown { get; set; }

        [XmlElement(ElementName = "OverridePrivacy")]
        public string OverridePrivacy { get; set; }

        [XmlElement(ElementName = "LocationFunctionTimezoneTableID")]
        public string LocationFunctionTimezoneTableID { get; set; }

        [XmlElement(ElementName = "PhoneNumber")]
        public string PhoneNumber { get; set; }

        [XmlElement(ElementName = "MobileAppType")]
        public string MobileAppType { get; set; }

        [XmlElement(ElementName = "ExtLimitedEntryGroupID")]
        public string ExtLimitedEntryGroupID { get; set; }

        [XmlElement(ElementName = "PictureFileName")]
        public string PictureFileName { get; set; }

        /// <summary>
        /// AuthorizationCodeList is mapped to a single string; the group membership list is a list
        /// model like the zone, location and function memberships.
        /// </summary>
        [XmlElement(ElementName = "AuthorizationCodeList")]
        public string AuthorizationCodeList { get; set; }

        /// <summary>
        /// Entries in this list repeat the user's ExtUserID next to each ExtGroupID; a user with no
        /// list element keeps this property null.
        /// </summary>
        [XmlElement(ElementName = "SaltoDB.MembershipList.User_Group")]
        public SaltoDB_MembershipList_User_Group SaltoDB_MembershipList_User_Group { get; set; }
    }

    [XmlRoot(ElementName = "SaltoDB.Membership.User_Group")]
    public class SaltoDB_Membership_User_Group
    {
        [XmlElement(ElementName = "ExtUserID")]
        public string ExtUserID { get; set; }
        [XmlElement(ElementName = "ExtGroupID")]
        public string ExtGroupID { get; set; }
    }

    [XmlRoot(ElementName = "SaltoDB.MembershipList.User_Group")]
    public class SaltoDB_MembershipList_User_Group
    {
        /// <summary>
        /// Repeated membership elements sit directly inside the list element and are collected into
        /// Groups in document order.
        /// </summary>
        [XmlElement(ElementName = "SaltoDB.Membership.User_Group")]
        public List<SaltoDB_Membership_User_Group> Groups { get; set; }
    }

    [XmlRoot(ElementName = "SaltoDBUserList")]
    public class SaltoDBUserList
    {

        /// <summary>
        /// Users are collected in the order they appear inside the list element.
        /// </summary>
        [XmlElement(ElementName = "SaltoDBUser")]
        public List<SaltoDBUser> SaltoDBUser { get; set; }
    }

    [XmlRoot(ElementName = "Params")]
    public class Params
    {

        [XmlElement(ElementName = "SaltoDBUserList")]
        public SaltoDBUserList SaltoDBUserList { get; set; }

        /// <summary>
        /// EOF is kept as raw text next to the user list; this model draws no meaning from it.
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
