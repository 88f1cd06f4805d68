namespace Sydefen.Definitions.Controller
{
    /// <summary>
    /// Look of a controller, in the order of the editor's list (Standard, Jalousie, Jalousie
    /// Winkel, Rolladen, Licht Slider, Licht Slider Ticks, Dunkler Slider, Dunkler Slider Ticks,
    /// Thermometer, Glühlampe, Drehknopf, Thermometer2, Lautstärkeregler).
    /// </summary>
    public enum ControllerUiStyle
    {
        Default,
        WindowStyle,
        WindowFlipStyle,
        WindowSliderStyle,
        LightSliderStyle,
        LightSliderTickStyle,
        DefaultStyleColor2,
        DarkSliderTicksStyle,
        ThermometerStyle,
        LightBulbStyle,
        BubKnobStyle,
        Thermometer2Style,
        VolumeStyle
    }
}
