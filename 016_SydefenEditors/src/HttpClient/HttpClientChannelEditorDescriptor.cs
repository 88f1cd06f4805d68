using Sydefen.Definitions.HttpClient;

namespace Sydefen.Editors.HttpClient
{
    /// <summary>
    /// Property-grid editor of the HTTP client's channels (HttpClientComponent.HttpClientChannels).
    /// </summary>
    public class HttpClientChannelEditorDescriptor : ChannelGridEditorDescriptor<HttpClientChannelList, HttpClientChannel, HttpClientChannelListEditorForm>
    {
    }
}
