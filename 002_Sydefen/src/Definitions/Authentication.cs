using System;

namespace Sydefen.Definitions
{
    /// <summary>
    /// Credentials of a web request: the kind and the user/password or token it uses.
    /// </summary>
    [Serializable]
    public class Authentication
    {
        public AuthenticationTypes AuthenticationType { get; set; } = AuthenticationTypes.None;

        public string User { get; set; } = string.Empty;

        public string Password { get; set; } = string.Empty;

        public string Token { get; set; } = string.Empty;
    }
}
