namespace Sydefen.Editor.UI
{
    /// <summary>
    /// The file patterns of the editor's solution files (&lt;Name&gt;.SydefenV3Solution): the
    /// pattern a folder is searched with and the filter of the open file dialog.
    /// </summary>
    public static class SolutionFileSelectHelper
    {
        private const string SOLUTION_FILE_PATTERN = "*.SydefenV3Solution";

        /// <summary>
        /// The search pattern of the solution files in a folder.
        /// </summary>
        public static string GetLoadFileFilter()
        {
            return SOLUTION_FILE_PATTERN;
        }

        /// <summary>
        /// The filter of the dialog that opens a solution.
        /// </summary>
        public static string GetOpenFileDialogFilter()
        {
            return "Sydefen solution (" + SOLUTION_FILE_PATTERN + ")|" + SOLUTION_FILE_PATTERN;
        }
    }
}
