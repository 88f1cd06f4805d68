namespace Sydefen.Definitions.Veldaza
{
    /// <summary>
    /// Values of a device that a Veldaza client can query (the names are the ones of the REST
    /// interface's "query" parameter).
    /// </summary>
    public enum QueryTypes
    {
        OnOff,
        Brightness,
        Color,
        ColorTemp,
        BlindPosition,
        BlindAngle,
        TargetTemperature,
        CurrentTemperature
    }
}
