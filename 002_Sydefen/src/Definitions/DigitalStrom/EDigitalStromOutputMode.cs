namespace Sydefen.Definitions.DigitalStrom
{
    /// <summary>
    /// The output mode of a digitalSTROM device as the dSS reports it (outputMode); 0: the device
    /// has no output.
    /// </summary>
    public enum EDigitalStromOutputMode
    {
        None = 0
    }
}
