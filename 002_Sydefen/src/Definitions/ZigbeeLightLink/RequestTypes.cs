namespace Sydefen.Definitions.ZigbeeLightLink
{
    /// <summary>
    /// HTTP methods of a request to the gateway's REST API (the functions write them in lower
    /// case: the same values).
    /// </summary>
    public enum RequestTypes
    {
        GET,
        PUT,
        POST,
        get = GET,
        put = PUT,
        post = POST
    }
}
