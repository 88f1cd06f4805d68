namespace Sydefen.Definitions.ColorShow
{
    /// <summary>
    /// How the colours of a colour show are sent to the lights: red, green, blue (with white and
    /// a luminosity each in RGBW mode), or as discrete colours of the hardware, whose colour circle
    /// the editor shows the other way round in the inverse mode.
    /// </summary>
    public enum ColorShowMode
    {
        RGB_Mode,
        RGBW_Mode,
        DiscreteHardware,
        InverseDiscreteHardware
    }
}
