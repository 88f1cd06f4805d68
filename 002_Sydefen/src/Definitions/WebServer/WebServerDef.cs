namespace Sydefen.Definitions.WebServer
{
    /// <summary>
    /// Values of the web server's settings and network interface list.
    /// </summary>
    public class WebServerDef
    {
        /// <summary>
        /// Address family of a network interface entry.
        /// </summary>
        public enum eIPType
        {
            IPv4,
            IPv6
        }

        /// <summary>
        /// Language of the web server's user interface.
        /// </summary>
        public enum eLanguage
        {
            English,
            German
        }
    }
}
