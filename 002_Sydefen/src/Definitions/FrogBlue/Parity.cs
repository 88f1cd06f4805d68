namespace Sydefen.Definitions.FrogBlue
{
    /// <summary>
    /// Parity of the FrogBlue stick's serial port (the wrapper's names and the editor's
    /// PARITY_... names stand for the same value).
    /// </summary>
    public enum Parity
    {
        None,
        Odd,
        Even,
        PARITY_NONE = None,
        PARITY_ODD = Odd,
        PARITY_EVEN = Even
    }
}
