namespace Sydefen.Definitions.FaultManager
{
    /// <summary>
    /// How long a fault message is parked, in hours (the display hands its park time over as
    /// this number).
    /// </summary>
    public enum MalfunctionMessageParkingPeriods
    {
        None = 0,
        OneHour = 1,
        TwoHours = 2,
        FourHours = 4,
        EightHours = 8,
        TwelveHours = 12,
        OneDay = 24,
        OneWeek = 168
    }
}
