namespace Sydefen.ComponentProvider.Components.MultiIO
{
    /// <summary>
    /// The camera archive's names of the HTTP content kinds of a MultiIO response (the values of
    /// HttpContentType).
    /// </summary>
    public static class HttpContentTypes
    {
        public const HttpContentType HttpTextContent = HttpContentType.Text;

        public const HttpContentType HttpBinaryContent = HttpContentType.Binary;
    }
}
