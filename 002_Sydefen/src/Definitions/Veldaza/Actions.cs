namespace Sydefen.Definitions.Veldaza
{
    /// <summary>
    /// Actions a Veldaza client can post to a device (the "action" of an action request).
    /// </summary>
    public enum Actions
    {
        On,
        Off,
        Brightness,
        Color,
        ColorTemp,
        BlindPosition,
        BlindAngle,
        TargetTemperature
    }
}
