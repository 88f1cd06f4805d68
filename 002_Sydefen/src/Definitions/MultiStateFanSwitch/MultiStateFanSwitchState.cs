namespace Sydefen.Definitions.MultiStateFanSwitch
{
    /// <summary>
    /// Stage of a multi-state fan switch.
    /// </summary>
    public enum MultiStateFanSwitchState
    {
        Undefined
    }
}
