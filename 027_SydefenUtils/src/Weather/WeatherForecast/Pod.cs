/*
 * Two-member enum; D is zero and the default value.
 */
namespace Sydefen.Utils.Weather.WeatherForecast
{
    public enum Pod
    {
        D
        , N
    }
}
