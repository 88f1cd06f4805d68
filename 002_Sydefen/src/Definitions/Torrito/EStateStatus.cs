namespace Sydefen.Definitions.Torrito
{
    /// <summary>
    /// The status of an appliance as the cloud's raw number gives it.
    /// </summary>
    public enum EStateStatus : short
    {
        Off = 1,
        On = 2,
        Programmed = 3,
        ProgammedWaitingToStart = 4,
        Running = 5,
        Pause = 6,
        ProgramEnded = 7,
        Failure = 8,
        ProgramInterrupted = 9,
        Idle = 10,
        RinseHold = 11,
        Service = 12,
        Superfreezing = 13,
        Supercooling = 14,
        Superheating = 15,
        SuperfreezingandSupercooling = 146,
        NotConnected = 255
    }
}
