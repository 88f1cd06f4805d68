namespace Sydefen.Editor.Definitions
{
    /// <summary>
    /// Menu states the main form switches between depending on what is loaded.
    /// </summary>
    public enum MainformMenuState
    {
        eNoProject,
        eNewProject,
        eNewPage,
        eLoadedProject,

        // The names the editor's main form, its presenter and its controller give the states.
        Init = eNoProject,
        NoSolution = eNoProject,
        NewProject = eNewProject,
        solutionActive = eNewProject,
        NewPage = eNewPage,
        pageActive = eNewPage,
        LoadedProject = eLoadedProject,
        solutionLoaded = eLoadedProject,
        Communication = eLoadedProject
    }
}
