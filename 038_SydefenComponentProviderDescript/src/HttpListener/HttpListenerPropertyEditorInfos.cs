/*
 * Binds the HttpServiceChannels and AcceptedUrls properties of HttpListenerComponent to their
 * editor descriptor types in the EditorsProvider singleton. Both keys use the property names from
 * HttpListenerPropertyDescription, not its resource keys.
 */
using Sydefen.Editors;
using Sydefen.Editors.HttpService;

namespace Sydefen.ComponentProvider.Descriptions.HttpListener
{
  public class HttpListenerPropertyEditorInfos
  {
    public static void InitPropertyEditorInfos()
    {
      EditorsProvider.Singleton.RegisterEditorDescriptor("HttpListenerComponent.HttpServiceChannels", typeof(HttpServiceChannelEditorDescriptor), null);

      EditorsProvider.Singleton.RegisterEditorDescriptor("HttpListenerComponent.AcceptedUrls", typeof(HttpServiceAcceptedUrlListEditorDescriptor), null);
    }
  }
}
