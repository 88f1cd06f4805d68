namespace Sydefen.Definitions.PhillipsHue
{
    /// <summary>
    /// Commands to the Hue bridge: the increments of a group's brightness, hue and saturation.
    /// </summary>
    public enum Commands
    {
        INCBRI,
        INCHUE,
        INCSAT
    }
}
