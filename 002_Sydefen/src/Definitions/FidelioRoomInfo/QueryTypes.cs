namespace Sydefen.Definitions.FidelioRoomInfo
{
    /// <summary>
    /// What a query of the room info interface asks for.
    /// </summary>
    public enum QueryTypes
    {
        Events,
        Reservations
    }
}
