namespace Sydefen.Definitions.Webbrowser
{
    /// <summary>
    /// The resource keys of the web browser view's styles, one a browser.
    /// </summary>
    public static class WebbrowserEngineStyles
    {
        /// <summary>
        /// The key of the browser's template: the browser's name followed by "Style".
        /// </summary>
        public static string GetStyleKey(WebbrowserEngine engine)
        {
            return engine.ToString() + "Style";
        }
    }
}
