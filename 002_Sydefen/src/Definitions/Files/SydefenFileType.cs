namespace Sydefen.Definitions.Files
{
    /// <summary>
    /// The kinds of files a solution consists of.
    /// </summary>
    public enum SydefenFileType
    {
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
