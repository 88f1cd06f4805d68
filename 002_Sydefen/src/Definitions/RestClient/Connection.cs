using System;
using System.Xml.Serialization;

namespace Sydefen.Definitions.RestClient
{
    /// <summary>
    /// The API the REST client talks to: its base address, the timeout (milliseconds), the
    /// authentication and, for OAuth, the client, its endpoints and the tokens it got (kept with
    /// the component so that a restart can refresh them).
    /// </summary>
    [Serializable]
    public class Connection
    {
        public string ApiUrl { get; set; } = string.Empty;

        public int Timeout { get; set; } = 10000;

        public AuthenticationTypes AuthenticationType { get; set; } = AuthenticationTypes.None;

        public OAuthTypes OAuthType { get; set; } = OAuthTypes.ClientCredentialsGrant;

        public string User { get; set; } = string.Empty;

        public string Password { get; set; } = string.Empty;

        /// <summary>
        /// Extra header lines, one a line ("Name: value").
        /// </summary>
        public string Header { get; set; } = string.Empty;

        public string ClientId { get; set; } = string.Empty;

        public string ClientSecret { get; set; } = string.Empty;

        public string Scopes { get; set; } = string.Empty;

        public string AuthorizationEndpoint { get; set; } = string.Empty;

        public string TokenEndpoint { get; set; } = string.Empty;

        public string RedirectUrl { get; set; } = string.Empty;

        public string AccessToken { get; set; } = string.Empty;

        public string RefreshToken { get; set; } = string.Empty;

        [XmlIgnore]
        public DateTime ExpirationTimeStamp { get; set; } = DateTime.MinValue;

        /// <summary>
        /// A copy the editor's connection dialog works on.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
