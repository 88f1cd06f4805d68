namespace Sydefen.Definitions.HandAutomaticSwitch
{
    /// <summary>
    /// State of a hand/automatic switch: switched on or off by hand, or left to the automatic.
    /// </summary>
    public enum HandAutomaticSwitchState
    {
        Undefined,
        Manual_On,
        Manual_Off,
        Auto
    }
}
