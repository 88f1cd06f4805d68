namespace Sydefen.Definitions.PhillipsHue
{
    /// <summary>
    /// HTTP methods of a request to the Hue bridge's REST API.
    /// </summary>
    public enum RequestTypes
    {
        GET,
        PUT,
        POST
    }
}
