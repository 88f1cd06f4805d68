namespace Sydefen.Definitions
{
    /// <summary>
    /// Which text a switch text shows. Upper-case names stand for the same values.
    /// </summary>
    public enum SwitchTextState
    {
        Undefined,
        On,
        ON = On,
        Off,
        OFF = Off,
        Switch0,
        Switch1,
        AllChannels
    }
}
