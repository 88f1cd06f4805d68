/*
 * Registers SonosPlayerPropertyEditorDescriptor with EditorsProvider under
 * "SonosConnectionComponent.SonosPlayer", the same component and property names that
 * SonosConnectionPropertyDescription describes.
 */
using Sydefen.Definitions;
using Sydefen.Editors;
using Sydefen.Editors.Sonos;

namespace Sydefen.ComponentProvider.Descriptions.SonosConnection
{
    public class SonosComponentEditorInfo
    {
        public static void InitPropertyEditorInfos()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor("SonosConnectionComponent.SonosPlayer", typeof(SonosPlayerPropertyEditorDescriptor), null);
        }
    }
}
