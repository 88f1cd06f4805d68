namespace Sydefen.Definitions.Husqvarna
{
    /// <summary>
    /// The service of a mower the actions go to, under the names of the wrapper, the component and
    /// its trimmer.
    /// </summary>
    public enum Services
    {
        CHARGING_STATION,
        mower = CHARGING_STATION,
        GardenaSmartMower = CHARGING_STATION
    }
}
