namespace Sydefen.Definitions.Torrito
{
    /// <summary>
    /// The process actions of the appliance cloud, by their numbers (1 to 7).
    /// </summary>
    public enum ProcessActions
    {
        Start = 1,
        Stop = 2,
        Pause = 3,
        StartSuperfreezing = 4,
        StopSuperfreezing = 5,
        StartSupercooling = 6,
        StopSupercooling = 7
    }
}
