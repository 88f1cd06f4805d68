namespace Sydefen.Definitions
{
    /// <summary>
    /// State of a button-like component. Upper-case names stand for the same values.
    /// </summary>
    public enum ButtonState
    {
        Undefined,
        UNDEFINED = Undefined,
        Unknown = Undefined,
        On,
        ON = On,
        Off,
        OFF = Off,
        Pressed,
        VisibleSwitchUndefined,
        VisibleSwitchOn,
        VisibleSwitchOff,
        AutomaticIsOn,
        AotutomaticIsOff
    }
}
