using System;
using System.Xml.Serialization;

namespace Sydefen.Definitions.Gardena
{
    /// <summary>
    /// The sign-in to the garden cloud: its host (Server, reached over https), the account (User,
    /// Password), the request timeout in seconds and, at run time, the user ID and session token the
    /// sign-in returns.
    /// </summary>
    [Serializable]
    public class ConnectionConfig : ICloneable
    {
        public string Server { get; set; } = string.Empty;

        public string User { get; set; } = string.Empty;

        public string Password { get; set; } = string.Empty;

        public int Timeout { get; set; } = 10;

        [XmlIgnore]
        public string UserId { get; set; } = string.Empty;

        [XmlIgnore]
        public string SessionToken { get; set; } = string.Empty;

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
