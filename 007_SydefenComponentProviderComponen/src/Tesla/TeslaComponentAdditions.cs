namespace Sydefen.ComponentProvider.Components.Tesla
{
    /// <summary>
    /// What the other parts of the component call and no part holds: the style names of the
    /// controls that the handlers' EventHandler attributes name, and the debug output without the
    /// trace log.
    /// </summary>
    public partial class TeslaComponent
    {
        private const string StyleNameBooleanSwitchTrueFalse = "BooleanSwitchTrueFalse";
        private const string StyleNameButtonCar = "ButtonCar";
        private const string StyleNameForButton = "Button";
        private const string StyleNameForMediaPlaybackControl = "MediaPlaybackControl";
        private const string StyleNameForMediaSkip = "MediaSkip";
        private const string StyleNameForMediaVolume = "MediaVolume";
        private const string StyleNameSetNumeric = "SetNumeric";
        private const string StyleNameSetNumericAndButton = "SetNumericAndButton";

        private void PrintMessageToDebugSp(string message)
        {
            PrintMessageToDebugSp(message, false);
        }
    }
}
