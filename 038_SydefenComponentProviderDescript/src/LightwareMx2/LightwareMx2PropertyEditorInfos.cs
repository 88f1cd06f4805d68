using Sydefen.Editors;
using Sydefen.Editors.LightwareMx2;

namespace Sydefen.ComponentProvider.Descriptions.LightwareMx2
{
    
    /// <summary>
    /// class EditorInfos
    /// Editors are created on demand by the name
    /// of their type. So it is possible to register editors
    /// in the EditorsProvider singleton, which can be copied to
    /// Snapsots and created on demand.
    /// </summary>
    public class LightwareMx2PropertyEditorInfos
    {
        /// <summary>
        /// static function for initialization 
        /// of the editor by the DescriptionProvider server
        /// </summary>
        public static void InitPropertyEditorInfos()
        {
            // Register Property Editors
            EditorsProvider.Singleton.RegisterEditorDescriptor("LightwareMx2Component.Protocol", typeof(EditorDescriptorProtocol));
         }
    }
}
