namespace Sydefen.Definitions.GraphicalLogic
{
    /// <summary>
    /// The three delays of a logic timer: switch-on delay, switch-off delay and pulse duration.
    /// </summary>
    public enum TimerDelayType
    {
        On,
        Off,
        Pulse,
        // the names the runtime access uses for the same delays
        OnDelay = On,
        OffDelay = Off
    }
}
