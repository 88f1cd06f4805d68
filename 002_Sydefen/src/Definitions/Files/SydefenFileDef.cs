using System.Collections.Generic;

namespace Sydefen.Definitions.Files
{
    /// <summary>
    /// The file name endings of the solution's files, by file type. A solution file's type is the
    /// one whose ending its name has (compared without case).
    /// </summary>
    public static class SydefenFileDef
    {
        public static readonly Dictionary<SydefenFileType, string> FileTypeTpFileExtension = new Dictionary<SydefenFileType, string>()
        {
            { SydefenFileType.SolutionInfo, ".SydefenSolutionInfo" },
            { SydefenFileType.ProjectInfo, ".SydefenProject" },
            { SydefenFileType.UserInfo, ".SydefenUser" },
            { SydefenFileType.ComponentProvider, ".SydefenComponents" },
            { SydefenFileType.ViewModels, ".SydefenViewModels" },
            { SydefenFileType.SydefenViewModel, ".SydefenPageViewModel" },
            { SydefenFileType.SPNetwork, ".SydefenNet" },
            { SydefenFileType.SydefenCurve, ".SydefenCurve" },
            { SydefenFileType.XMLRessource, ".EisDB" }
        };
    }
}
