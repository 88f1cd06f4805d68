namespace Sydefen.Definitions.VoIP
{
    /// <summary>
    /// The video quality of a door phone's camera stream. Stored in the settings by name, so each
    /// name keeps its own value.
    /// </summary>
    public enum EiBVideoQuality
    {
        Low,
        VeryLow,
        Medium,
        High,
        VeryHight,
        LOW,
        AVERAGE,
        GOOD,
        EXCELLENT,
        DQCif,
        Min,
        Max
    }
}
