using System.Collections.Generic;

namespace Sydefen.Definitions.Files
{
    /// <summary>
    /// Which files belong to a saved solution.
    /// </summary>
    public static class FileExtensionsDef
    {
        /// <summary>
        /// The endings of the solution's XML files (the databases are named one by one by their
        /// users).
        /// </summary>
        public static List<string> GetSolutionFilesExtension()
        {
            List<string> result = new List<string>();
            foreach (KeyValuePair<SydefenFileType, string> pair in SydefenFileDef.FileTypeTpFileExtension)
            {
                if (pair.Key != SydefenFileType.XMLRessource)
                    result.Add(pair.Value);
            }
            return result;
        }
    }
}
