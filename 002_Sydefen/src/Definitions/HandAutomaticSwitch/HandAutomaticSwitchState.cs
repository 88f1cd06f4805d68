namespace Sydefen.Definitions.HandAutomaticSwitch
{
    /// <summary>
    /// State of a hand/automatic switch.
    /// </summary>
    public enum HandAutomaticSwitchState
    {
        Undefined
    }
}
