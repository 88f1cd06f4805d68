/*
 * Registers the editor descriptor type for the Channels property of PlazaShadingComponent with
 * EditorsProvider.Singleton under the key PlazaShadingComponent.Channels.
 */
using Sydefen.Editors;
using Sydefen.Editors.PlazaShading;

namespace Sydefen.ComponentProvider.Descriptions.PlazaShading
{
    public class PlazaShadingPropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor("PlazaShadingComponent.Channels", typeof(PlazaShadingChannelsEditorDescriptor), null);
        }
    }
}
