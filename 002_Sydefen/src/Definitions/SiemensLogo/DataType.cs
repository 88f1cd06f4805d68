namespace Sydefen.Definitions.SiemensLogo
{
    /// <summary>
    /// How a LOGO! register is shown on a point: as a bit, the whole word unsigned or signed, or
    /// its low or high byte.
    /// </summary>
    public enum DataType
    {
        Bit,
        UInt16,
        Int16,
        LowByte,
        HighByte
    }
}
