namespace Sydefen.Definitions.Paths
{
    /// <summary>
    /// The state the editor's main window starts in (setting Common/AutoStart/WindowState).
    /// </summary>
    public enum SydefenWindowState
    {
        Normal,
        Minimized,
        Maximized
    }
}
