/*
 * Registers EditorDescriptorChannels for Channels under "AudacAmpComponent.Channels", the type and
 * property name joined by a dot.
 */
using Sydefen.Definitions;
using Sydefen.Editors;
using Sydefen.Editors.AudacAmp;

namespace Sydefen.ComponentProvider.Descriptions.AudacAmp
{
    public class AudacAmpPropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor("AudacAmpComponent.Channels", typeof(EditorDescriptorChannels), null);
        }
    }
}
