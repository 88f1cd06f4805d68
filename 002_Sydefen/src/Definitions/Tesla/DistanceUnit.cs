namespace Sydefen.Definitions.Tesla
{
    /// <summary>
    /// The unit the Tesla component sends distances, ranges and speeds in (the cloud service gives
    /// miles).
    /// </summary>
    public enum DistanceUnit
    {
        Kilometer,
        Miles
    }
}
