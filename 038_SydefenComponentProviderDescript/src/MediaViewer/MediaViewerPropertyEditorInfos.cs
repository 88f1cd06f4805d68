/*
 * Attaches editor descriptor types to three MediaViewerViewModel properties through the
 * EditorsProvider singleton. SnapshotPath and LastSnapshotPath share the folder browser
 * descriptor. Each key must match the type under which MediaViewerPropertyDescription registers
 * that property.
 */
using Sydefen.Editors;
using Sydefen.Editors.MediaViewer;

namespace Sydefen.ComponentProvider.Descriptions.MediaViewer
{
    public class MediaViewerPropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor("MediaViewerViewModel.SnapshotPath", typeof(EditorDescriptorFolderBrowserDialog));
            EditorsProvider.Singleton.RegisterEditorDescriptor("MediaViewerViewModel.LastSnapshotPath", typeof(EditorDescriptorFolderBrowserDialog));
            EditorsProvider.Singleton.RegisterEditorDescriptor("MediaViewerViewModel.PlayList", typeof(PlayListEditorDescriptor));
        }
    }
}
