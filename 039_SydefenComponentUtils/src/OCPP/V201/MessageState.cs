namespace Sydefen.ComponentUtils.OCPP.V201
{
    /// <summary>
    /// Names the charger state in which a display message applies.
    /// </summary>
    public enum MessageState
    {
        Charging,
        Faulted,
        Idle,
        Unavailable
    }
}
