namespace Sydefen.Definitions.Webbrowser
{
    /// <summary>
    /// The browser a web browser view shows its pages with, in the order of the editor's list
    /// (InternetExplorer, Chrome).
    /// </summary>
    public enum WebbrowserEngine
    {
        InternetExplorer,
        /// <summary>
        /// The Chromium browser (CefSharp), on every platform.
        /// </summary>
        CrossWindowsPlatform
    }
}
