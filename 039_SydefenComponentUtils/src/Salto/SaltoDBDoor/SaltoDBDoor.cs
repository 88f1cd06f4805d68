using System.Collections.Generic;
using System.Xml.Serialization;
namespace Sydefen.ComponentUtils.Salto.SaltoDBDoor
{
    //Key: ExtDoorID, 20, <Description xml:space="preserve">The external identication by which SALTO stores 
    //external settings/information/... for a door. The ExtIDs must be unique in the SALTO DB.</Description>No
    //
    //Name, 50 <Description xml:space="preserve">The name of the door. The Door Names must be unique in the
    //SALTO DB.</Description>No
    //
    //Description, 255 <Description xml:space="preserve">Description for the SALTO door.</Description>YesOPDA
    //
    //GPF1, 50 <Description xml:space="preserve">General purpose field #1.</Description>YesOPDA
    //
    //GPF2, 50 <Description xml:space="preserve">General purpose field #2.</Description>YesOPDA
    //
    //OpenTime 1 (CRCT), Integer 4. (0 - 3600) <Description xml:space="preserve">Time in seconds for which the 
    //lock will remain open when using the CREDENTIAL RELEASE OPENING MODE (CRCT) option.</Description>YesPPD
    //Package
    //
    //OpenTime 2 (ADA), Integer 4. (0 - 3600) <Description xml:space="preserve">Opening time for Additional 
    //Door Activation (ADA). The opening time is the time in seconds for which the lock will remain open without
    //reading the credential again.</Description>YesPPD Package
    //
    //OpeningMode, Integer 1 (0 - 3) <Description xml:space="preserve">Mode for opening - 0=STANDARD, 1=EXIT 
    //BUTTON, 2=MONITOR, 3=CREDENTIAL OPENING (CRCT).</Description>YesOPDA / PPD
    //
    //TimedPeriodsTableID, 300 <Description xml:space="preserve">Defines lock and unlock timed periods table 
    //associated with the door. Comma separated ID list, if you associate more than one table.</Description>Yes
    //PPD Package
    //
    //AutomaticChangesTableID, 300 <Description xml:space="preserve">Defines a list of the Door mode change 
    //tables between different modes of a single day for Exta option. Comma separated ID list, if you associate
    //more than one table.</Description>Yes EXTA-Option
    //
    //Polling, Integer 1 (15 min) <Description xml:space="preserve">Gets the door update and battery status - 
    //00=1 minute, 01=3 minutes, 02=5 minutes, 03=10 minutes, 04=15 minutes, 05=20 minutes, 06=30 min, 07=60 min.
    //</Description>YesOPDA
    //
    //KeypadCode, varchar(10) <Description xml:space="preserve">Code used by an office user to unlock the door
    //with a standart credential (E.g. Instead of the Exit Button). Could be used by SVN Wireless Access Units 
    //where cards are remotely unlocked using the Unlock Button on the reader.</Description>YesOPDA
    //
    //AuditOnKeys, TinyInt (1) <Description xml:space="preserve">0 = Do not audit elements like keypads (default)
    //1 = Audit them</Description>YesOPDA
    //
    //AntipassbackEnabled, Boolean (0-1) <Description xml:space="preserve">True = operator should apply an 
    //antipassback to users with an antipassback zone mask. Antipassback is a control to impede a card which has
    //accessed an antipassback-enabled Door, making a new attempt until it has completed a legal universe journey.
    //</Description>YesOPDA
    //
    //OutwardAntipassback, Boolean (0-1) <Description xml:space="preserve">True = meaning outward 
    //antipassback.</Description>Yes OPDA
    //
    //ExtWorldTimezoneID, 20 <Description xml:space="preserve">External identification of the World Time zone 
    //which defines the local timezone for the Door. (This should also be used by the User so that the local 
    //time zone is shown on the reporting/audit screen.</Description>Yes OPDA / PPD Package
    //
    //UpdateRequired, TinyInt (1) <Description xml:space="preserve">0 = No update required			(1) = Update
    //required</Description>No
    //
    //BatteryStatus, TinyInt (1) <Description xml:space="preserve">0 = Battery status unknown (0) = Battery low
    //(2) = Battery OK</Description>No
    public class SaltoDBDoor
    {
        /// <summary>
        /// The external identication by which SALTO stores external settings/information/... for a door. The 
        /// ExtIDs must be unique in the SALTO DB.
        /// </summary>
        [XmlElement(ElementName = "ExtDoorID")]
        public string ExtDoorID { get; set; }
        /// <summary>
        /// The name of the door. The Door Names must be unique in the SALTO DB.
        /// </summary>
        [XmlElement(ElementName = "Name")]
        public string Name { get; set; }
        /// <summary>
        /// Description for the SALTO door.
        /// </summary>
        [XmlElement(ElementName = "Description")]
        public string Description { get; set; }
        /// <summary>
        /// General purpose field #1.
        /// </summary>
        [XmlElement(ElementName = "GPF1")]
        public string GPF1 { get; set; }
        /// <summary>
        /// General purpose field #2.
        /// </summary>
        [XmlElement(ElementName = "GPF2")]
        public string GPF2 { get; set; }
        /// <summary>
        /// Time in seconds for which the lock will remain open when using the CREDENTIAL RELEASE OPENING MODE 
        /// (CRCT) option.
        /// </summary>
        [XmlElement(ElementName = "OpenTime")]
        public string OpenTime { get; set; }
        /// <summary>
        /// Opening time for Additional Door Activation (ADA). The opening time is the time in seconds for which
        /// the lock will remain open without reading the credential again.
        /// </summary>
        [XmlElement(ElementName = "OpenTimeADA")]
        public string OpenTimeADA { get; set; }
        /// <summary>
        /// Mode for opening - 0=STANDARD, 1=EXIT BUTTON, 2=MONITOR, 3=CREDENTIAL OPENING (CRCT).
        /// </summary>
        [XmlElement(ElementName = "OpeningMode")]
        public string OpeningMode { get; set; }
        /// <summary>
        /// Defines lock and unlock timed periods table associated with the door. Comma separated ID list, if you
        /// associate more than one table.
        /// </summary>
        [XmlElement(ElementName = "TimedPeriodsTableID")]
        public string TimedPeriodsTableID { get; set; }
        /// <summary>
        /// Defines a list of the Door mode change tables between different modes of a single day for Exta 
        /// option. Comma separated ID list, if you associate more than one table.
        /// </summary>
        [XmlElement(ElementName = "AutomaticChangesTableID")]
        public string AutomaticChangesTableID { get; set; }
        /// <summary>
        /// Code used by an office user to unlock the door with a standart credential (E.g. Instead of the Exit
        /// Button). Could be used by SVN Wireless Access Units where cards are remotely unlocked using the 
        /// Unlock Button on the reader.
        /// </summary>
        [XmlElement(ElementName = "KeypadCode")]
        public string KeypadCode { get; set; }
        /// <summary>
        /// 0 = Do not audit elements like keypads (default) 1 = Audit them
        /// </summary>
        [XmlElement(ElementName = "AuditOnKeys")]
        public string AuditOnKeys { get; set; }
        /// <summary>
        /// True = operator should apply an antipassback to users with an antipassback zone mask. Antipassback is
        /// a control to impede a card which has accessed an antipassback-enabled Door, making a new attempt 
        /// until it has completed a legal universe journey.
        /// </summary>
        [XmlElement(ElementName = "AntipassbackEnabled")]
        public string AntipassbackEnabled { get; set; }
        /// <summary>
        /// True = meaning outward antipassback.
        /// </summary>
        [XmlElement(ElementName = "OutwardAntipassback")]
        public string OutwardAntipassback { get; set; }
        /// <summary>
        /// External identification of the World Time zone which defines the local timezone for the Door. 
        /// (This should also be used by the User so that the local time zone is shown on the reporting/audit 
        /// screen.
        /// </summary>
        [XmlElement(ElementName = "ExtWorldTimezoneID")]
        public string ExtWorldTimezoneID { get; set; }
        /// <summary>
        /// 0 = No update required (1) = Update required
        /// </summary>
        [XmlElement(ElementName = "UpdateRequired")]
        public string UpdateRequired { get; set; }
        /// <summary>
        /// 0 = Battery status unknown (0) = Battery low (2) = Battery OK
        /// </summary>
        [XmlElement(ElementName = "BatteryStatus")]
        public string BatteryStatus { get; set; }

