using System;

namespace Sydefen.Definitions.HomeConnect
{
    /// <summary>
    /// The Home Connect cloud the component talks to: the server's address, the client (ID,
    /// secret, scope) registered for the component, the tokens got by the authorization (the
    /// session token for the requests, the refresh token to renew it every so many hours) and
    /// the request timeout in seconds.
    /// </summary>
    [Serializable]
    public class ConnectionConfig : ICloneable
    {
        public string Server { get; set; } = "https://api.home-connect.com";

        public string ClientId { get; set; } = string.Empty;

        public string ClientSecret { get; set; } = string.Empty;

        public string Scope { get; set; } = "IdentifyAppliance Monitor Settings Control";

        public string SessionToken { get; set; } = string.Empty;

        public string RefreshToken { get; set; } = string.Empty;

        /// <summary>
        /// The address the cloud sends the user back to after a sign-in in the browser.
        /// </summary>
        public string RedirectUrl { get; set; } = string.Empty;

        public int TokenRefreshIntervallHours { get; set; } = 12;

        /// <summary>
        /// Seconds.
        /// </summary>
        public int Timeout { get; set; } = 10;

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
