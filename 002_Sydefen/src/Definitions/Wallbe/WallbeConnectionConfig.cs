using System;

namespace Sydefen.Definitions.Wallbe
{
    /// <summary>
    /// The Wallbe cloud account of the component: user and password of the tenant, the OAuth
    /// client, the addresses of the authentication and API servers and the timeout in seconds.
    /// </summary>
    [Serializable]
    public class WallbeConnectionConfig : ICloneable
    {
        public string User { get; set; } = "";

        public string Password { get; set; } = "";

        public string Tenant { get; set; } = "";

        public string ClientId { get; set; } = "";

        public string ClientSecret { get; set; } = "";

        public short Timeout { get; set; } = 5;

        public string AuthenticationServer { get; set; } = "https://auth.wallbe.de";

        public string ApiServer { get; set; } = "https://api.wallbe.de";

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