        /// <summary>
        /// Links to door_zone which contain the assoziated zones of a door.
        /// </summary>
        [XmlElement(ElementName = "SaltoDB.MembershipList.Door_Zone")]
        public SaltoDB_MembershipList_Door_Zone Zones { get; set; }

        /// <summary>
        /// Links to door_location which contain the assoziated types of a door.
        /// </summary>
        [XmlElement(ElementName = "SaltoDB.MembershipList.Door_Location")]
        public SaltoDB_MembershipList_Door_Location Locations { get; set; }

        /// <summary>
        /// Links to door_function which contain the assoziated functions of a door.
        /// </summary>
        [XmlElement(ElementName = "SaltoDB.MembershipList.Door_Function")]
        public SaltoDB_MembershipList_Door_Function Functions { get; set; }
    }

    #region zone
    /// <summary>
    /// One membership row tying a door to a zone by their external IDs; the element name here must
    /// match the one the list class uses for its items.
    /// </summary>
    [XmlRootAttribute(ElementName = "SaltoDB.Membership.Door_Zone")]
    public class SaltoDB_Membership_Door_Zone
    {
        /// <summary>
        /// Holds the same value as the owning SaltoDBDoor.ExtDoorID, so a door's zone rows can be
        /// checked against it.
        /// </summary>
        [XmlElement(ElementName = "ExtDoorID")]
        public string ExtDoorID { get; set; }
        [XmlElement(ElementName = "ExtZoneID")]
        public string ExtZoneID { get; set; }
    }

