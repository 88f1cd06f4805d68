/*
 * Five weather conditions; Clouds is zero, so the default.
 */
namespace Sydefen.Utils.Weather.WeatherForecastDataDaily
{
    public enum Main
    {
        Clouds, Rain, Snow, Clear, Extreme
    }
}
