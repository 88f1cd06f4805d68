using Sydefen.Editors;
using Sydefen.Editors.Torrito;


namespace Sydefen.ComponentProvider.Descriptions.Torrito
{
    
    /// <summary>
    /// class EditorInfos
    /// Editors are created on demand by the name
    /// of their type. So it is possible to register editors
    /// in the EditorsProvider singleton, which can be copied to
    /// Snapsots and created on demand.
    /// </summary>
    public class TorritoPropertyEditorInfos
    {
        /// <summary>
        /// static function for initialization 
        /// of the editor by the DescriptionProvider server
        /// </summary>
        public static void InitPropertyEditorInfos()
        {
            // Register Property Editors
            EditorsProvider.Singleton.RegisterEditorDescriptor("TorritoComponent.Channels", typeof(TorritoChannelsEditorDescriptor));
            // The key "TorritoComponent.Connection" must match the property name registered in the
            // descriptions.
            EditorsProvider.Singleton.RegisterEditorDescriptor("TorritoComponent.Connection", typeof(EditorDescriptorConnection));

        }
    }
}
