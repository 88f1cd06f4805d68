namespace Sydefen.Definitions.ColorShow
{
    /// <summary>
    /// How the colours of a colour show are sent to the lights.
    /// </summary>
    public enum ColorShowMode
    {
        RGB_Mode
    }
}
