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
        eLoadedProject
    }
}
