/*
 * Maps three Profibus properties to editor descriptor types in the shared EditorsProvider
 * registry, each under a key of the form "ProfibusComponent.<property>", matching the owner and
 * property names used in ProfibusComponentPropertyDescriptions.
 */
using Sydefen.Editors;
using Sydefen.Editors.Profibus;

namespace Sydefen.ComponentProvider.Descriptions.Profibus
{
    public class ProfibusPropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor
                ("ProfibusComponent.Interface", typeof(EditorDescriptorInterface));
            EditorsProvider.Singleton.RegisterEditorDescriptor
                ("ProfibusComponent.Channels", typeof(EditorDescriptorChannels));
            EditorsProvider.Singleton.RegisterEditorDescriptor
                ("ProfibusComponent.UpdateDelay", typeof(EditorDescriptorUpdateDelay));
        }
    }
}
