using Sydefen.Editors;
using Sydefen.Editors.Upnp;

namespace Sydefen.ComponentProvider.Descriptions.Upnp
{
    /// <summary>
    /// class EditorInfos
    /// Editors are created on demand by the name
    /// of their type. So it is possible to register editors
    /// in the EditorsProvider singleton, which can be copied to
    /// Snapsots and created on demand.
    /// </summary>
    public class UpnpPropertyEditorInfos
    {
        /// <summary>
        /// static function for initialization 
        /// of the editor by the DescriptionProvider server
        /// </summary>
        public static void InitPropertyEditorInfos()
        {
            // Register Property Editors
            EditorsProvider.Singleton.RegisterEditorDescriptor("UpnpComponent.Channels", typeof(UpnpChannelsEditorDescriptor));
        }
    }
}
