using System;
using System.Xml.Serialization;

namespace Sydefen.Definitions.Husqvarna
{
    /// <summary>
    /// The sign-in to the mower cloud: the sign-in service (AuthenticationServer) and the API
    /// (ApiServer), both with their scheme; the account (User, Password; without them the
    /// application's key and secret alone sign in), the request timeout in seconds; at run time the
    /// session and refresh token the sign-in returns.
    /// </summary>
    [Serializable]
    public class HusqvarnaConnectionConfig : ICloneable
    {
        public string AuthenticationServer { get; set; } = string.Empty;

        public string ApiServer { get; set; } = string.Empty;

        public string User { get; set; } = string.Empty;

        public string Password { get; set; } = string.Empty;

        public string ApplicationKey { get; set; } = string.Empty;

        public string ApplicationSecret { get; set; } = string.Empty;

        public int Timeout { get; set; } = 10;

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
