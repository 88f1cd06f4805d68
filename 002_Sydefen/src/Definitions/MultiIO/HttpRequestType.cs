namespace Sydefen.Definitions.MultiIO
{
    /// <summary>
    /// Method of an HTTP entry: GET appends the payload to the URL, POST sends it as the body.
    /// </summary>
    public enum HttpRequestType
    {
        Get = 0,
        Post = 1
    }
}
