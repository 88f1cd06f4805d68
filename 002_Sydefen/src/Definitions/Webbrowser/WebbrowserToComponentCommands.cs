namespace Sydefen.Definitions.Webbrowser
{
    /// <summary>
    /// What a web browser view tells its component.
    /// </summary>
    public enum WebbrowserToComponentCommands
    {
        BeginDocumentLoad,
        EndDocumentLoad,
        Refresh
    }
}
