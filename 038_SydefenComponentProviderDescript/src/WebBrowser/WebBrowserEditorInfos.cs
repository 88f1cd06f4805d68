/*
 * Registers an editor descriptor for WebBrowserViewModel.BrowserEngine, the same type and property
 * names the description class passes for that property.
 */
using Sydefen.Editors;
using Sydefen.Editors.Webbrowser;

namespace Sydefen.ComponentProvider.Descriptions.WebBrowser
{
    public class WebbrowserEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor("WebBrowserViewModel.BrowserEngine", typeof(EditorDescriptorWebbrowserEngine));
        }
    }
}
