using System;

namespace Sydefen.Definitions.Torrito
{
    /// <summary>
    /// The sign-in to the appliance cloud: its host (Server, reached over https), the account (User,
    /// Password), the language of the texts it returns, the request timeout in seconds and the
    /// session (access and refresh token, when the access token expires). ClientId and ClientSecret
    /// are the application's credentials, held encrypted; none ship with this build.
    /// </summary>
    [Serializable]
    public class ConnectionConfig : ICloneable
    {
        public static string ClientId { get; set; } = string.Empty;

        public static string ClientSecret { get; set; } = string.Empty;

        public string Server { get; set; } = string.Empty;

        public string User { get; set; } = string.Empty;

        public string Password { get; set; } = string.Empty;

        public string Language { get; set; } = "de-DE";

        public int Timeout { get; set; } = 10;

        public string AccessToken { get; set; } = string.Empty;

        public string RefreshToken { get; set; } = string.Empty;

        public DateTime TokenExpiresAt { get; set; } = DateTime.MinValue;

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
