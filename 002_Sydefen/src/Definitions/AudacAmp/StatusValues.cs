namespace Sydefen.Definitions.AudacAmp
{
    /// <summary>
    /// Kind of a status the amplifier reports for an output (or, for the main screen, for itself).
    /// The driver and the component name the kinds differently; both names are one value.
    /// </summary>
    public enum StatusValues
    {
        VolumeValue,
        volumeOutput = VolumeValue,
        BassValue,
        bassOutput = BassValue,
        TrebleValue,
        trebbleOutput = TrebleValue,
        MuteState,
        muteOutput = MuteState,
        SelectedInputValue,
        Routing = SelectedInputValue,

        /// <summary>
        /// The values of the main screen in one text, fields separated by '^'.
        /// </summary>
        MainScreenInfo,
        MaxValue = MainScreenInfo
    }
}
