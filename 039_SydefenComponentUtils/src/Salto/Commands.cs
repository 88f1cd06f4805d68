/*
 * Names the Salto commands. Each member holds its command text in a Description attribute from
 * System.ComponentModel, and the distinct commands have explicit numbers 0 to 9. The ReadEntities_
 * members reuse the numbers and texts of the list reads, so each equals its target. Four delegate
 * types give the signatures of the connection, debug, event and incoming-message callbacks.
 */
using System.ComponentModel;

namespace Sydefen.ComponentUtils.Salto
{
    public enum Commands
    {
        /// <summary>
        /// GetInfo is 0, which is also the value of a Commands variable that was never assigned.
        /// </summary>
        [Description("GetInfo")]
        GetInfo = 0,

        [Description("SaltoDBAuditTrail.Read")]
        AuditTrailRead = 1,

        [Description("SaltoDBDoorList.Read")]
        DoorListRead = 2,

        [Description("SaltoDBLockerList.Read")]
        LockerListRead = 3,

        [Description("SaltoDBHotelRoomList.Read")]
        HotelRoomListRead = 4,

        [Description("SaltoDBHotelSuiteList.Read")]
        HotelSuiteListRead = 5,

        [Description("SaltoDBZoneList.Read")]
        ZoneListRead = 6,

        [Description("SaltoDBLocationList.Read")]
        LocationListRead = 7,

        [Description("SaltoDBfunctionList.Read")]
        FunctionListRead = 8,

        [Description("SaltoDBUserList.Read")]
        UsersRead = 9,

        // the names the entity editor reads the lists by (same command texts)
        [Description("SaltoDBDoorList.Read")]
        ReadEntities_Doors = DoorListRead,

        [Description("SaltoDBLockerList.Read")]
        ReadEntities_Lockers = LockerListRead,

        [Description("SaltoDBHotelRoomList.Read")]
        ReadEntities_Rooms = HotelRoomListRead,

        [Description("SaltoDBHotelSuiteList.Read")]
        ReadEntities_Suites = HotelSuiteListRead,

        [Description("SaltoDBZoneList.Read")]
        ReadEntities_Zones = ZoneListRead,

        [Description("SaltoDBLocationList.Read")]
        ReadEntities_Locations = LocationListRead,

        [Description("SaltoDBfunctionList.Read")]
        ReadEntities_Functions = FunctionListRead,
    }

    /// <summary>
    /// Each delegate takes a single event-args object of the matching type.
    /// </summary>
    public delegate void ConnectionDelegate(ConnectionEventArgs Args);
    public delegate void DebugDelegate(DebugEventArgs Args);
    public delegate void EventReceivedDelegate(EventReceivedEventArgs Args);
    public delegate void MessageFromSaltoReceivedDelegate(MessageFromSaltoReceivedEventArgs Args);
}
