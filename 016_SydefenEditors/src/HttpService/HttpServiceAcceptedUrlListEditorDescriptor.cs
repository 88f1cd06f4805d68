using Sydefen.Definitions.HttpListener;

namespace Sydefen.Editors.HttpService
{
    /// <summary>
    /// Property-grid editor of the addresses the HTTP listener accepts (HttpListenerComponent.AcceptedUrls),
    /// one address a line.
    /// </summary>
    public class HttpServiceAcceptedUrlListEditorDescriptor : StringListEditorDescriptor<HttpServiceAcceptedUrlList>
    {
        public HttpServiceAcceptedUrlListEditorDescriptor()
            : base("Accepted URLs")
        {
        }
    }
}
