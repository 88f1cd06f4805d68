namespace Sydefen.Definitions.FrogBlue
{
    /// <summary>
    /// Stop bits of the FrogBlue stick's serial port (the wrapper's names and the editor's
    /// STOPBITS_... names stand for the same value).
    /// </summary>
    public enum StopBits
    {
        One,
        Two,
        STOPBITS_ONE = One,
        STOPBITS_TWO = Two
    }
}
