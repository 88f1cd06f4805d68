namespace Sydefen.Definitions.Espa444
{
    /// <summary>
    /// Data bits of an ESPA 4.4.4 line (the value is the number of bits).
    /// </summary>
    public enum DataBits
    {
        _5 = 5,
        _6 = 6,
        _7 = 7,
        _8 = 8
    }
}
