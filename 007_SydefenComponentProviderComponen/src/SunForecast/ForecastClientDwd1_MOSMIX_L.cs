namespace Sydefen.ComponentProvider.Components.SunForecast
{
    /// <summary>
    /// The component imports the members of this class (using static) and calls none of them: its
    /// forecast comes from the forecast service through 039's SunForecastWrapper.
    /// </summary>
    internal static class ForecastClientDwd1_MOSMIX_L
    {
    }
}
