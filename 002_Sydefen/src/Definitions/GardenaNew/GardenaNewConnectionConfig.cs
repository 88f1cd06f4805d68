using System;
using System.Xml.Serialization;

namespace Sydefen.Definitions.GardenaNew
{
    /// <summary>
    /// The sign-in to the garden cloud's second API: the sign-in service (AuthenticationServer) and
    /// the API (GardenaApiServer), the account (User, Password), the application's key and secret,
    /// the request timeout in seconds, whether the event stream runs over TLS; at run time the
    /// session and refresh token the sign-in returns.
    /// </summary>
    [Serializable]
    public class GardenaNewConnectionConfig : ICloneable
    {
        public string AuthenticationServer { get; set; } = string.Empty;

        public string GardenaApiServer { get; set; } = string.Empty;

        public string User { get; set; } = string.Empty;

        public string Password { get; set; } = string.Empty;

        public string ApplicationKey { get; set; } = string.Empty;

        public string ApplicationSecret { get; set; } = string.Empty;

        public int Timeout { get; set; } = 10;

        public bool UseSecureconnection { get; set; } = true;

        [XmlIgnore]
        public string SessionToken { get; set; } = string.Empty;

        [XmlIgnore]
        public string RefreshToken { get; set; } = string.Empty;

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
