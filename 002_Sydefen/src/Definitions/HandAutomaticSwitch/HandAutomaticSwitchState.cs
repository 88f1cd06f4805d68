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
        Auto,

        /// <summary>
        /// The view's names of the same states (its clicks: on, off, automatic).
        /// </summary>
        UNDEFINED = Undefined,
        IN_PROGRESS = Manual_On,
        OUT_PROGRESS = Manual_Off,
        OFF = Auto,

        /// <summary>
        /// The switch control's names (on red, automatic gold, unknown grey).
        /// </summary>
        UNKNOWN = Undefined,
        ON = Manual_On,
        AUTO = Auto
    }
}
