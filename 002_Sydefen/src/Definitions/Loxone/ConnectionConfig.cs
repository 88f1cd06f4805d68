using System;

namespace Sydefen.Definitions.Loxone
{
    /// <summary>
    /// How the Loxone component reaches its Miniserver: address and port (or through the cloud
    /// DNS by its serial number), with TLS, over the websocket, with encrypted commands and
    /// tokens; user and password; the UUID this client registers its tokens with; the timeout of
    /// an answer in milliseconds.
    /// </summary>
    [Serializable]
    public class ConnectionConfig : ICloneable
    {
        public string Server { get; set; } = "";

        public int Port { get; set; } = 80;

        public string Serial { get; set; } = "";

        public bool CloudConnection { get; set; }

        public bool UseTls { get; set; }

        public bool UseWebsocket { get; set; } = true;

        public bool EncryptCommunication { get; set; } = true;

        public bool UseTokens { get; set; } = true;

        public string User { get; set; } = "";

        public string Password { get; set; } = "";

        public string DeviceUuid { get; set; } = GenerateUid();

        public int ResponseTimeout { get; set; } = 5000;

        /// <summary>
        /// A new client UUID in the Miniserver's form (8-4-4-16 hex digits).
        /// </summary>
        public static string GenerateUid()
        {
            string hex = Guid.NewGuid().ToString("N");
            return hex.Substring(0, 8) + "-" + hex.Substring(8, 4) + "-" + hex.Substring(12, 4) + "-" + hex.Substring(16, 16);
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
