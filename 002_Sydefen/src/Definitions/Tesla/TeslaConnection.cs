using System;
using System.ComponentModel;

namespace Sydefen.Definitions.Tesla
{
    /// <summary>
    /// The sign-in to the Tesla cloud service of the component: the addresses of the owner API and
    /// of the sign-in service, the account and the tokens the sign-in gives.
    /// </summary>
    [Serializable]
    public class TeslaConnection : ICloneable
    {
        /// <summary>
        /// Base address of the owner API (the vehicle requests and commands go below it).
        /// </summary>
        public string ServerUrl { get; set; } = "https://owner-api.teslamotors.com";

        /// <summary>
        /// Base address of the sign-in service (its token endpoint renews the access token).
        /// </summary>
        public string AuthUrl { get; set; } = "https://auth.tesla.com";

        public string Email { get; set; } = "";

        /// <summary>
        /// The account's password; the remote start command sends it too.
        /// </summary>
        [PasswordPropertyText(true)]
        public string Password { get; set; } = "";

        public string AccessToken { get; set; } = "";

        public string RefreshToken { get; set; } = "";

        public object Clone()
        {
            return MemberwiseClone();
        }

        public override string ToString()
        {
            return Email;
        }
    }
}
