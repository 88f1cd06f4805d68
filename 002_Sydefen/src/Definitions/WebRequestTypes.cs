namespace Sydefen.Definitions
{
    /// <summary>
    /// HTTP method of a web request. Several names of one method stand for the same value.
    /// </summary>
    public enum WebRequestTypes
    {
        GET,
        Get = GET,
        get = GET,
        HttpGet = GET,
        POST,
        Post = POST,
        post = POST,
        HttpPost = POST,
        PUT,
        Put = PUT,
        DELETE,
        /// <summary>Plain request, method chosen by the framework (GET).</summary>
        HttpRequest,
        XmlHttpRequest
    }
}
