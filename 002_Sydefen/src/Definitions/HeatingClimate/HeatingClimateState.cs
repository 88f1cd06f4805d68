namespace Sydefen.Definitions.HeatingClimate
{
    /// <summary>
    /// Operating mode of a room temperature controller; the numbers are the mode values on the bus.
    /// </summary>
    public enum HeatingClimateState
    {
        undefined = 0,
        eco = 1,
        protection = 2,
        timer = 3,
        comfort = 4
    }
}
