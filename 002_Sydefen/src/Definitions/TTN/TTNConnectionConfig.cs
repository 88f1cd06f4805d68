using System;

namespace Sydefen.Definitions.TTN
{
    /// <summary>
    /// The Things Network's MQTT access of an application: the broker's address and transport,
    /// the application's ID (the MQTT user) and its access key (kept encrypted, the MQTT
    /// password), the client ID.
    /// </summary>
    [Serializable]
    public class TTNConnectionConfig : ICloneable
    {
        public string Server { get; set; } = string.Empty;

        public int Port { get; set; }

        public bool UseTls { get; set; }

        public bool UseWebsocket { get; set; }

        public bool AcceptAnyCertificate { get; set; }

        public string ServerCertificate { get; set; } = string.Empty;

        public string ClientId { get; set; } = string.Empty;

        public string ApplicationId { get; set; } = string.Empty;

        /// <summary>
        /// The application's access key, encrypted (Crypto.EncryptStringAES).
        /// </summary>
        public string ApplicationAccessKey { get; set; } = string.Empty;

        /// <summary>
        /// Seconds to wait for the server's answer (the editor offers 5 to 20).
        /// </summary>
        public short ResponseTimeout { get; set; } = 10;

        /// <summary>
        /// A new client ID for the connection.
        /// </summary>
        public static string GenerateUid()
        {
            return Guid.NewGuid().ToString();
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
