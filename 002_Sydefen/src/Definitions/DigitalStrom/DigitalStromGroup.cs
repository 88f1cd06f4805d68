namespace Sydefen.Definitions.DigitalStrom
{
    /// <summary>
    /// The digitalSTROM groups (colours) the component names, by their number at the dSS:
    /// 3 heating (blue), 8 joker (black).
    /// </summary>
    public enum DigitalStromGroup : byte
    {
        Heating = 3,
        Black = 8
    }
}
