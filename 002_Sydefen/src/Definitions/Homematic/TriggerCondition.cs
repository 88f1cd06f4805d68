namespace Sydefen.Definitions.Homematic
{
    /// <summary>
    /// When a system variable's value is sent: on every change, or only when a value rises or
    /// falls.
    /// </summary>
    public enum TriggerCondition
    {
        Change,
        Rising,
        Falling
    }
}
