namespace Sydefen.Definitions.VoIP
{
    /// <summary>
    /// The noise reduction of a door phone's microphone. Stored in the settings by name, so each
    /// name keeps its own value.
    /// </summary>
    public enum EiBNoiseReductionLevel
    {
        NoReduction,
        Low,
        Medium,
        High,
        None,
        Off,
        Level1,
        Level2,
        Level3,
        Dafault1Db,
        Max3Db,
        Min6Db
    }
}
