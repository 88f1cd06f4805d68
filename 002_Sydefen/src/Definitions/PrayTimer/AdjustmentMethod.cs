namespace Sydefen.Definitions.PrayTimer
{
    /// <summary>
    /// How Fajr and Isha are bounded at high latitudes, where the twilight angle may not be
    /// reached: not at all, by half the night, by a seventh of the night, or by the angle's part
    /// of the night.
    /// </summary>
    public enum AdjustmentMethod
    {
        None = 0,
        MidNight = 1,
        OneSeventh = 2,
        AngleBased = 3
    }
}
