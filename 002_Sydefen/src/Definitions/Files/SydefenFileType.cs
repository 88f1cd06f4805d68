namespace Sydefen.Definitions.Files
{
    /// <summary>
    /// The kinds of files a solution consists of.
    /// </summary>
    public enum SydefenFileType
    {
        /// <summary>
        /// No solution file type: the zero value a file gets whose ending none of the types has.
        /// </summary>
        None,
        SolutionInfo,
        ProjectInfo,
        UserInfo,
        ComponentProvider,
        ViewModels,
        SydefenViewModel,
        SPNetwork,
        SelectionModel,
        CommandManagement,
        RessourceManagement,
        XMLRessource,
        XView,
        SydefenCurve,
        DLSolarCharge,
        Backup
    }
}
