namespace Sydefen.Definitions.ProCyteza
{
    /// <summary>
    /// Values of a device's state as the ProCyteza REST interface names them.
    /// </summary>
    public enum QueryTypes
    {
        onOff,
        brightness,
        color,
        colorTemp,
        position,
        angle,
        targetTemp,
        currentTemp
    }
}
