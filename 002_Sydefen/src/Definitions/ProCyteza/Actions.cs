namespace Sydefen.Definitions.ProCyteza
{
    /// <summary>
    /// Actions a ProCyteza client can put to a device (the "action" of an action request).
    /// </summary>
    public enum Actions
    {
        on,
        off,
        setBrightness,
        setColor,
        setColorTemp,
        setPosition,
        setAngle,
        setTargetTemp
    }
}
