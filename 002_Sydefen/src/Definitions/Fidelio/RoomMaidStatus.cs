namespace Sydefen.Definitions.Fidelio
{
    /// <summary>
    /// Room status of a room (the FIAS room status codes 1..6 of the RS field).
    /// </summary>
    public enum RoomMaidStatus
    {
        Unknown = 0,
        DirtyVacant = 1,
        DirtyOccupied = 2,
        CleanVacant = 3,
        CleanOccupied = 4,
        InspectedVacant = 5,
        InspectedOccupied = 6
    }
}
