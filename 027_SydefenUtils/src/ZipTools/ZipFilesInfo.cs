/*
 * Copied on assignment; a default instance leaves all three fields null.
 */
using Sydefen.Definitions.Common;

namespace Sydefen.Utils.ZipTools
{
    public struct ZipFilesInfo
    {
        public StringList Files;
        public string ZipContainerFile;
        public string SolutionPath;
    }
}
