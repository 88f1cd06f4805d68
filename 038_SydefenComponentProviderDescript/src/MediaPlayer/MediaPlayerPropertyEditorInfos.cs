/*
 * Registers a custom editor for the media player's MediaSource property under the key of owner
 * type and property name joined by a dot, with no editor data.
 */
using Sydefen.Definitions;
using Sydefen.Editors;
using Sydefen.Editors.MediaPlayerMediaSourceEditor;

namespace Sydefen.ComponentProvider.Descriptions.MediaPlayer
{
    public class MediaPlayerPropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor("MediaPlayerViewModel.MediaSource", typeof(MediaPlayerMediaSourceEditorDescriptor), (EditorData)null);
        }
    }
}
