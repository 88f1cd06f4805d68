namespace Sydefen.Definitions.Lutron
{
    /// <summary>
    /// Kind of a component of a Lutron device: a keypad button (its press, hold and multi-tap
    /// data points) or a keypad LED (its on/off, flash and rapid flash data points). The editor
    /// names them Panel..., the trimmer RadioRa2SelectKeypad..., the component BUTTON and LED.
    /// </summary>
    public enum ComponentTypes
    {
        Unknown = 0,
        BUTTON = 1,
        LED = 2,
        PanelButton = BUTTON,
        PanelLED = LED,
        RadioRa2SelectKeypadButton = BUTTON,
        RadioRa2SelectKeypadLed = LED,
    }
}
