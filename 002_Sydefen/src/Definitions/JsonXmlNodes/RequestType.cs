namespace Sydefen.Definitions.JsonXmlNodes
{
    /// <summary>
    /// Where the JSON/XML nodes component reads its document from: a file, a web request (the
    /// editor says WebRequest, the component Web) or a text received on its input.
    /// </summary>
    public enum RequestType
    {
        File,
        WebRequest,
        Text,

        Web = WebRequest
    }
}
