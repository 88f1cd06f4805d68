using Sydefen.Editors;
using Sydefen.Editors.Keba;

namespace Sydefen.ComponentProvider.Descriptions.Keba
{
    /// <summary>
    /// Provides the property editor infos of the driver according to the capability
    /// </summary>
    public class KebaPropertyEditorInfos
    {
        /// <summary>
        /// Init the required property editors 
        /// </summary>
        public static void InitPropertyEditorInfos()
        {
            // File selection
            EditorsProvider.Singleton.RegisterEditorDescriptor("KebaComponent.HistoryExortFile", typeof(EditorDescriptorFilename), null);
        }
    }
}