    /// <summary>
    /// Wrapper element so XmlSerializer can read repeated zone rows nested under a door; without it
    /// the list would need to be flattened into the door element.
    /// </summary>
    [XmlRootAttribute(ElementName = "SaltoDB.MembershipList.Door_Zone")]
    public class SaltoDB_MembershipList_Door_Zone
    {
        /// <summary>
        /// XmlElement on a List makes each row appear as a sibling element with this name, with no
        /// extra container tag. If no rows are present the list stays null rather than empty.
        /// </summary>
        [XmlElement(ElementName = "SaltoDB.Membership.Door_Zone")]
        public List<SaltoDB_Membership_Door_Zone> Zone { get; set; }
    }
    #endregion zone

    #region location
    /// <summary>
    /// One membership row tying a door to a location ID.
    /// </summary>
    [XmlRootAttribute(ElementName = "SaltoDB.Membership.Door_Location")]
    public class SaltoDB_Membership_Door_Location
    {
        /// <summary>
        /// Matches the owning door's ExtDoorID.
        /// </summary>
        [XmlElement(ElementName = "ExtDoorID")]
        public string ExtDoorID { get; set; }
        /// <summary>
        /// This is LocationID, not ExtLocationID as the zone row uses ExtZoneID, so element names
        /// here differ in pattern and must be kept as they stand.
        /// </summary>
        [XmlElement(ElementName = "LocationID")]
        public string LocationID { get; set; }
    }

    /// <summary>
    /// Wrapper element for the repeated door-location rows under a door.
    /// </summary>
    [XmlRootAttribute(ElementName = "SaltoDB.MembershipList.Door_Location")]
    public class SaltoDB_MembershipList_Door_Location
    {
        /// <summary>
        /// Repeated sibling elements with this name fill the list; it stays null when none are
        /// present.
        /// </summary>
        [XmlElement(ElementName = "SaltoDB.Membership.Door_Location")]
        public List<SaltoDB_Membership_Door_Location> Location { get; set; }
    }
    #endregion location

    #region function
    /// <summary>
    /// One membership row tying a door to a function ID.
    /// </summary>
    [XmlRootAttribute(ElementName = "SaltoDB.Membership.Door_Function")]
    public class SaltoDB_Membership_Door_Function
    {
        /// <summary>
        /// Matches the owning door's ExtDoorID.
        /// </summary>
        [XmlElement(ElementName = "ExtDoorID")]
        public string ExtDoorID { get; set; }
        [XmlElement(ElementName = "FunctionID")]
        public string FunctionID { get; set; }
    }

    /// <summary>
    /// Wrapper element for the repeated door-function rows under a door.
    /// </summary>
    [XmlRootAttribute(ElementName = "SaltoDB.MembershipList.Door_Function")]
    public class SaltoDB_MembershipList_Door_Function
    {
        /// <summary>
        /// Repeated sibling elements with this name fill the list; it stays null when none are
        /// present.
        /// </summary>
        [XmlElement(ElementName = "SaltoDB.Membership.Door_Function")]
        public List<SaltoDB_Membership_Door_Function> Function { get; set; }
    }
    #endregion function
}
