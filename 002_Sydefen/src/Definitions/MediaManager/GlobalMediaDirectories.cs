using Sydefen.Definitions.Paths;

namespace Sydefen.Definitions.MediaManager
{
    /// <summary>
    /// Folders of the media shared by all projects.
    /// </summary>
    public static class GlobalMediaDirectories
    {
        /// <summary>
        /// The user's own images.
        /// </summary>
        public static string GetImagesCustomDirectory()
        {
            return PathDef.EditorMediaImagesCustomFolder;
        }
    }
}
