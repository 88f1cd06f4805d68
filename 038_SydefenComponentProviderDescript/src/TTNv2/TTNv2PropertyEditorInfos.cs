using Sydefen.Editors;
using Sydefen.Editors.TTNv2;

namespace Sydefen.ComponentProvider.Descriptions.TTNv2
{
    
    /// <summary>
    /// class EditorInfos
    /// Editors are created on demand by the name
    /// of their type. So it is possible to register editors
    /// in the EditorsProvider singleton, which can be copied to
    /// Snapsots and created on demand.
    /// </summary>
    public class TTNv2PropertyEditorInfos
    {
        /// <summary>
        /// static function for initialization 
        /// of the editor by the DescriptionProvider server
        /// </summary>
        public static void InitPropertyEditorInfos()
        {
            // Register Property Editors
            EditorsProvider.Singleton.RegisterEditorDescriptor("TTNv2Component.Channels", typeof(TTNv2ChannelsEditorDescriptor));
            // The registration keys match the property names in
            // TTNv2ComponentPropertyDescriptions. A renamed property would silently lose its
            // editor.
            EditorsProvider.Singleton.RegisterEditorDescriptor("TTNv2Component.Profiles", typeof(TTNv2DeviceProfilesEditorDescriptor));
            // Uses the shared EditorDescriptorConnection.
            EditorsProvider.Singleton.RegisterEditorDescriptor("TTNv2Component.Connection", typeof(EditorDescriptorConnection));

        }
    }
}
