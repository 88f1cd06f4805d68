namespace Sydefen.Definitions.SunForecast
{
    /// <summary>
    /// How the SunForecast component places the appointments of its channels into the forecast's
    /// sunny hours: by the channels' priorities, or each for its exact duration. Simpleton (the
    /// default) places none.
    /// </summary>
    public enum PlacerAlgorithm
    {
        Simpleton,
        eStrictPriorityBased,
        ePlaceExactDurations
    }
}
