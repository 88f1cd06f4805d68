namespace Sydefen.Definitions.Webbrowser
{
    /// <summary>
    /// What a web browser component asks its views to do.
    /// </summary>
    public enum WebbrowserToViewCommands
    {
        NavigateUrl,
        GoToItemIndex,
        BlockPopUps,
        AllowPopUps,
        Back,
        Next,
        Print,
        Reload,
        SetZoom
    }
}
