using System;

namespace Sydefen.Definitions.Netatmo
{
    /// <summary>
    /// Account of the Netatmo component at the Netatmo cloud: the app's client id and secret, the
    /// user's login or the redirect URL of the authorisation code flow, the requested scope, the
    /// request timeout (ms), and the tokens the cloud handed out.
    /// </summary>
    [Serializable]
    public class Connection
    {
        public string ClientId { get; set; } = "";

        public string ClientSecret { get; set; } = "";

        public string User { get; set; } = "";

        public string Password { get; set; } = "";

        public string Scope { get; set; } = "";

        public string RedirectUrl { get; set; } = "";
        /// <summary>
        /// Where the authorization dialog asks for the code the redirect received (by its state).
        /// </summary>
        public string RedirectCheckCodeUrl { get; set; } = "";

        /// <summary>
        /// Address of the Netatmo cloud the token and data calls go to.
        /// </summary>
        public string BaseUrl { get; set; } = "https://api.netatmo.com";

        public int Timeout { get; set; } = 10000;

        public string AccessToken { get; set; } = "";

        public string RefreshToken { get; set; } = "";
    }
}
