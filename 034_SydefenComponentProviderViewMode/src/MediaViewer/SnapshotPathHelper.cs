/*
 * Builds a timestamped PNG path for a snapshot of the given media and creates its folder. The
 * subfolder is the file name without extension for file URIs, or the host followed by the
 * flattened path for other URIs.
 */
using Sydefen.ComponentProvider.ViewModelVisible.MediaViewer;
using System;
using System.IO;

namespace Sydefen.ComponentProvider.ViewModelVisible.MediaViewer
{
    public static class SnapshotPathHelper
    {
        public static string GetSnapshotFilePath(string baseSnapshotFolder, Uri mediaUri)
        {
            if (mediaUri == null)
                throw new ArgumentNullException(nameof(mediaUri));

            string folderName;

            if (mediaUri.IsFile || mediaUri.Scheme == Uri.UriSchemeFile)
            {
                string filename = Path.GetFileNameWithoutExtension(mediaUri.LocalPath);
                folderName = SanitizeFolderName(filename);
            }
            else
            {
                string host = mediaUri.Host.Replace(":", "_");
                string path = mediaUri.AbsolutePath.Trim('/').Replace("/", "_");

                path = SanitizeFolderName(path);

                folderName = Path.Combine(SanitizeFolderName(host), path);
            }

            string folder = Path.Combine(baseSnapshotFolder, folderName);
            // CreateDirectory does nothing if the folder already exists.
            Directory.CreateDirectory(folder);

            // Names have one-second resolution, so two snapshots in the same second get the same
            // path.
            string timestamp = DateTime.Now.ToString("yyyyMMdd_HHmmss");
            string fileName = $"snapshot_{timestamp}.png";

            return Path.Combine(folder, fileName);
        }

        /// <summary>
        /// Replaces each character that is invalid in file names with '_'.
        /// </summary>
        private static string SanitizeFolderName(string name)
        {
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                name = name.Replace(c, '_');
            }
            return name;
        }
    }
}
