namespace Sydefen.Definitions
{
    /// <summary>
    /// Names of the client's screens that can be chosen as start page.
    /// </summary>
    public static class Startpage
    {
        private const string MAIN_SCREEN = "Main";

        /// <summary>
        /// The client's main screen (the project's own start page).
        /// </summary>
        public static string GetClientScreenNameForMain()
        {
            return MAIN_SCREEN;
        }
    }
}
