/*
 * Registers HttpClientChannelEditorDescriptor as the editor for the HttpClientChannels property of
 * HttpClientComponent in the shared EditorsProvider.
 */
using Sydefen.Editors;
using Sydefen.Editors.HttpClient;

namespace Sydefen.ComponentProvider.Descriptions.HttpClient
{
  public class HttpClientPropertyEditorInfos
  {
    public static void InitPropertyEditorInfos()
    {
      EditorsProvider.Singleton.RegisterEditorDescriptor("HttpClientComponent.HttpClientChannels", typeof(HttpClientChannelEditorDescriptor), null);
    }
  }
}
