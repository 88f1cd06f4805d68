using Sydefen.Editors;
using Sydefen.Editors.RemoteTerminal;

namespace Sydefen.ComponentProvider.Descriptions.RemoteTerminal
{
    /// <summary>
    /// class EditorInfos
    /// Editors are created on demand by the name
    /// of their type. So it is possible to register editors
    /// in the EditorsProvider singleton, which can be copied to
    /// Snapsots and created on demand.
    /// </summary>
    public class RemoteTerminalPropertyEditorInfos
    {
        /// <summary>
        /// static function for initialization 
        /// of the editor by the DescriptionProvider server
        /// </summary>
        public static void InitPropertyEditorInfos()
        {
            // Register Property Editors
            EditorsProvider.Singleton.RegisterEditorDescriptor("RemoteTerminalComponent.Channels", typeof(RemoteTerminalChannelsEditorDescriptor));
            // Uses the shared ConnectionEditorDescriptor. The key must be the component name, a
            // dot, and the property name.
            EditorsProvider.Singleton.RegisterEditorDescriptor("RemoteTerminalComponent.Connection", typeof(ConnectionEditorDescriptor));
        }
    }
}
