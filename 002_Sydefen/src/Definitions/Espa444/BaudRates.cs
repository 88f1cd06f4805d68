namespace Sydefen.Definitions.Espa444
{
    /// <summary>
    /// Baud rates of an ESPA 4.4.4 line (the value is the rate).
    /// </summary>
    public enum BaudRates
    {
        _300 = 300,
        _600 = 600,
        _1200 = 1200,
        _2400 = 2400,
        _4800 = 4800,
        _9600 = 9600
    }
}
