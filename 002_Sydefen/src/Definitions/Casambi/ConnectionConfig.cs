using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.Casambi
{
    /// <summary>
    /// Connection of the Casambi component to the Casambi REST API and its web socket: the server,
    /// the API key, the account (user and password), the request timeout in seconds, and the
    /// session tokens the server handed out (one for a user session, else one per network).
    /// </summary>
    [Serializable]
    public class ConnectionConfig : ICloneable
    {
        public string Server { get; set; } = "";

        public string ApiKey { get; set; } = "";

        public string User { get; set; } = "";

        public string Password { get; set; } = "";

        public int Timeout { get; set; } = 10;

        /// <summary>
        /// Sign in with a user session (one token for all networks) instead of a network session.
        /// </summary>
        public bool UseUserSession { get; set; }

        public bool UseSecureWebsocketConnection { get; set; }

        public string SessionToken { get; set; } = "";

        /// <summary>
        /// The network sessions' tokens by network id.
        /// </summary>
        public Dictionary<string, string> NetworkSessionTokens { get; set; } = new Dictionary<string, string>();

        /// <summary>
        /// The token a request for the network sends: the user session's, or the network's own.
        /// </summary>
        public string GetSessionToken(string networkId)
        {
            if (UseUserSession)
            {
                return SessionToken;
            }
            return networkId != null && NetworkSessionTokens.TryGetValue(networkId, out string token) ? token : "";
        }

        /// <summary>
        /// A copy the editor changes without touching the component's (the token map copied too).
        /// </summary>
        public object Clone()
        {
            ConnectionConfig clone = (ConnectionConfig)MemberwiseClone();
            clone.NetworkSessionTokens = new Dictionary<string, string>(NetworkSessionTokens ?? new Dictionary<string, string>());
            return clone;
        }
    }
}
