namespace Sydefen.Definitions
{
    /// <summary>
    /// What a button sends when it is pressed.
    /// </summary>
    public enum ButtonBaseOutput
    {
        OnOff,
        On,
        Off,
        Toggle,
        Impulse
    }
}
